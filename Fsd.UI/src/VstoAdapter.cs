// Reads the statement book out of a workbook made by the other customisation (the older statement assembly), through
// the VSTO runtime's cached data of that workbook.
using Microsoft.VisualStudio.Tools.Applications;
using StatementModel;

namespace FsdVstoAdapter
{
    public static class CustomizationAdapter
    {
        private const string HostItemName = "EvvoNex.ThisWorkbook";
        private const string CachedDataName = "StatementBook";

        /// <summary>The statement book cached in the document; null when it holds none.</summary>
        public static StatementBook ExtractStatementBook(string fileName)
        {
            if (!ServerDocument.IsCustomized(fileName))
            {
                return null;
            }
            var doc = new ServerDocument(fileName);
            string xml = doc.CachedData.HostItems[HostItemName].CachedData[CachedDataName].Xml;
            doc.Close();
            return string.IsNullOrEmpty(xml) ? null : StatementBook.ReadXml(xml);
        }
    }
}
