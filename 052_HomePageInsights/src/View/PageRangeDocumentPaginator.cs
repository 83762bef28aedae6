/*
 * Wraps another paginator so that printing or viewing covers only a page range. The constructor
 * turns the 1-based inclusive range into 0-based indexes clamped to the inner document, and
 * GetPage shifts each request by the start index.
 */
namespace HomePageInsights.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// Hands on only the pages of a user's page range (1-based, inclusive) of another paginator.
    /// </summary>
    public class PageRangeDocumentPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator _paginator;
        private readonly int _startIndex;
        private readonly int _endIndex;

        public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
        {
            _paginator = paginator;
            // The inner page count must be computed before it is read below to clamp the end
            // index.
            _paginator.ComputePageCount();
            _startIndex = System.Math.Max(pageRange.PageFrom - 1, 0);
            // Example: range 3–10 of a 6-page document gives indexes 2 to 5, so PageCount is 4;
            // range 8–10 gives start 7 past end 5, so PageCount is 0.
            _endIndex = System.Math.Min(pageRange.PageTo - 1, _paginator.PageCount - 1);
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // pageNumber counts from 0 within the range, so page 0 is inner page _startIndex.
            return _paginator.GetPage(pageNumber + _startIndex);
        }

        public override bool IsPageCountValid => true;

        public override int PageCount => _startIndex > _endIndex ? 0 : _endIndex - _startIndex + 1;

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source => _paginator.Source;
    }
}
