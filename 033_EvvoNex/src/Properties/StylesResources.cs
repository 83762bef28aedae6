// The texts, button pictures (blank placeholders) and example sheet of the appearance editor (the first commit lacks
// their resource). The example sheet is a data set of three grids (header 3 columns, body 5, footer 3), each with a
// table of the same shape naming the style of every cell (the style names of Resources).
using System.Drawing;

namespace EvvoNex.Properties
{
    /// <summary>
    /// The appearance editor's fixed texts, toolbar pictures and example sheet, kept as constants
    /// and properties in code.
    /// </summary>
    internal static class StylesResources
    {
        internal const string BrowseComboBoxItem = "Browse...";
        internal const string Default = "Default";
        internal const string ErrorLoadingDefault = "The default appearance could not be loaded.";
        /// <summary>
        /// A composite format string with one item: {0} takes the appearance that failed to read.
        /// </summary>
        internal const string ErrorWhileReading = "The appearance {0} could not be read.";
        internal const string NoStyleSelected = "No style selected";
        /// <summary>
        /// Two format items: {0} is the missing font and {1} the font shown in its place.
        /// </summary>
        internal const string NoValidStyle = "The font {0} is not installed; {1} is shown instead.";
        internal const string NotSavedMessageCaption = "Appearance not saved";
        internal const string NotSavedMessageOKButton = "OK";
        internal const string NotSavedMessageSwitchSheet = "The changes to this appearance are not saved. Switch anyway?";
        /// <summary>
        /// The sample amount and percent appear in three negative forms: in parentheses here, with
        /// a minus sign below, and as plain positive values.
        /// </summary>
        internal const string ParensSampleAmount = "(1,234.56)";
        internal const string ParensSamplePercent = "(12.3%)";
        internal const string SampleAmount = "1,234.56";
        internal const string SamplePercent = "12.3%";
        internal const string SignSampleAmount = "-1,234.56";
        internal const string SignSamplePercent = "-12.3%";
        internal const string StylesFromExcel = "Styles from Excel";

        /// <summary>
        /// Each get builds a new 16×16 bitmap, so every call hands back a distinct object that the
        /// caller then owns.
        /// </summary>
        internal static Bitmap Bold { get { return new Bitmap(16, 16); } }
        internal static Bitmap Italic { get { return new Bitmap(16, 16); } }
        internal static Bitmap BlankButton { get { return new Bitmap(16, 16); } }
        internal static Bitmap LeftJust { get { return new Bitmap(16, 16); } }
        internal static Bitmap CenterJust { get { return new Bitmap(16, 16); } }
        internal static Bitmap RightJust { get { return new Bitmap(16, 16); } }

        /// <summary>
        /// The `_x0020_` in element names is XmlConvert's encoding of a space. A DataSet read from
        /// this XML therefore gets tables named "Header Styles", "Body Styles" and "Footer Styles"
        /// next to Header, Body and Footer. Each style row matches the data row in the same
        /// position. For example, the second Body row (1000, Checking, 1,234.56, 12.3%, blank) is
        /// styled Account Row, Account Row, Regular Row, Percent Row Under, Regular Row.
        /// </summary>
        internal const string StylesheetUI_DataSet = @"<FSDExampleSheet>
  <Header><A></A><B>Company Name</B><C></C></Header>
  <Header><A></A><B>Balance Sheet</B><C></C></Header>
  <Header_x0020_Styles><A>Primary Caption</A><B>Primary Caption</B><C>Primary Caption</C></Header_x0020_Styles>
  <Header_x0020_Styles><A>Secondary Caption</A><B>Secondary Caption</B><C>Secondary Caption</C></Header_x0020_Styles>
  <Body><A></A><B>ASSETS</B><C></C><D></D><E></E></Body>
  <Body><A>1000</A><B>Checking</B><C>1,234.56</C><D>12.3%</D><E></E></Body>
  <Body><A></A><B>Total Assets</B><C>1,234.56</C><D>12.3%</D><E></E></Body>
  <Body_x0020_Styles><A>Section Heading</A><B>Section Heading</B><C>Section Heading</C><D>Section Heading</D><E>Section Heading</E></Body_x0020_Styles>
  <Body_x0020_Styles><A>Account Row</A><B>Account Row</B><C>Regular Row</C><D>Percent Row Under</D><E>Regular Row</E></Body_x0020_Styles>
  <Body_x0020_Styles><A>Total Row</A><B>Total Row</B><C>Total Row</C><D>Total Row</D><E>Total Row</E></Body_x0020_Styles>
  <Footer><A>Prepared by</A><B></B><C>Page 1</C></Footer>
  <Footer_x0020_Styles><A>Footer Line 1 Style</A><B>Footer Line 1 Style</B><C>Footer Line 1 Style</C></Footer_x0020_Styles>
</FSDExampleSheet>";
    }
}
