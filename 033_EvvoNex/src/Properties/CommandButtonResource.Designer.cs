namespace EvvoNex.Properties {
    /// <summary>
    ///   Klasa zasobu wymagająca ścisłego typowania itp. używana do wyszukiwania zlokalizowanych ciągów itd.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana przez klasę StronglyTypedResourceBuilder
    // za pośrednictwem narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć składową, edytuj plik zasobu .ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommandButtonResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommandButtonResource() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie nazwy ResourceManager używanej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EvvoNex.Properties.CommandButtonResource", typeof(CommandButtonResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentUICulture bieżącego wątku, używając
        ///   tej klasy zasobu wymagającego ścisłego typowania.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CustomMenuCaptionAbout {
            get {
                return ResourceManager.GetString("CustomMenuCaptionAbout", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionAccountantInformation {
            get {
                return ResourceManager.GetString("CustomMenuCaptionAccountantInformation", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionActionPane {
            get {
                return ResourceManager.GetString("CustomMenuCaptionActionPane", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionAddDocuments {
            get {
                return ResourceManager.GetString("CustomMenuCaptionAddDocuments", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionAddDocumentsFromComputer {
            get {
                return ResourceManager.GetString("CustomMenuCaptionAddDocumentsFromComputer", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionAddDocumentsFromTemplate {
            get {
                return ResourceManager.GetString("CustomMenuCaptionAddDocumentsFromTemplate", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionAddNewStatement {
            get {
                return ResourceManager.GetString("CustomMenuCaptionAddNewStatement", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionClientPreferences {
            get {
                return ResourceManager.GetString("CustomMenuCaptionClientPreferences", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionCommunity {
            get {
                return ResourceManager.GetString("CustomMenuCaptionCommunity", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionConversionTool {
            get {
                return ResourceManager.GetString("CustomMenuCaptionConversionTool", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionCreateSupportingDocuments {
            get {
                return ResourceManager.GetString("CustomMenuCaptionCreateSupportingDocuments", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionDelete {
            get {
                return ResourceManager.GetString("CustomMenuCaptionDelete", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionDeleteColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionDeleteColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionDeleteRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionDeleteRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionDeleteStatement {
            get {
                return ResourceManager.GetString("CustomMenuCaptionDeleteStatement", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionDesigner {
            get {
                return ResourceManager.GetString("CustomMenuCaptionDesigner", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionEditAppearance {
            get {
                return ResourceManager.GetString("CustomMenuCaptionEditAppearance", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionEditHeaderAndFooter {
            get {
                return ResourceManager.GetString("CustomMenuCaptionEditHeaderAndFooter", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionFAQs {
            get {
                return ResourceManager.GetString("CustomMenuCaptionFAQs", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionFormatStatementDate {
            get {
                return ResourceManager.GetString("CustomMenuCaptionFormatStatementDate", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionHelp {
            get {
                return ResourceManager.GetString("CustomMenuCaptionHelp", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionHelpResources {
            get {
                return ResourceManager.GetString("CustomMenuCaptionHelpResources", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionHelpVideo {
            get {
                return ResourceManager.GetString("CustomMenuCaptionHelpVideo", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionHideActionPane {
            get {
                return ResourceManager.GetString("CustomMenuCaptionHideActionPane", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionImport {
            get {
                return ResourceManager.GetString("CustomMenuCaptionImport", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionImportFsdFile {
            get {
                return ResourceManager.GetString("CustomMenuCaptionImportFsdFile", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionImportISW2009 {
            get {
                return ResourceManager.GetString("CustomMenuCaptionImportISW2009", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsert {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsert", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertAccountNumberColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertAccountNumberColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertAccountRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertAccountRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertAccountsColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertAccountsColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertBlankColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertBlankColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertBlankRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertBlankRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertColumnHeaderRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertColumnHeaderRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertCustomColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertCustomColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertGroupHeaderRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertGroupHeaderRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertGroupSubtotalRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertGroupSubtotalRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertGroupTotalRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertGroupTotalRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertPercentBudgetColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertPercentBudgetColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertPercentWholeColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertPercentWholeColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertQBDataActualColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertQBDataActualColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertQBDataBudgetColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertQBDataBudgetColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertQBDataColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertQBDataColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertRowTotalColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertRowTotalColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertSectionHeaderRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertSectionHeaderRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertSubtotalRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertSubtotalRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertTotalColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertTotalColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertTotalRows {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertTotalRows", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionInsertVarianceColumns {
            get {
                return ResourceManager.GetString("CustomMenuCaptionInsertVarianceColumns", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionManageDocuments {
            get {
                return ResourceManager.GetString("CustomMenuCaptionManageDocuments", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionManageTemplates {
            get {
                return ResourceManager.GetString("CustomMenuCaptionManageTemplates", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionModifyAppearance {
            get {
                return ResourceManager.GetString("CustomMenuCaptionModifyAppearance", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionNewReport {
            get {
                return ResourceManager.GetString("CustomMenuCaptionNewReport", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionOneTimeMessages {
            get {
                return ResourceManager.GetString("CustomMenuCaptionOneTimeMessages", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionOpenReport {
            get {
                return ResourceManager.GetString("CustomMenuCaptionOpenReport", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionPreferences {
            get {
                return ResourceManager.GetString("CustomMenuCaptionPreferences", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionPrintToPDF {
            get {
                return ResourceManager.GetString("CustomMenuCaptionPrintToPDF", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionQuickZoom {
            get {
                return ResourceManager.GetString("CustomMenuCaptionQuickZoom", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionRefresh {
            get {
                return ResourceManager.GetString("CustomMenuCaptionRefresh", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionRefreshActiveWorksheet {
            get {
                return ResourceManager.GetString("CustomMenuCaptionRefreshActiveWorksheet", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionRefreshAllWorksheets {
            get {
                return ResourceManager.GetString("CustomMenuCaptionRefreshAllWorksheets", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionReportProperties {
            get {
                return ResourceManager.GetString("CustomMenuCaptionReportProperties", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionRollupAccounts {
            get {
                return ResourceManager.GetString("CustomMenuCaptionRollupAccounts", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionSaveAs {
            get {
                return ResourceManager.GetString("CustomMenuCaptionSaveAs", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionSaveAsISW {
            get {
                return ResourceManager.GetString("CustomMenuCaptionSaveAsISW", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionSaveAsTemplate {
            get {
                return ResourceManager.GetString("CustomMenuCaptionSaveAsTemplate", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionSaveCopyAsExcel {
            get {
                return ResourceManager.GetString("CustomMenuCaptionSaveCopyAsExcel", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionSaveReport {
            get {
                return ResourceManager.GetString("CustomMenuCaptionSaveReport", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionSeparateAccounts {
            get {
                return ResourceManager.GetString("CustomMenuCaptionSeparateAccounts", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionShowAllAccounts {
            get {
                return ResourceManager.GetString("CustomMenuCaptionShowAllAccounts", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionSupport {
            get {
                return ResourceManager.GetString("CustomMenuCaptionSupport", resourceCulture);
            }
        }
        
        internal static string CustomMenuCaptionTutorials {
            get {
                return ResourceManager.GetString("CustomMenuCaptionTutorials", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap CustomMenuImageFormatStatementDate {
            get {
                object obj = ResourceManager.GetObject("CustomMenuImageFormatStatementDate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CustomToolbarName {
            get {
                return ResourceManager.GetString("CustomToolbarName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Excel16 {
            get {
                object obj = ResourceManager.GetObject("Excel16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ExcelVersionForCustomMenu {
            get {
                return ResourceManager.GetString("ExcelVersionForCustomMenu", resourceCulture);
            }
        }
        
        internal static string IswCommunityLink {
            get {
                return ResourceManager.GetString("IswCommunityLink", resourceCulture);
            }
        }
        
        internal static string IswFsdConversionTool {
            get {
                return ResourceManager.GetString("IswFsdConversionTool", resourceCulture);
            }
        }
        
        internal static string PopupCaptionInsertColumns {
            get {
                return ResourceManager.GetString("PopupCaptionInsertColumns", resourceCulture);
            }
        }
        
        internal static string PopupCaptionInsertDocuments {
            get {
                return ResourceManager.GetString("PopupCaptionInsertDocuments", resourceCulture);
            }
        }
        
        internal static string PopupCaptionInsertRows {
            get {
                return ResourceManager.GetString("PopupCaptionInsertRows", resourceCulture);
            }
        }
        
        internal static string QswFAQLink {
            get {
                return ResourceManager.GetString("QswFAQLink", resourceCulture);
            }
        }
        
        internal static string QswHelpVideoLink {
            get {
                return ResourceManager.GetString("QswHelpVideoLink", resourceCulture);
            }
        }
        
        internal static string QswSupportLink {
            get {
                return ResourceManager.GetString("QswSupportLink", resourceCulture);
            }
        }
        
        internal static string QswTutorialsLink {
            get {
                return ResourceManager.GetString("QswTutorialsLink", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageActionPane {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageActionPane", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageDeleteColumn {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageDeleteColumn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageDeleteRow {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageDeleteRow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageDeleteWorksheet {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageDeleteWorksheet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageDesigner {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageDesigner", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageDownloadFSDConversion {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageDownloadFSDConversion", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageEditWorksheetAppearance {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageEditWorksheetAppearance", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageHeaderFooter {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageHeaderFooter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageHelp {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageHelp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageHelpVideo {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageHelpVideo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageHideActionPane {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageHideActionPane", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageImportFromFSD {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageImportFromFSD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageImportFSDFile {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageImportFSDFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageImportISW {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageImportISW", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertAccountantInfo {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertAccountantInfo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertBasis {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertBasis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertClientInfo {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertClientInfo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertColumnLeft {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertColumnLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertDocuments {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertDocuments", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertFormattedDate {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertFormattedDate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertFromDate {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertFromDate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertRowAbove {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertRowAbove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertStatementWorksheets {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertStatementWorksheets", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageInsertToDate {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageInsertToDate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageISWCommunity {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageISWCommunity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageIswLabel {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageIswLabel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageManageDocuments {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageManageDocuments", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageManageTemplates {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageManageTemplates", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageNewStatement {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageNewStatement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageOpenStatement {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageOpenStatement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImagePreferences {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImagePreferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImagePrintToPDF {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImagePrintToPDF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageQuickZoom {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageQuickZoom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageRecalculate {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageRecalculate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageRecalculate1 {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageRecalculate1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageRefreshActiveOnly {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageRefreshActiveOnly", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageRefreshAll {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageRefreshAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageRollup {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageRollup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageSave {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageSave", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageSaveAs {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageSaveAs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageSaveAsISW {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageSaveAsISW", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageSaveAsTemplate {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageSaveAsTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageShowAllAccounts {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageShowAllAccounts", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ToolbarButtonImageSplitOut {
            get {
                object obj = ResourceManager.GetObject("ToolbarButtonImageSplitOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ToolbarButtonInsertStatementsCaption {
            get {
                return ResourceManager.GetString("ToolbarButtonInsertStatementsCaption", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnAccounts {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnAccounts", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnBlank {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnBlank", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnGrandTotal {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnGrandTotal", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnPercentBudget {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnPercentBudget", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnPercentWhole {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnPercentWhole", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnFenriVexData {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnFenriVexData", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnFenriVexDataActual {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnFenriVexDataActual", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnFenriVexDataBudget {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnFenriVexDataBudget", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnSummaryTotal {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnSummaryTotal", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertColumnVariance {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertColumnVariance", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertDocFromMyComputer {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertDocFromMyComputer", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertDocFromTemplate {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertDocFromTemplate", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsAccount {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsAccount", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsBlank {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsBlank", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsColumnHeader {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsColumnHeader", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsGroupHeader {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsGroupHeader", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsGroupSubtotal {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsGroupSubtotal", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsGroupTotal {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsGroupTotal", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsSectionHeader {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsSectionHeader", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsSubtotal {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsSubtotal", resourceCulture);
            }
        }
        
        internal static string ToolbarMenuInsertRowsTotal {
            get {
                return ResourceManager.GetString("ToolbarMenuInsertRowsTotal", resourceCulture);
            }
        }
        
        internal static string ToolTipActionPane {
            get {
                return ResourceManager.GetString("ToolTipActionPane", resourceCulture);
            }
        }
        
        internal static string ToolTipHelp {
            get {
                return ResourceManager.GetString("ToolTipHelp", resourceCulture);
            }
        }
        
        internal static string ToolTipInsertColumns {
            get {
                return ResourceManager.GetString("ToolTipInsertColumns", resourceCulture);
            }
        }
        
        internal static string ToolTipInsertDocument {
            get {
                return ResourceManager.GetString("ToolTipInsertDocument", resourceCulture);
            }
        }
        
        internal static string ToolTipInsertRows {
            get {
                return ResourceManager.GetString("ToolTipInsertRows", resourceCulture);
            }
        }
        
        internal static string ToolTipInsertStatement {
            get {
                return ResourceManager.GetString("ToolTipInsertStatement", resourceCulture);
            }
        }
        
        internal static string ToolTipNewStatement {
            get {
                return ResourceManager.GetString("ToolTipNewStatement", resourceCulture);
            }
        }
        
        internal static string ToolTipOpenStatement {
            get {
                return ResourceManager.GetString("ToolTipOpenStatement", resourceCulture);
            }
        }
        
        internal static string ToolTipPDFPrinting {
            get {
                return ResourceManager.GetString("ToolTipPDFPrinting", resourceCulture);
            }
        }
        
        internal static string ToolTipQuickZoom {
            get {
                return ResourceManager.GetString("ToolTipQuickZoom", resourceCulture);
            }
        }
        
        internal static string ToolTipRecalculate {
            get {
                return ResourceManager.GetString("ToolTipRecalculate", resourceCulture);
            }
        }
        
        internal static string ToolTipRollUp {
            get {
                return ResourceManager.GetString("ToolTipRollUp", resourceCulture);
            }
        }
        
        internal static string ToolTipSave {
            get {
                return ResourceManager.GetString("ToolTipSave", resourceCulture);
            }
        }
        
        internal static string ToolTipSaveAs {
            get {
                return ResourceManager.GetString("ToolTipSaveAs", resourceCulture);
            }
        }
        
        internal static string ToolTipSaveAsTemplate {
            get {
                return ResourceManager.GetString("ToolTipSaveAsTemplate", resourceCulture);
            }
        }
        
        internal static string ToolTipSplitAccounts {
            get {
                return ResourceManager.GetString("ToolTipSplitAccounts", resourceCulture);
            }
        }
        
        internal static string ToolTipSupportingDocs {
            get {
                return ResourceManager.GetString("ToolTipSupportingDocs", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Word16 {
            get {
                object obj = ResourceManager.GetObject("Word16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Word32 {
            get {
                object obj = ResourceManager.GetObject("Word32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap WordDocTemplate {
            get {
                object obj = ResourceManager.GetObject("WordDocTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
