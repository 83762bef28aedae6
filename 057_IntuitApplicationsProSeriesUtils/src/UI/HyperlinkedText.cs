namespace Intuit.Applications.ProSeries.Utils.UI
{
    // possible to add text with hyperlink on Error Messages dialog
    public class HyperlinkedText
    {
        // if Link is null, plain text displayed
        // if Link is non-null, every input char of text  string displayed as hyperlink
        public string Link { get; set; }  // hyperlink
        /// <summary>
        /// Shown as plain text when Link is null and as the hyperlink label otherwise.
        /// </summary>
        public string Text { get; set; }  // text
    }
}
