/*
 * Shows an insights document preview with page navigation, and prints it by rebuilding each page
 * as a temporary XPS file. On print, CommandBinding_PreviewExecuted shows the print dialog and
 * stores its printable area. GetFdsForPrinting then builds a portrait or landscape layout window,
 * and AddPageToFds writes each of its page boxes to its own temp file and appends a copy of the
 * loaded document to one FixedDocumentSequence. DoCleanupFds deletes those files after printing.
 * The navigation handlers keep the page text and the Previous/Next flags in
 * InsightsRepository.Instance in step with dv1, and WindowExtensions changes the native window
 * style once a handle exists.
 */
namespace HomePageInsights.View
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Printing;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Xps;
    using System.Windows.Xps.Packaging;
    using ManagedCommon.Utils.Tracing;
    using Model;
    using ViewModel;

    /// <summary>
    ///     Extensions class for Window
    /// </summary>
    static internal class WindowExtensions
    {
        #region Data Members

        /// <summary>
        /// Index passed to the Get/SetWindowLong(Ptr) calls to read or write the window style; this
        /// is the Win32 GWL_STYLE value.
        /// </summary>
        private const int GwlStyle = -16;

        /// <summary>
        /// The WS_MINIMIZEBOX style bit; clearing it removes the minimize button from the title
        /// bar.
        /// </summary>
        private const int WsMinimizeBox = 0x20000;

        #endregion

        #region Private Methods

        /// <summary>
        /// GetWindowLongPtr and SetWindowLongPtr are exported by user32 only in 64-bit processes,
        /// which is why HideMinimizeAndMaximizeButtons chooses between this pair and the 32-bit
        /// GetWindowLong/SetWindowLong pair at run time.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr(
            IntPtr hwnd,
            int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr(
            IntPtr hwnd,
            int index,
            IntPtr newStyle);

        /// <summary>
        /// The 32-bit counterparts, used when Environment.Is64BitProcess is false.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(
            IntPtr hwnd,
            int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(
            IntPtr hwnd,
            int index,
            int newStyle);

        #endregion

        #region Internal Methods

        /// <summary>
        /// Clears only the minimize-box bit, and the maximize bit is left as it is. The work waits
        /// for SourceInitialized because the native handle does not exist before then and Handle
        /// would be zero. The current style is read and written back with just that bit masked off,
        /// so the other style bits are kept.
        /// </summary>
        internal static void HideMinimizeAndMaximizeButtons(
            this Window window)
        {
            window.SourceInitialized += (
                _,
                __) =>
            {
                IntPtr hwnd = new WindowInteropHelper(window).Handle;
                if (Environment.Is64BitProcess)
                {
                    IntPtr windowStylePtr = GetWindowLongPtr(
                            hwnd,
                            GwlStyle);
                    // The mask ~WsMinimizeBox is an int that sign-extends to 0xFFFFFFFFFFFDFFFF
                    // when widened to long, so the upper 32 bits of the style value survive the
                    // AND.
                    SetWindowLongPtr(
                        hwnd,
                        GwlStyle,
                        new IntPtr(windowStylePtr.ToInt64()
                                   & ~WsMinimizeBox));
                }
                else
                {
                    int windowStyle = GetWindowLong(
                        hwnd,
                        GwlStyle);
                    SetWindowLong(
                        hwnd,
                        GwlStyle,
                        windowStyle & ~WsMinimizeBox);
                }
            };
        }

        #endregion
    }

    /// <summary>
    ///     Interaction logic for DocumentViewerWindow.xaml
    /// </summary>
    public partial class DocumentViewerWindow : Window
    {
        #region Data Members

        /// <summary>
        ///     The filename of the paginated document1 which gets deleted while printing it.
        /// </summary>
        private string _fileName1 = string.Empty;

        /// <summary>
        ///     The filename of the paginated document2 which gets deleted while printing it.
        /// </summary>
        private string _fileName2 = string.Empty;

        /// <summary>
        ///     The filename of the paginated document3 which gets deleted while printing it.
        /// </summary>
        private string _fileName3 = string.Empty;

        /// <summary>
        ///     The filename of the paginated document4 which gets deleted while printing it.
        /// </summary>
        private string _fileName4 = string.Empty;

        /// <summary>
        ///     The filename of the paginated document5 which gets deleted while printing it.
        /// </summary>
        private string _fileName5 = string.Empty;

        /// <summary>
        /// The view model passed to the constructor, later set as the data context of the print
        /// layout window.
        /// </summary>
        private readonly InsightsViewModelBase _viewModel;

        /// <summary>
        /// The printable area from the last confirmed print dialog. GetFdsForPrinting sizes the
        /// layout window from these two fields, and AddPageToFds uses them as the XPS page media
        /// size, so they must be set before either method runs.
        /// </summary>
        private double _printableAreaWidth;

        private double _printableAreaHeight;

        #endregion

        #region Constructors

        public DocumentViewerWindow(InsightsViewModelBase vm)
        {
            InitializeComponent();
            _viewModel = vm;
            // Seeds the shared Previous flag from dv1's current page; it is false when that page
            // is 1.
            InsightsRepository.Instance.CanGotoPreviousPage = dv1.MasterPageNumber != 1;

            // Hide the window minimize maximize button
            this.HideMinimizeAndMaximizeButtons();

            // To close the window when after pressing escape key.
            PreviewKeyDown += OnPreviewKeyDown;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Escape closes the window, and every other key passes through untouched.
        /// </summary>
        private void OnPreviewKeyDown(
            object sender,
            KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Marking the tunnelling press handled stops it from reaching handlers further along the
        /// route that ignore handled events.
        /// </summary>
        private void ScrollContentPresenter_PreviewMouseLeftButtonDown(
            object sender,
            MouseButtonEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Takes over the bound print command. Setting Handled in PreviewExecuted keeps the
        /// Executed event from being raised, so CommandBinding_Executed does nothing. Nothing
        /// prints unless the dialog returns true and the ticket carries an orientation, and any
        /// exception is logged and swallowed.
        /// </summary>
        private void CommandBinding_PreviewExecuted(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                PrintDialog printDialog = new PrintDialog();
                // The dialog opens with All Pages chosen, pages 1 to 3 preset as the custom range,
                // and custom ranges allowed.
                printDialog.PageRangeSelection = PageRangeSelection.AllPages;
                printDialog.PageRange = new PageRange(1, 3);
                printDialog.UserPageRangeEnabled = true;
                bool? showVal = printDialog.ShowDialog();
                if (showVal == true)
                {
                    // These fields are stored before GetFdsForPrinting because that method and
                    // AddPageToFds read them.
                    _printableAreaWidth = printDialog.PrintableAreaWidth;
                    _printableAreaHeight = printDialog.PrintableAreaHeight;

                    if (printDialog.PrintTicket.PageOrientation.HasValue)
                    {
                        // An orientation other than Landscape or Portrait, such as
                        // ReverseLandscape, makes this null, so only an error is logged.
                        FixedDocumentSequence fds = GetFdsForPrinting(printDialog.PrintTicket.PageOrientation.Value);

                        if (fds != null)
                        {
                            DocumentPaginator paginator = fds.DocumentPaginator;

                            // For a custom range such as 2 to 3, the sequence's paginator is
                            // wrapped in PageRangeDocumentPaginator with the chosen range instead
                            // of being sent as it is.
                            if (printDialog.PageRangeSelection == PageRangeSelection.UserPages)
                            {
                                paginator = new PageRangeDocumentPaginator(paginator, printDialog.PageRange);
                            }

                            // The print job is named after the repository's company name followed
                            // by " - Insights".
                            printDialog.PrintDocument(
                                paginator,
                                $@"{InsightsRepository.Instance.CompanyLogoAndNameModel.CompanyName} - Insights");

                            // The temp files are deleted only after PrintDocument has returned.
                            DoCleanupFds(fds);
                        }
                        else
                        {
                            TraceMessage.Error(
                                @"DocumentViewerWindow::CommandBinding_PreviewExecuted - Problem in CommandBinding_PreviewExecuted, fdsForPrinting is null ");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(
                    "DocumentViewerWindow::CommandBinding_PreviewExecuted - Exception in CommandBinding_PreviewExecuted: "
                    + ex);
            }
        }

        /// <summary>
        /// Left empty because the print path runs in CommandBinding_PreviewExecuted, which marks
        /// the command handled.
        /// </summary>
        private void CommandBinding_Executed(
            object sender,
            ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Steps dv1 back when it can, then builds the label from MasterPageNumber minus one
        /// whenever that number is above 1. With MasterPageNumber 3 and 5 pages it shows "Page 2 of
        /// 5", and Previous is turned off once the derived number reaches 1. Next is always
        /// re-enabled.
        /// </summary>
        private void PrevButton_OnClick(
            object sender,
            RoutedEventArgs e)
        {
            if (dv1.CanGoToPreviousPage)
            {
                dv1.PreviousPage();
            }

            int pgNo = dv1.MasterPageNumber;

            if (pgNo > 1)
            {
                pgNo--;
            }

            InsightsRepository.Instance.PageOfPageTextOnPreview = $"Page {pgNo} of {dv1.PageCount}";
            InsightsRepository.Instance.CanGotoPreviousPage = pgNo != 1;
            InsightsRepository.Instance.CanGotoNextPage = true;
        }

        /// <summary>
        /// Mirrors PrevButton_OnClick by adding one while below PageCount. With MasterPageNumber 4
        /// of 5 it shows "Page 5 of 5" and turns Next off, and Previous is always enabled.
        /// </summary>
        private void NextButton_OnClick(
            object sender,
            RoutedEventArgs e)
        {
            if (dv1.CanGoToNextPage)
            {
                dv1.NextPage();
            }

            int pgNo = dv1.MasterPageNumber;

            if (pgNo < dv1.PageCount)
            {
                pgNo++;
            }

            InsightsRepository.Instance.PageOfPageTextOnPreview = $"Page {pgNo} of {dv1.PageCount}";
            InsightsRepository.Instance.CanGotoPreviousPage = true;
            InsightsRepository.Instance.CanGotoNextPage = pgNo != dv1.PageCount;
        }

        /// <summary>
        /// Builds the sequence to print. It makes five temp file paths, creates the layout window
        /// for the orientation at the stored printable size, looks up Page1Box to Page5Box by name,
        /// and appends each box found as one document. It returns null for an unsupported
        /// orientation or when setup throws. An exception while adding pages is logged, and the
        /// partly filled sequence is still returned.
        /// </summary>
        private FixedDocumentSequence GetFdsForPrinting(PageOrientation portraitOrLandscape)
        {
            try
            {
                // Fresh names are made on every call. DoCleanupFds deletes whatever these fields
                // point at, so they must stay unchanged until printing is finished.
                _fileName1 = Path.GetTempPath() + Path.GetRandomFileName();
                _fileName2 = Path.GetTempPath() + Path.GetRandomFileName();
                _fileName3 = Path.GetTempPath() + Path.GetRandomFileName();
                _fileName4 = Path.GetTempPath() + Path.GetRandomFileName();
                _fileName5 = Path.GetTempPath() + Path.GetRandomFileName();

                // These repository flags are flipped only while the pages are built; the finally
                // block restores them even when adding a page throws.
                InsightsRepository.Instance.DoAnimateDonot = false;
                InsightsRepository.Instance.IsPrintPreviewOn = true;

                Window fdw = null;
                if (portraitOrLandscape == PageOrientation.Landscape)
                {
                    fdw = new FlowDocumentWindowForLandscape(_printableAreaWidth, _printableAreaHeight);
                }
                else if (portraitOrLandscape == PageOrientation.Portrait)
                {
                    fdw = new FlowDocumentWindow(_printableAreaWidth, _printableAreaHeight);
                }

                if (fdw == null)
                {
                    return null;
                }

                fdw.DataContext = _viewModel;

                RichTextBox page1Box;
                RichTextBox page2Box;
                RichTextBox page3Box;
                RichTextBox page4Box;
                RichTextBox page5Box;

                // A name that is not found, or a node that is not a RichTextBox, gives null, and
                // that page is skipped below.
                page1Box = LogicalTreeHelper.FindLogicalNode(fdw, "Page1Box") as RichTextBox;
                page2Box = LogicalTreeHelper.FindLogicalNode(fdw, "Page2Box") as RichTextBox;
                page3Box = LogicalTreeHelper.FindLogicalNode(fdw, "Page3Box") as RichTextBox;
                page4Box = LogicalTreeHelper.FindLogicalNode(fdw, "Page4Box") as RichTextBox;
                page5Box = LogicalTreeHelper.FindLogicalNode(fdw, "Page5Box") as RichTextBox;

                FixedDocumentSequence fds = new FixedDocumentSequence();

                try
                {
                    // Page 1 is added whenever its box exists. Pages 2 to 5 also need their
                    // PrintPageNContent1Index to be 0 or more, so an index of -1 leaves that page
                    // out and makes the sequence shorter.
                    if (page1Box != null)
                    {
                        AddPageToFds(page1Box, _fileName1, fds);
                    }

                    if (InsightsRepository.Instance.PrintPage2Content1Index >= 0 && page2Box != null)
                    {
                        AddPageToFds(page2Box, _fileName2, fds);
                    }

                    if (InsightsRepository.Instance.PrintPage3Content1Index >= 0 && page3Box != null)
                    {
                        AddPageToFds(page3Box, _fileName3, fds);
                    }

                    if (InsightsRepository.Instance.PrintPage4Content1Index >= 0 && page4Box != null)
                    {
                        AddPageToFds(page4Box, _fileName4, fds);
                    }

                    if (InsightsRepository.Instance.PrintPage5Content1Index >= 0 && page5Box != null)
                    {
                        AddPageToFds(
                            page5Box,
                            _fileName5,
                            fds);
                    }

                    fdw.Close();
                    InsightsRepository.Instance.DoAnimateDonot = true;
                    InsightsRepository.Instance.IsPrintPreviewOn = false;
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(
                        "DocumentViewerWindow::GetFdsForPrinting - Exception in GetFdsForPrinting: "
                        + ex);
                }
                finally
                {
                    InsightsRepository.Instance.DoAnimateDonot = true;
                    InsightsRepository.Instance.IsPrintPreviewOn = false;
                }

                return fds;
            }
            catch (Exception ex)
            {
                TraceMessage.Error(
                    "DocumentViewerWindow::GetFdsForPrinting - Exception in GetFdsForPrinting: "
                    + ex);
            }

            return null;
        }

        /// <summary>
        /// Writes one visual into an XPS package at fileName with a page size equal to the
        /// printable area, then reopens it read-only. It forces each page's layout and appends a
        /// new DocumentReference for the first document to the target sequence. Failures are
        /// logged, not thrown, so a page that fails is simply missing from the sequence.
        /// </summary>
        internal void AddPageToFds(
            RichTextBox pageVisual,
            string fileName,
            FixedDocumentSequence fixedDocumentSequence)
        {
            try
            {
                using (XpsDocument xpsDoc = new XpsDocument(fileName, FileAccess.ReadWrite))
                {
                    XpsDocumentWriter xw = XpsDocument.CreateXpsDocumentWriter(xpsDoc);
                    PrintTicket pt = new PrintTicket();

                    if (pageVisual != null)
                    {
                        pt.PageMediaSize = new PageMediaSize(_printableAreaWidth, _printableAreaHeight);
                        xw.Write(pageVisual, pt);
                    }

                    xpsDoc.Close();
                }

                using (XpsDocument xpsDocForRead = new XpsDocument(fileName, FileAccess.Read))
                {
                    FixedDocumentSequence fdsRead = xpsDocForRead.GetFixedDocumentSequence();

                    if (fdsRead != null)
                    {
                        DocumentPaginator documentPaginator = fdsRead.DocumentPaginator;
                        // ComputePageCount forces full pagination so that PageCount is final
                        // before the loop reads it.
                        documentPaginator.ComputePageCount();

                        for (int i = 0; i < documentPaginator.PageCount; i++)
                        {
                            using (DocumentPage documentPage = documentPaginator.GetPage(i))
                            {
                                // force ensure visual tree completed regenerated.
                                if (documentPage.Visual is FixedPage fixedPage)
                                {
                                    fixedPage.UpdateLayout();
                                }
                            }
                        }
                    }

                    if (fdsRead != null)
                    {
                        // This reference already belongs to fdsRead.References, so a new one with
                        // the same Source is built for the target sequence. Copying BaseUri lets a
                        // relative Source still resolve inside the same package, and
                        // GetDocument(true) reloads the document rather than reusing a cached one
                        // before SetDocument attaches it. If there are no references, First
                        // throws, the catch logs it, and nothing is added.
                        DocumentReference reference = fdsRead.References.First();
                        DocumentReference clonedReference = new DocumentReference { Source = reference.Source };

                        ((IUriContext)clonedReference).BaseUri = ((IUriContext)reference).BaseUri;
                        FixedDocument document = clonedReference.GetDocument(true);
                        clonedReference.SetDocument(document);

                        // Add cloned document.
                        fixedDocumentSequence.References.Add(clonedReference);
                    }

                    if (fdsRead != null)
                    {
                        for (int i = 0; i < fdsRead.DocumentPaginator.PageCount; i++)
                        {
                            using (DocumentPage dp = fdsRead.DocumentPaginator.GetPage(i))
                            {
                                if (dp.Visual is FixedPage fixedPage)
                                {
                                    fixedPage.ReleaseAllTouchCaptures();
                                }
                            }
                        }
                    }

                	xpsDocForRead.Close();
                }

                // After each append, every page in the target sequence is laid out again; if each
                // temp file held one page, the third call lays out three pages.
                DocumentPaginator paginator = fixedDocumentSequence.DocumentPaginator;
                paginator.ComputePageCount();
                for (int i = 0; i < paginator.PageCount; i++)
                {
                    using (DocumentPage dp = paginator.GetPage(i))
                    {
                        if (dp.Visual is FixedPage fixedPage)
                        {
                            fixedPage.UpdateLayout();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(
                    "DocumentViewerWindow::AddPageToFds - Exception in AddPageToFds: "
                    + ex);
            }
        }

        /// <summary>
        /// Releases touch captures on every page of the sequence, then deletes each of the five
        /// temp files that exists. Each deletion has its own try block, so one file that cannot be
        /// deleted is logged and the rest are still removed. The paths come from the last
        /// GetFdsForPrinting call.
        /// </summary>
        internal void DoCleanupFds(
            FixedDocumentSequence fixedDocumentSequence)
        {
            if (fixedDocumentSequence != null)
            {
                for (int i = 0; i < fixedDocumentSequence.DocumentPaginator.PageCount; i++)
                {
                    using (DocumentPage dp = fixedDocumentSequence.DocumentPaginator.GetPage(i))
                    {
                        if (dp.Visual is FixedPage fixedPage)
                        {
                            fixedPage.ReleaseAllTouchCaptures();
                        }
                    }
                }
            }

            if (File.Exists(_fileName1))
            {
                try
                {
                    File.Delete(_fileName1);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(
                        "DocumentViewerWindow::DoCleanupFds - Exception in DoCleanupFds File [" + _fileName1
                        + "] deletion: " + ex);
                }
            }

            if (File.Exists(_fileName2))
            {
                try
                {
                    File.Delete(_fileName2);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(
                        "DocumentViewerWindow::DoCleanupFds - Exception in DoCleanupFds File [" + _fileName2
                        + "] deletion: " + ex);
                }
            }

            if (File.Exists(_fileName3))
            {
                try
                {
                    File.Delete(_fileName3);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(
                        "DocumentViewerWindow::DoCleanupFds - Exception in DoCleanupFds File [" + _fileName3
                        + "] deletion: " + ex);
                }
            }

            if (File.Exists(_fileName4))
            {
                try
                {
                    File.Delete(_fileName4);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(
                        "DocumentViewerWindow::DoCleanupFds - Exception in DoCleanupFds File [" + _fileName4
                        + "] deletion: " + ex);
                }
            }

            if (File.Exists(_fileName5))
            {
                try
                {
                    File.Delete(_fileName5);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(
                        "DocumentViewerWindow::DoCleanupFds - Exception in DoCleanupFds File [" + _fileName5
                        + "] deletion: " + ex);
                }
            }
        }

        /// <summary>
        /// Shows "All Pages" and turns both arrows off, because single-page stepping does not apply
        /// in that view.
        /// </summary>
        private void AllPagesButton_Click(
            object sender,
            RoutedEventArgs e)
        {
            InsightsRepository.Instance.PageOfPageTextOnPreview = "All Pages";
            InsightsRepository.Instance.CanGotoPreviousPage = false;
            InsightsRepository.Instance.CanGotoNextPage = false;
        }

        /// <summary>
        /// Rebuilds the label from dv1 with no adjustment. Page 1 of 5 shows "Page 1 of 5" with
        /// Previous off and Next on, and a single-page document turns both off.
        /// </summary>
        private void FitToWidthOrScreenButton_Click(
            object sender,
            RoutedEventArgs e)
        {
            int pgNo = dv1.MasterPageNumber;
            int pgCnt = dv1.PageCount;

            InsightsRepository.Instance.PageOfPageTextOnPreview = $"Page {pgNo} of {pgCnt}";
            InsightsRepository.Instance.CanGotoPreviousPage = !(pgNo == 1);
            InsightsRepository.Instance.CanGotoNextPage = !(pgNo == pgCnt);
        }

        private void SaveAsPdfButton_Click(
            object sender,
            RoutedEventArgs e)
        {
            // PDF export goes to the tab view obtained from InsightsViewModelFactory rather than
            // through this window's print path.
            InsightsViewModelFactory.GetInsightsTabView().PrintAsPdf();
        }

        /// <summary>
        /// Marks right-button releases handled so handlers later in the route do not react to them.
        /// </summary>
        private void Window_PreviewMouseRightButtonUp(
            object sender,
            MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion
    }
}
