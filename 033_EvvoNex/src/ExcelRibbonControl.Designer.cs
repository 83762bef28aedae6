namespace EvvoNex 
{
	partial class ExcelRibbonControl : Microsoft.Office.Tools.Ribbon.OfficeRibbon
	{

        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerNonUserCode()]
		public ExcelRibbonControl()
		{
            System.Globalization.CultureInfo cc = System.Globalization.CultureInfo.GetCultureInfo(Fsd.Common.Preferences.ReadString(Fsd.Common.Preferences.VersionSection, Fsd.UI.PreferenceInfo.CultureKey, "en-US"));
            System.Threading.Thread.CurrentThread.CurrentCulture = cc;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cc;
			InitializeComponent();
		}
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if ((disposing && components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tab1;
        internal Microsoft.Office.Tools.Ribbon.RibbonTab StatementWriterTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup ReportGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup EditGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup ToolsGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ReportDataPreferencesButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton QuickZoomButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ManageTemplatesButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton PreferencesButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton NewButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton OpenButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton InsertRowsSplitButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton InsertColumnsSplitButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton DeleteSplitButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton CombineAccountsButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SeparateAccountsButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertBlankRowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertBlankColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertAccountColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertGrandTotalColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertSummaryTotalButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertBudgetPercentColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertPercentOfWholeColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertFenriVexDataColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertVarianceColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator2;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton DeleteRowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton DeleteColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton DeleteStatementButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SaveButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton SaveAsSplitButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SaveAsQswReportButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SaveAsExcelWorkbookButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SaveAsTemplateGroupButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton RefreshSplitButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton RefreshCurrentStatementButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton RefreshAllButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertPrimaryCaptionRowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertSecondaryCaptionRowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertColumnHeadingRowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertAccountRowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertTotal4RowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertTotal3RowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertTotal2RowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertTotal1RowButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertAccountNumberColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertFenriVexDataActualColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertFenriVexDataBudgetColumnButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton InsertStatementButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton AddOrModifyDocumentsButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton DesignerButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton FormatStatementDateButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton EditHeaderFooterButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ShowAllAccountsButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box4;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box10;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box7;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box5;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box6;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box11;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SeeHowItWorksButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SupportSiteButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton TutorialsButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton FaqsButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box9;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton CreatePdfButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup StatementGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box12;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box13;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box3;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup AccountsGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box14;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ActionPaneButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup HelpGroup;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton HelpSplitButton;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton CommunityButton;
        
        #region Component Designer generated code

		[System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcelRibbonControl));
            this.tab1 = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.StatementWriterTab = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.ReportGroup = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.box9 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.RefreshSplitButton = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.RefreshCurrentStatementButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.RefreshAllButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.box10 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.NewButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.OpenButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.box7 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.SaveButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SaveAsSplitButton = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.SaveAsQswReportButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SaveAsExcelWorkbookButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SaveAsTemplateGroupButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.CreatePdfButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.StatementGroup = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.box13 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.DesignerButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.box3 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.InsertRowsSplitButton = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.InsertBlankRowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator2 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.InsertPrimaryCaptionRowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertSecondaryCaptionRowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertColumnHeadingRowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertAccountRowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertTotal4RowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertTotal3RowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertTotal2RowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertTotal1RowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertColumnsSplitButton = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.InsertBlankColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator1 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.InsertAccountColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertAccountNumberColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertFenriVexDataColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertFenriVexDataActualColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertFenriVexDataBudgetColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertVarianceColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertPercentOfWholeColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertBudgetPercentColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertSummaryTotalButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.InsertGrandTotalColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.DeleteSplitButton = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.DeleteRowButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.DeleteColumnButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.DeleteStatementButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.box12 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.EditHeaderFooterButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.FormatStatementDateButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.AccountsGroup = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.box14 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.CombineAccountsButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SeparateAccountsButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ShowAllAccountsButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.EditGroup = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.box4 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.InsertStatementButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.AddOrModifyDocumentsButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ReportDataPreferencesButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ToolsGroup = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.box6 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.QuickZoomButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.PreferencesButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.ManageTemplatesButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.box5 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.ActionPaneButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.HelpGroup = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.box11 = new Microsoft.Office.Tools.Ribbon.RibbonBox();
            this.HelpSplitButton = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.SupportSiteButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.FaqsButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.TutorialsButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.CommunityButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.SeeHowItWorksButton = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.tab1.SuspendLayout();
            this.StatementWriterTab.SuspendLayout();
            this.ReportGroup.SuspendLayout();
            this.box9.SuspendLayout();
            this.box10.SuspendLayout();
            this.box7.SuspendLayout();
            this.StatementGroup.SuspendLayout();
            this.box13.SuspendLayout();
            this.box3.SuspendLayout();
            this.box12.SuspendLayout();
            this.AccountsGroup.SuspendLayout();
            this.box14.SuspendLayout();
            this.EditGroup.SuspendLayout();
            this.box4.SuspendLayout();
            this.ToolsGroup.SuspendLayout();
            this.box6.SuspendLayout();
            this.box5.SuspendLayout();
            this.HelpGroup.SuspendLayout();
            this.box11.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab1
            // 
            this.tab1.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            resources.ApplyResources(this.tab1, "tab1");
            this.tab1.Name = "tab1";
            // 
            // StatementWriterTab
            // 
            this.StatementWriterTab.Groups.Add(this.ReportGroup);
            this.StatementWriterTab.Groups.Add(this.StatementGroup);
            this.StatementWriterTab.Groups.Add(this.AccountsGroup);
            this.StatementWriterTab.Groups.Add(this.EditGroup);
            this.StatementWriterTab.Groups.Add(this.ToolsGroup);
            this.StatementWriterTab.Groups.Add(this.HelpGroup);
            resources.ApplyResources(this.StatementWriterTab, "StatementWriterTab");
            this.StatementWriterTab.Name = "StatementWriterTab";
            // 
            // ReportGroup
            // 
            this.ReportGroup.Items.Add(this.box9);
            this.ReportGroup.Items.Add(this.box10);
            this.ReportGroup.Items.Add(this.box7);
            resources.ApplyResources(this.ReportGroup, "ReportGroup");
            this.ReportGroup.Name = "ReportGroup";
            // 
            // box9
            // 
            this.box9.Items.Add(this.RefreshSplitButton);
            this.box9.Name = "box9";
            resources.ApplyResources(this.box9, "box9");
            // 
            // RefreshSplitButton
            // 
            this.RefreshSplitButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.RefreshSplitButton, "RefreshSplitButton");
            this.RefreshSplitButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonRefreshFromQB;
            this.RefreshSplitButton.Items.Add(this.RefreshCurrentStatementButton);
            this.RefreshSplitButton.Items.Add(this.RefreshAllButton);
            this.RefreshSplitButton.Name = "RefreshSplitButton";
            // 
            // RefreshCurrentStatementButton
            // 
            resources.ApplyResources(this.RefreshCurrentStatementButton, "RefreshCurrentStatementButton");
            this.RefreshCurrentStatementButton.Name = "RefreshCurrentStatementButton";
            this.RefreshCurrentStatementButton.ShowImage = true;
            this.RefreshCurrentStatementButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RefreshCurrentStatementButton_Click);
            // 
            // RefreshAllButton
            // 
            resources.ApplyResources(this.RefreshAllButton, "RefreshAllButton");
            this.RefreshAllButton.Name = "RefreshAllButton";
            this.RefreshAllButton.ShowImage = true;
            this.RefreshAllButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.RefreshAllStatementsButton_Click);
            // 
            // box10
            // 
            this.box10.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box10.Items.Add(this.NewButton);
            this.box10.Items.Add(this.OpenButton);
            this.box10.Name = "box10";
            resources.ApplyResources(this.box10, "box10");
            // 
            // NewButton
            // 
            resources.ApplyResources(this.NewButton, "NewButton");
            this.NewButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonNewDocument;
            this.NewButton.Name = "NewButton";
            this.NewButton.ShowImage = true;
            this.NewButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.NewButton_Click);
            // 
            // OpenButton
            // 
            resources.ApplyResources(this.OpenButton, "OpenButton");
            this.OpenButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonOpenDocument;
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.ShowImage = true;
            this.OpenButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.OpenButton_Click);
            // 
            // box7
            // 
            this.box7.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box7.Items.Add(this.SaveButton);
            this.box7.Items.Add(this.SaveAsSplitButton);
            this.box7.Items.Add(this.CreatePdfButton);
            this.box7.Name = "box7";
            resources.ApplyResources(this.box7, "box7");
            // 
            // SaveButton
            // 
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonSave;
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.ShowImage = true;
            this.SaveButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SaveButton_Click);
            // 
            // SaveAsSplitButton
            // 
            resources.ApplyResources(this.SaveAsSplitButton, "SaveAsSplitButton");
            this.SaveAsSplitButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonSaveAs;
            this.SaveAsSplitButton.Items.Add(this.SaveAsQswReportButton);
            this.SaveAsSplitButton.Items.Add(this.SaveAsExcelWorkbookButton);
            this.SaveAsSplitButton.Items.Add(this.SaveAsTemplateGroupButton);
            this.SaveAsSplitButton.Name = "SaveAsSplitButton";
            // 
            // SaveAsQswReportButton
            // 
            resources.ApplyResources(this.SaveAsQswReportButton, "SaveAsQswReportButton");
            this.SaveAsQswReportButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonImageSaveAsISW;
            this.SaveAsQswReportButton.Name = "SaveAsQswReportButton";
            this.SaveAsQswReportButton.ShowImage = true;
            this.SaveAsQswReportButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SaveAsIswReportButton_Click);
            // 
            // SaveAsExcelWorkbookButton
            // 
            resources.ApplyResources(this.SaveAsExcelWorkbookButton, "SaveAsExcelWorkbookButton");
            this.SaveAsExcelWorkbookButton.Image = global::EvvoNex.Properties.Resources.Excel32;
            this.SaveAsExcelWorkbookButton.Name = "SaveAsExcelWorkbookButton";
            this.SaveAsExcelWorkbookButton.ShowImage = true;
            this.SaveAsExcelWorkbookButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SaveAsExcelWorkBookButton_Click);
            // 
            // SaveAsTemplateGroupButton
            // 
            resources.ApplyResources(this.SaveAsTemplateGroupButton, "SaveAsTemplateGroupButton");
            this.SaveAsTemplateGroupButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonSaveAsReportGroup;
            this.SaveAsTemplateGroupButton.Name = "SaveAsTemplateGroupButton";
            this.SaveAsTemplateGroupButton.ShowImage = true;
            this.SaveAsTemplateGroupButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SaveAsStatementTemplateButton_Click);
            // 
            // CreatePdfButton
            // 
            resources.ApplyResources(this.CreatePdfButton, "CreatePdfButton");
            this.CreatePdfButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonSaveAsPDF;
            this.CreatePdfButton.Name = "CreatePdfButton";
            this.CreatePdfButton.ShowImage = true;
            this.CreatePdfButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.CreatePdfButton_Click);
            // 
            // StatementGroup
            // 
            this.StatementGroup.Items.Add(this.box13);
            this.StatementGroup.Items.Add(this.box3);
            this.StatementGroup.Items.Add(this.box12);
            resources.ApplyResources(this.StatementGroup, "StatementGroup");
            this.StatementGroup.Name = "StatementGroup";
            // 
            // box13
            // 
            this.box13.Items.Add(this.DesignerButton);
            this.box13.Name = "box13";
            resources.ApplyResources(this.box13, "box13");
            // 
            // DesignerButton
            // 
            this.DesignerButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.DesignerButton, "DesignerButton");
            this.DesignerButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonEditAppearance;
            this.DesignerButton.Name = "DesignerButton";
            this.DesignerButton.ShowImage = true;
            this.DesignerButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DesignerButton_Click);
            // 
            // box3
            // 
            this.box3.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box3.Items.Add(this.InsertRowsSplitButton);
            this.box3.Items.Add(this.InsertColumnsSplitButton);
            this.box3.Items.Add(this.DeleteSplitButton);
            this.box3.Name = "box3";
            resources.ApplyResources(this.box3, "box3");
            // 
            // InsertRowsSplitButton
            // 
            resources.ApplyResources(this.InsertRowsSplitButton, "InsertRowsSplitButton");
            this.InsertRowsSplitButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonInsertRowAbove;
            this.InsertRowsSplitButton.Items.Add(this.InsertBlankRowButton);
            this.InsertRowsSplitButton.Items.Add(this.separator2);
            this.InsertRowsSplitButton.Items.Add(this.InsertPrimaryCaptionRowButton);
            this.InsertRowsSplitButton.Items.Add(this.InsertSecondaryCaptionRowButton);
            this.InsertRowsSplitButton.Items.Add(this.InsertColumnHeadingRowButton);
            this.InsertRowsSplitButton.Items.Add(this.InsertAccountRowButton);
            this.InsertRowsSplitButton.Items.Add(this.InsertTotal4RowButton);
            this.InsertRowsSplitButton.Items.Add(this.InsertTotal3RowButton);
            this.InsertRowsSplitButton.Items.Add(this.InsertTotal2RowButton);
            this.InsertRowsSplitButton.Items.Add(this.InsertTotal1RowButton);
            this.InsertRowsSplitButton.Name = "InsertRowsSplitButton";
            // 
            // InsertBlankRowButton
            // 
            resources.ApplyResources(this.InsertBlankRowButton, "InsertBlankRowButton");
            this.InsertBlankRowButton.Image = global::EvvoNex.Properties.Resources.AddBlankRow;
            this.InsertBlankRowButton.Name = "InsertBlankRowButton";
            this.InsertBlankRowButton.ShowImage = true;
            this.InsertBlankRowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertBlankRowButton_Click);
            // 
            // separator2
            // 
            resources.ApplyResources(this.separator2, "separator2");
            this.separator2.Name = "separator2";
            // 
            // InsertPrimaryCaptionRowButton
            // 
            resources.ApplyResources(this.InsertPrimaryCaptionRowButton, "InsertPrimaryCaptionRowButton");
            this.InsertPrimaryCaptionRowButton.Image = global::EvvoNex.Properties.Resources.AddPrimaryCaption;
            this.InsertPrimaryCaptionRowButton.Name = "InsertPrimaryCaptionRowButton";
            this.InsertPrimaryCaptionRowButton.ShowImage = true;
            this.InsertPrimaryCaptionRowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertPrimaryCaptionRowButton_Click);
            // 
            // InsertSecondaryCaptionRowButton
            // 
            resources.ApplyResources(this.InsertSecondaryCaptionRowButton, "InsertSecondaryCaptionRowButton");
            this.InsertSecondaryCaptionRowButton.Image = global::EvvoNex.Properties.Resources.AddSecondaryCaption;
            this.InsertSecondaryCaptionRowButton.Name = "InsertSecondaryCaptionRowButton";
            this.InsertSecondaryCaptionRowButton.ShowImage = true;
            this.InsertSecondaryCaptionRowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertSecondaryCaptionRowButton_Click);
            // 
            // InsertColumnHeadingRowButton
            // 
            resources.ApplyResources(this.InsertColumnHeadingRowButton, "InsertColumnHeadingRowButton");
            this.InsertColumnHeadingRowButton.Image = global::EvvoNex.Properties.Resources.AddColumnHeader;
            this.InsertColumnHeadingRowButton.Name = "InsertColumnHeadingRowButton";
            this.InsertColumnHeadingRowButton.ShowImage = true;
            this.InsertColumnHeadingRowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertColumnHeaderRowButton_Click);
            // 
            // InsertAccountRowButton
            // 
            resources.ApplyResources(this.InsertAccountRowButton, "InsertAccountRowButton");
            this.InsertAccountRowButton.Image = global::EvvoNex.Properties.Resources.AddAccountRow;
            this.InsertAccountRowButton.Name = "InsertAccountRowButton";
            this.InsertAccountRowButton.ShowImage = true;
            this.InsertAccountRowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertAccountRowButton_Click);
            // 
            // InsertTotal4RowButton
            // 
            resources.ApplyResources(this.InsertTotal4RowButton, "InsertTotal4RowButton");
            this.InsertTotal4RowButton.Image = global::EvvoNex.Properties.Resources.AddSubtotal;
            this.InsertTotal4RowButton.Name = "InsertTotal4RowButton";
            this.InsertTotal4RowButton.ShowImage = true;
            this.InsertTotal4RowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertTotal4RowButton_Click);
            // 
            // InsertTotal3RowButton
            // 
            resources.ApplyResources(this.InsertTotal3RowButton, "InsertTotal3RowButton");
            this.InsertTotal3RowButton.Image = global::EvvoNex.Properties.Resources.AddGroupTotal;
            this.InsertTotal3RowButton.Name = "InsertTotal3RowButton";
            this.InsertTotal3RowButton.ShowImage = true;
            this.InsertTotal3RowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertGroupTotalRowButton_Click);
            // 
            // InsertTotal2RowButton
            // 
            resources.ApplyResources(this.InsertTotal2RowButton, "InsertTotal2RowButton");
            this.InsertTotal2RowButton.Image = global::EvvoNex.Properties.Resources.AddSummaryTotal;
            this.InsertTotal2RowButton.Name = "InsertTotal2RowButton";
            this.InsertTotal2RowButton.ShowImage = true;
            this.InsertTotal2RowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertTotal2RowButton_Click);
            // 
            // InsertTotal1RowButton
            // 
            resources.ApplyResources(this.InsertTotal1RowButton, "InsertTotal1RowButton");
            this.InsertTotal1RowButton.Image = global::EvvoNex.Properties.Resources.AddTotal;
            this.InsertTotal1RowButton.Name = "InsertTotal1RowButton";
            this.InsertTotal1RowButton.ShowImage = true;
            this.InsertTotal1RowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertTotalRowButton_Click);
            // 
            // InsertColumnsSplitButton
            // 
            resources.ApplyResources(this.InsertColumnsSplitButton, "InsertColumnsSplitButton");
            this.InsertColumnsSplitButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonInsertColumnLeft;
            this.InsertColumnsSplitButton.Items.Add(this.InsertBlankColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.separator1);
            this.InsertColumnsSplitButton.Items.Add(this.InsertAccountColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertAccountNumberColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertFenriVexDataColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertFenriVexDataActualColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertFenriVexDataBudgetColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertVarianceColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertPercentOfWholeColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertBudgetPercentColumnButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertSummaryTotalButton);
            this.InsertColumnsSplitButton.Items.Add(this.InsertGrandTotalColumnButton);
            this.InsertColumnsSplitButton.Name = "InsertColumnsSplitButton";
            // 
            // InsertBlankColumnButton
            // 
            resources.ApplyResources(this.InsertBlankColumnButton, "InsertBlankColumnButton");
            this.InsertBlankColumnButton.Image = global::EvvoNex.Properties.Resources.BlankColumn;
            this.InsertBlankColumnButton.Name = "InsertBlankColumnButton";
            this.InsertBlankColumnButton.ShowImage = true;
            this.InsertBlankColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertBlankColumnButton_Click);
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            this.separator1.Name = "separator1";
            // 
            // InsertAccountColumnButton
            // 
            resources.ApplyResources(this.InsertAccountColumnButton, "InsertAccountColumnButton");
            this.InsertAccountColumnButton.Image = global::EvvoNex.Properties.Resources.AccountNameColumn;
            this.InsertAccountColumnButton.Name = "InsertAccountColumnButton";
            this.InsertAccountColumnButton.ShowImage = true;
            this.InsertAccountColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertAccountColumnButton_Click);
            // 
            // InsertAccountNumberColumnButton
            // 
            resources.ApplyResources(this.InsertAccountNumberColumnButton, "InsertAccountNumberColumnButton");
            this.InsertAccountNumberColumnButton.Image = global::EvvoNex.Properties.Resources.AccountNameColumn;
            this.InsertAccountNumberColumnButton.Name = "InsertAccountNumberColumnButton";
            this.InsertAccountNumberColumnButton.ShowImage = true;
            this.InsertAccountNumberColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertAccountNumberColumnButton_Click);
            // 
            // InsertFenriVexDataColumnButton
            // 
            resources.ApplyResources(this.InsertFenriVexDataColumnButton, "InsertFenriVexDataColumnButton");
            this.InsertFenriVexDataColumnButton.Image = global::EvvoNex.Properties.Resources.QBData_ActualColumn;
            this.InsertFenriVexDataColumnButton.Name = "InsertFenriVexDataColumnButton";
            this.InsertFenriVexDataColumnButton.ShowImage = true;
            this.InsertFenriVexDataColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertFenriVexDataColumnButton_Click);
            // 
            // InsertFenriVexDataActualColumnButton
            // 
            resources.ApplyResources(this.InsertFenriVexDataActualColumnButton, "InsertFenriVexDataActualColumnButton");
            this.InsertFenriVexDataActualColumnButton.Image = global::EvvoNex.Properties.Resources.QBData_ActualColumn;
            this.InsertFenriVexDataActualColumnButton.Name = "InsertFenriVexDataActualColumnButton";
            this.InsertFenriVexDataActualColumnButton.ShowImage = true;
            this.InsertFenriVexDataActualColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertFenriVexDataActualColumnButton_Click);
            // 
            // InsertFenriVexDataBudgetColumnButton
            // 
            resources.ApplyResources(this.InsertFenriVexDataBudgetColumnButton, "InsertFenriVexDataBudgetColumnButton");
            this.InsertFenriVexDataBudgetColumnButton.Image = global::EvvoNex.Properties.Resources.QBData_BudgetColumn;
            this.InsertFenriVexDataBudgetColumnButton.Name = "InsertFenriVexDataBudgetColumnButton";
            this.InsertFenriVexDataBudgetColumnButton.ShowImage = true;
            this.InsertFenriVexDataBudgetColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertFenriVexDataBudgetColumnButton_Click);
            // 
            // InsertVarianceColumnButton
            // 
            resources.ApplyResources(this.InsertVarianceColumnButton, "InsertVarianceColumnButton");
            this.InsertVarianceColumnButton.Image = global::EvvoNex.Properties.Resources.VarianceColumn;
            this.InsertVarianceColumnButton.Name = "InsertVarianceColumnButton";
            this.InsertVarianceColumnButton.ShowImage = true;
            this.InsertVarianceColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertVarianceColumnButton_Click);
            // 
            // InsertPercentOfWholeColumnButton
            // 
            resources.ApplyResources(this.InsertPercentOfWholeColumnButton, "InsertPercentOfWholeColumnButton");
            this.InsertPercentOfWholeColumnButton.Image = global::EvvoNex.Properties.Resources.PercentOfWholeColumn;
            this.InsertPercentOfWholeColumnButton.Name = "InsertPercentOfWholeColumnButton";
            this.InsertPercentOfWholeColumnButton.ShowImage = true;
            this.InsertPercentOfWholeColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertPercentOfWholeColumnButton_Click);
            // 
            // InsertBudgetPercentColumnButton
            // 
            resources.ApplyResources(this.InsertBudgetPercentColumnButton, "InsertBudgetPercentColumnButton");
            this.InsertBudgetPercentColumnButton.Image = global::EvvoNex.Properties.Resources.PercentOfWholeColumn;
            this.InsertBudgetPercentColumnButton.Name = "InsertBudgetPercentColumnButton";
            this.InsertBudgetPercentColumnButton.ShowImage = true;
            this.InsertBudgetPercentColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertBudgetPercentColumnButton_Click);
            // 
            // InsertSummaryTotalButton
            // 
            resources.ApplyResources(this.InsertSummaryTotalButton, "InsertSummaryTotalButton");
            this.InsertSummaryTotalButton.Image = global::EvvoNex.Properties.Resources.SummaryTotalColumn;
            this.InsertSummaryTotalButton.Name = "InsertSummaryTotalButton";
            this.InsertSummaryTotalButton.ShowImage = true;
            this.InsertSummaryTotalButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertSummaryTotalButton_Click);
            // 
            // InsertGrandTotalColumnButton
            // 
            resources.ApplyResources(this.InsertGrandTotalColumnButton, "InsertGrandTotalColumnButton");
            this.InsertGrandTotalColumnButton.Image = global::EvvoNex.Properties.Resources.GrandTotalColumn;
            this.InsertGrandTotalColumnButton.Name = "InsertGrandTotalColumnButton";
            this.InsertGrandTotalColumnButton.ShowImage = true;
            this.InsertGrandTotalColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertGrandTotalColumnButton_Click);
            // 
            // DeleteSplitButton
            // 
            resources.ApplyResources(this.DeleteSplitButton, "DeleteSplitButton");
            this.DeleteSplitButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonDelete;
            this.DeleteSplitButton.Items.Add(this.DeleteRowButton);
            this.DeleteSplitButton.Items.Add(this.DeleteColumnButton);
            this.DeleteSplitButton.Items.Add(this.DeleteStatementButton);
            this.DeleteSplitButton.Name = "DeleteSplitButton";
            // 
            // DeleteRowButton
            // 
            resources.ApplyResources(this.DeleteRowButton, "DeleteRowButton");
            this.DeleteRowButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonImageDeleteRow;
            this.DeleteRowButton.Name = "DeleteRowButton";
            this.DeleteRowButton.ShowImage = true;
            this.DeleteRowButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DeleteRowButton_Click);
            // 
            // DeleteColumnButton
            // 
            resources.ApplyResources(this.DeleteColumnButton, "DeleteColumnButton");
            this.DeleteColumnButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonImageDeleteColumn;
            this.DeleteColumnButton.Name = "DeleteColumnButton";
            this.DeleteColumnButton.ShowImage = true;
            this.DeleteColumnButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DeleteColumnButton_Click);
            // 
            // DeleteStatementButton
            // 
            resources.ApplyResources(this.DeleteStatementButton, "DeleteStatementButton");
            this.DeleteStatementButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonImageDeleteWorksheet;
            this.DeleteStatementButton.Name = "DeleteStatementButton";
            this.DeleteStatementButton.ShowImage = true;
            this.DeleteStatementButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.DeleteStatementButton_Click);
            // 
            // box12
            // 
            this.box12.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box12.Items.Add(this.EditHeaderFooterButton);
            this.box12.Items.Add(this.FormatStatementDateButton);
            this.box12.Name = "box12";
            resources.ApplyResources(this.box12, "box12");
            // 
            // EditHeaderFooterButton
            // 
            resources.ApplyResources(this.EditHeaderFooterButton, "EditHeaderFooterButton");
            this.EditHeaderFooterButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonHeaderFooter;
            this.EditHeaderFooterButton.Name = "EditHeaderFooterButton";
            this.EditHeaderFooterButton.ShowImage = true;
            this.EditHeaderFooterButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.EditHeaderFooterButton_Click);
            // 
            // FormatStatementDateButton
            // 
            resources.ApplyResources(this.FormatStatementDateButton, "FormatStatementDateButton");
            this.FormatStatementDateButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonFormatStatementDate;
            this.FormatStatementDateButton.Name = "FormatStatementDateButton";
            this.FormatStatementDateButton.ShowImage = true;
            this.FormatStatementDateButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.FormatStatementDateButton_Click);
            // 
            // AccountsGroup
            // 
            this.AccountsGroup.Items.Add(this.box14);
            resources.ApplyResources(this.AccountsGroup, "AccountsGroup");
            this.AccountsGroup.Name = "AccountsGroup";
            // 
            // box14
            // 
            this.box14.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box14.Items.Add(this.CombineAccountsButton);
            this.box14.Items.Add(this.SeparateAccountsButton);
            this.box14.Items.Add(this.ShowAllAccountsButton);
            this.box14.Name = "box14";
            resources.ApplyResources(this.box14, "box14");
            // 
            // CombineAccountsButton
            // 
            resources.ApplyResources(this.CombineAccountsButton, "CombineAccountsButton");
            this.CombineAccountsButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonRollUp;
            this.CombineAccountsButton.Name = "CombineAccountsButton";
            this.CombineAccountsButton.ShowImage = true;
            this.CombineAccountsButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.CombineAcctsButton_Click);
            // 
            // SeparateAccountsButton
            // 
            resources.ApplyResources(this.SeparateAccountsButton, "SeparateAccountsButton");
            this.SeparateAccountsButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonSplitOut;
            this.SeparateAccountsButton.Name = "SeparateAccountsButton";
            this.SeparateAccountsButton.ShowImage = true;
            this.SeparateAccountsButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SeparateAcctsButton_Click);
            // 
            // ShowAllAccountsButton
            // 
            resources.ApplyResources(this.ShowAllAccountsButton, "ShowAllAccountsButton");
            this.ShowAllAccountsButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonShowAllAccounts;
            this.ShowAllAccountsButton.Name = "ShowAllAccountsButton";
            this.ShowAllAccountsButton.ShowImage = true;
            this.ShowAllAccountsButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ShowAllAccountsButton_Click);
            // 
            // EditGroup
            // 
            this.EditGroup.Items.Add(this.box4);
            resources.ApplyResources(this.EditGroup, "EditGroup");
            this.EditGroup.Name = "EditGroup";
            // 
            // box4
            // 
            this.box4.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box4.Items.Add(this.InsertStatementButton);
            this.box4.Items.Add(this.AddOrModifyDocumentsButton);
            this.box4.Items.Add(this.ReportDataPreferencesButton);
            this.box4.Name = "box4";
            resources.ApplyResources(this.box4, "box4");
            // 
            // InsertStatementButton
            // 
            resources.ApplyResources(this.InsertStatementButton, "InsertStatementButton");
            this.InsertStatementButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonInsertStatementWorksheets;
            this.InsertStatementButton.Name = "InsertStatementButton";
            this.InsertStatementButton.ShowImage = true;
            this.InsertStatementButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.InsertStatementButton_Click);
            // 
            // AddOrModifyDocumentsButton
            // 
            resources.ApplyResources(this.AddOrModifyDocumentsButton, "AddOrModifyDocumentsButton");
            this.AddOrModifyDocumentsButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonManageDocument;
            this.AddOrModifyDocumentsButton.Name = "AddOrModifyDocumentsButton";
            this.AddOrModifyDocumentsButton.ShowImage = true;
            this.AddOrModifyDocumentsButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ManageDocsButton_Click);
            // 
            // ReportDataPreferencesButton
            // 
            resources.ApplyResources(this.ReportDataPreferencesButton, "ReportDataPreferencesButton");
            this.ReportDataPreferencesButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonDataPrefs;
            this.ReportDataPreferencesButton.Name = "ReportDataPreferencesButton";
            this.ReportDataPreferencesButton.ShowImage = true;
            this.ReportDataPreferencesButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ReportDataPreferencesButton_Click);
            // 
            // ToolsGroup
            // 
            this.ToolsGroup.Items.Add(this.box6);
            this.ToolsGroup.Items.Add(this.box5);
            resources.ApplyResources(this.ToolsGroup, "ToolsGroup");
            this.ToolsGroup.Name = "ToolsGroup";
            // 
            // box6
            // 
            this.box6.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box6.Items.Add(this.QuickZoomButton);
            this.box6.Items.Add(this.PreferencesButton);
            this.box6.Items.Add(this.ManageTemplatesButton);
            this.box6.Name = "box6";
            resources.ApplyResources(this.box6, "box6");
            // 
            // QuickZoomButton
            // 
            resources.ApplyResources(this.QuickZoomButton, "QuickZoomButton");
            this.QuickZoomButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonZoom;
            this.QuickZoomButton.Name = "QuickZoomButton";
            this.QuickZoomButton.ShowImage = true;
            this.QuickZoomButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.QuickZoomButton_Click);
            // 
            // PreferencesButton
            // 
            resources.ApplyResources(this.PreferencesButton, "PreferencesButton");
            this.PreferencesButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonGlobalPrefs;
            this.PreferencesButton.Name = "PreferencesButton";
            this.PreferencesButton.ShowImage = true;
            this.PreferencesButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.PreferencesButton_Click);
            // 
            // ManageTemplatesButton
            // 
            resources.ApplyResources(this.ManageTemplatesButton, "ManageTemplatesButton");
            this.ManageTemplatesButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonManageTemplates;
            this.ManageTemplatesButton.Name = "ManageTemplatesButton";
            this.ManageTemplatesButton.ShowImage = true;
            this.ManageTemplatesButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ManageTemplatesButton_Click);
            // 
            // box5
            // 
            this.box5.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box5.Items.Add(this.ActionPaneButton);
            this.box5.Name = "box5";
            resources.ApplyResources(this.box5, "box5");
            // 
            // ActionPaneButton
            // 
            resources.ApplyResources(this.ActionPaneButton, "ActionPaneButton");
            this.ActionPaneButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonShowActionPane;
            this.ActionPaneButton.Name = "ActionPaneButton";
            this.ActionPaneButton.ShowImage = true;
            this.ActionPaneButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.ActionPaneButton_Click);
            // 
            // HelpGroup
            // 
            this.HelpGroup.Items.Add(this.box11);
            resources.ApplyResources(this.HelpGroup, "HelpGroup");
            this.HelpGroup.Name = "HelpGroup";
            // 
            // box11
            // 
            this.box11.BoxStyle = Microsoft.Office.Tools.Ribbon.RibbonBoxStyle.Vertical;
            this.box11.Items.Add(this.HelpSplitButton);
            this.box11.Items.Add(this.CommunityButton);
            this.box11.Items.Add(this.SeeHowItWorksButton);
            this.box11.Name = "box11";
            resources.ApplyResources(this.box11, "box11");
            // 
            // HelpSplitButton
            // 
            resources.ApplyResources(this.HelpSplitButton, "HelpSplitButton");
            this.HelpSplitButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonHelp;
            this.HelpSplitButton.Items.Add(this.SupportSiteButton);
            this.HelpSplitButton.Items.Add(this.FaqsButton);
            this.HelpSplitButton.Items.Add(this.TutorialsButton);
            this.HelpSplitButton.Name = "HelpSplitButton";
            this.HelpSplitButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.IswHelpButton_Click);
            // 
            // SupportSiteButton
            // 
            resources.ApplyResources(this.SupportSiteButton, "SupportSiteButton");
            this.SupportSiteButton.Name = "SupportSiteButton";
            this.SupportSiteButton.ShowImage = true;
            this.SupportSiteButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SupportSiteButton_Click);
            // 
            // FaqsButton
            // 
            resources.ApplyResources(this.FaqsButton, "FaqsButton");
            this.FaqsButton.Name = "FaqsButton";
            this.FaqsButton.ShowImage = true;
            this.FaqsButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.FaqsButton_Click);
            // 
            // TutorialsButton
            // 
            resources.ApplyResources(this.TutorialsButton, "TutorialsButton");
            this.TutorialsButton.Name = "TutorialsButton";
            this.TutorialsButton.ShowImage = true;
            this.TutorialsButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.TutorialsButton_Click);
            // 
            // CommunityButton
            // 
            resources.ApplyResources(this.CommunityButton, "CommunityButton");
            this.CommunityButton.Image = global::EvvoNex.Properties.Resources.ExcelRibbonIswCommunity;
            this.CommunityButton.Name = "CommunityButton";
            this.CommunityButton.ShowImage = true;
            this.CommunityButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.IswCommunityButton_Click);
            // 
            // SeeHowItWorksButton
            // 
            resources.ApplyResources(this.SeeHowItWorksButton, "SeeHowItWorksButton");
            this.SeeHowItWorksButton.Image = global::EvvoNex.Properties.Resources.VideoCamera;
            this.SeeHowItWorksButton.Name = "SeeHowItWorksButton";
            this.SeeHowItWorksButton.ShowImage = true;
            this.SeeHowItWorksButton.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.SeeHowItWorksButton_Click);
            // 
            // ExcelRibbonControl
            // 
            this.Name = "ExcelRibbonControl";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.tab1);
            this.Tabs.Add(this.StatementWriterTab);
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs>(this.ExcelRibbonControl_Load);
            this.tab1.ResumeLayout(false);
            this.tab1.PerformLayout();
            this.StatementWriterTab.ResumeLayout(false);
            this.StatementWriterTab.PerformLayout();
            this.ReportGroup.ResumeLayout(false);
            this.ReportGroup.PerformLayout();
            this.box9.ResumeLayout(false);
            this.box9.PerformLayout();
            this.box10.ResumeLayout(false);
            this.box10.PerformLayout();
            this.box7.ResumeLayout(false);
            this.box7.PerformLayout();
            this.StatementGroup.ResumeLayout(false);
            this.StatementGroup.PerformLayout();
            this.box13.ResumeLayout(false);
            this.box13.PerformLayout();
            this.box3.ResumeLayout(false);
            this.box3.PerformLayout();
            this.box12.ResumeLayout(false);
            this.box12.PerformLayout();
            this.AccountsGroup.ResumeLayout(false);
            this.AccountsGroup.PerformLayout();
            this.box14.ResumeLayout(false);
            this.box14.PerformLayout();
            this.EditGroup.ResumeLayout(false);
            this.EditGroup.PerformLayout();
            this.box4.ResumeLayout(false);
            this.box4.PerformLayout();
            this.ToolsGroup.ResumeLayout(false);
            this.ToolsGroup.PerformLayout();
            this.box6.ResumeLayout(false);
            this.box6.PerformLayout();
            this.box5.ResumeLayout(false);
            this.box5.PerformLayout();
            this.HelpGroup.ResumeLayout(false);
            this.HelpGroup.PerformLayout();
            this.box11.ResumeLayout(false);
            this.box11.PerformLayout();
            this.ResumeLayout(false);

		}

        #endregion
	}
}
