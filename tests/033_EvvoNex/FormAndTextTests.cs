using System.Windows.Forms;
using Fsd.UI;
using Xunit;

namespace Tests.EvvoNexPart
{
    // The user's way out of the new-statement form, and a message text as the user reads it.
    public class EvvoNexFormAndTextTests
    {
        [Fact]
        public void CancelOnTheNewStatementFormQuitsExcelWithoutAStatement()
        {
            using (var book = new StatementWorkbook())
            {
                string clicked = null;
                book.Answer = form =>
                {
                    var cancel = form.CancelButton as Button;
                    if (!(form is NewMultiStatementForm) || cancel == null) return false;
                    clicked = cancel.Text;
                    cancel.PerformClick();
                    return true;
                };
                book.OpenStarter();
                Assert.Equal("Cancel", clicked);
                Assert.True(book.Excel.HasQuit);
                Assert.Null(book.Workbook.StatementBook);
            }
        }

        [Fact]
        public void AFailedPdfIsToldInPlainText()
        {
            using (var book = new StatementWorkbook { NewStatementTemplate = "Income.xml" }.OpenStarter())
            {
                // no PdfPrinter preference: the PDF is not made
                book.Answer = form =>
                {
                    if (!(form is BatchPrintDialog)) return false;
                    ((IButtonControl)form.AcceptButton).PerformClick();
                    return true;
                };
                FsdButtonHandler.PDFPrintingClick();
                Assert.Contains(book.Messages, m => m.EndsWith("(for an unknown reason the PDF creator couldn't save the PDF output)."));
            }
        }
    }
}
