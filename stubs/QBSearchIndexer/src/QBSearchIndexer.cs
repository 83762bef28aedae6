// Stands in for the company file search indexer (QBSearchIndexer) (namespace QBSearchIndexer): a plain stand-in for the
// product's screen/service assembly that the features bridge (040) drives. No index is built here: the company file
// the indexer is started for is kept and the start recorded in ScreenCalls.log.
namespace QBSearchIndexer
{
    public static class QBSearchIndexer
    {
        /// <summary>The company file the indexer last started on.</summary>
        public static string CompanyFile { get; private set; }

        public static void StartIndexer(string companyFile)
        {
            CompanyFile = companyFile;
            ScreenCalls.Record("QBSearchIndexer.StartIndexer", companyFile);
        }
    }
}
