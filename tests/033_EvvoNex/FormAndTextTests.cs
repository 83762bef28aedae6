/*
 * Checks the cancel path of the new-statement form, the labels of the accountant information form,
 * and the message shown when a PDF cannot be made. Each test sets StatementWorkbook.Answer, so its
 * callback meets the form before the default answers do.
 */
using System.Linq;
using System.Windows.Forms;
using Fsd.UI;
using Xunit;

namespace Tests.EvvoNexPart
{
    // The user's way out of the new-statement form, and the texts of a form and a message as the user reads them.
    public class EvvoNexFormAndTextTests
    {
        [Fact]
        public void CancelOnTheNewStatementFormQuitsExcelWithoutAStatement()
        {
            // No template and no OpenStarter yet, so the callback below is in place for the form
            // shown at start.
            using (var book = new StatementWorkbook())
            {
                string clicked = null;
                book.Answer = form =>
                {
                    var cancel = form.CancelButton as Button;
                    // Other forms, or one without a cancel button, fall through to the default
                    // answers.
                    if (!(form is NewMultiStatementForm) || cancel == null) return false;
                    // Create waits for a template
                    Assert.False(((Button)form.AcceptButton).Enabled);
                    clicked = cancel.Text;
                    // Clicking the button, rather than setting DialogResult, goes through the
                    // form's own cancel handling.
                    cancel.PerformClick();
                    return true;
                };
                book.OpenStarter();
                Assert.Equal("Cancel", clicked);
                // Cancelling at start is expected to quit Excel.
                Assert.True(book.Excel.HasQuit);
                // No statement book was made.
                Assert.Null(book.Workbook.StatementBook);
            }
        }

        [Fact]
        public void AccountantInformationFieldsAreLabelledInPlainText()
        {
            using (var book = new StatementWorkbook { NewStatementTemplate = "Income.xml" }.OpenStarter())
            {
                string[] labels = null;
                book.Answer = form =>
                {
                    if (!(form is AccountantInfoForm)) return false;
                    // Only top-level labels are collected, since Controls is not searched
                    // recursively.
                    labels = form.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                    // Cancelled, so no accountant data is changed.
                    form.DialogResult = DialogResult.Cancel;
                    return true;
                };
                FsdButtonHandler.AccountantInformationClick();
                Assert.Contains("Firm Name", labels);
                Assert.Contains("Federal EIN", labels);
                // The raw key spelling must not appear as a label.
                Assert.DoesNotContain("PostalCode", labels);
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
                // Messages hold "title: text", so only the end of the text is matched.
                Assert.Contains(book.Messages, m => m.EndsWith("(for an unknown reason the PDF creator couldn't save the PDF output)."));
            }
        }
    }
}
