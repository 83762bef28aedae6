// The user's part for the add-in's commands (README, 033): starts the statement workbook as VstoHost does, answers
// the dialogs the commands open, clicks the commands (the statics the ribbon, toolbar and menu call) and prints the
// sheet after each. Run from example/VstoHost/bin/Debug/net48 with FSD_PREFERENCES and QBHOST_INI set.
using System.IO;
using System.Windows.Forms;
using Fsd.UI;
using EvvoNex.ExcelUI;
using Excel = Microsoft.Office.Interop.Excel;

Func<Form, bool> answer = null;
Func<object, string, object> control = (owner, name) => { for (var t = owner.GetType(); t != null; t = t.BaseType) { var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic); if (f != null) return f.GetValue(owner); } return null; };
Action<Form> ok = form => ((IButtonControl)form.AcceptButton).PerformClick();
Application.Idle += (s, e) => { foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) if (answer != null) answer(form); };
Action<string, string> companyData = (from, to) => { string file = "/tmp/fsd/Books.QBW.qbxmlrp.xml"; File.WriteAllText(file, File.ReadAllText(file).Replace(from, to)); };
var excel = new Excel.Application();
Action<string> show = what => { var sheet = (Excel.Worksheet)excel.ActiveWorkbook.ActiveSheet; Console.WriteLine("-- " + what); for (int r = 1; r <= 9; r++) Console.WriteLine("   " + string.Join(" | ", Enumerable.Range(1, 3).Select(c => ((Excel.Range)sheet.Cells[r, c]).Formula))); };

// new statement: Income.xml for January 2026
answer = form => { if (!(form is NewMultiStatementForm)) return false; ((ComboBox)control(form, "TemplateBox")).SelectedItem = "Income.xml"; ((ComboBox)control(form, "TypeBox")).SelectedItem = Fsd.Common.StatementTypes.IncomeStatement; ((DateTimePicker)control(form, "FromBox")).Value = new DateTime(2026, 1, 1); ((DateTimePicker)control(form, "ToBox")).Value = new DateTime(2026, 1, 31); form.DialogResult = DialogResult.Yes; return true; };
Microsoft.Office.Tools.Excel.HostItem[] items = VstoHost.Runtime.Start(excel, "../../../../../033_EvvoNex/Workbook/Statement.xml", typeof(EvvoNex.ThisWorkbook).Assembly);
EvvoNex.ThisWorkbook workbook = (EvvoNex.ThisWorkbook)items[0];
FsdSheet fsdSheet = (FsdSheet)workbook.FsdWorkbook.ActiveSheet;
show("new statement");
companyData("<Amount>1000</Amount><ClassRef>", "<Amount>1250</Amount><ClassRef>");
FsdButtonHandler.RecalculateClick(false); show("refresh after Sales 1000 -> 1250");
fsdSheet.SelectCell(3, 1); FsdButtonHandler.InsertAccountRows(); show("insert account row above Consulting");
FsdButtonHandler.DeleteRows(); fsdSheet.SelectCell(3, 2); FsdButtonHandler.InsertPercentOfWholeColumns(); show("delete it, insert % of whole column after the amounts");
FsdButtonHandler.DeleteColumns(); fsdSheet.SelectCell(2, 0); FsdButtonHandler.RollupClick(); show("delete column, combine Sales and Consulting");
FsdButtonHandler.SeparateAccountsClick(); show("separate accounts");
ActionsPaneControl pane = (ActionsPaneControl)workbook.ActionsPane.Controls[0];
((Excel.Worksheet)excel.ActiveWorkbook.ActiveSheet).Activate();
((ComboBox)control(pane, "BasisBox")).SelectedItem = Fsd.Common.Basis.Cash; ((TextBox)control(pane, "DivideByBox")).Text = "10";
CheckedListBox classes = (CheckedListBox)control(pane, "ClassBox"); classes.SetItemChecked(classes.Items.IndexOf("East"), true);
((Button)control(pane, "ApplyButton")).PerformClick(); FsdButtonHandler.RecalculateClick(true); show("task pane: cash basis, class East, divide by 10, refresh all");
Console.WriteLine("-- data sheet: " + string.Join(", ", new[] { "Basis", "Statement_From_Date", "Statement_To_Date" }.Select(n => n + " " + excel.ActiveWorkbook.Names.Item(n).RefersToRange.Value2)));
answer = form => { if (!(form is HeaderFooterDialog)) return false; var s = (TextBox[])control(form, "_sections"); s[4].Text = "Books Ltd"; s[1].Text = "Page &P"; ok(form); return true; };
FsdButtonHandler.EditHeadersAndFooters(); Excel.PageSetup page = ((Excel.Worksheet)excel.ActiveWorkbook.ActiveSheet).PageSetup;
Console.WriteLine("-- header [" + page.CenterHeader + "] footer [" + page.CenterFooter + "]");
answer = form => { if (!(form is EvvoNex.StyleUI.EditStylesForm)) return false; var body = (DataGridView)control(form, "_bodyDataGridView"); body.CurrentCell = body[2, 1]; ((CheckBox)control(form, "_boldCheckBox")).Checked = true; ((Button)control(form, "_applyButton")).PerformClick(); form.DialogResult = DialogResult.Cancel; return true; };
FsdButtonHandler.EditStylesClick();
answer = form => { if (!(form is PerReportPreferencesDialog)) return false; Console.WriteLine("-- report preferences: divide by " + ((TextBox)control(form, "_divideBy")).Text); ((CheckBox)control(form, "_decimals")).Checked = false; ok(form); return true; };
FsdButtonHandler.ReportPreferences();
Excel.Style regular = excel.ActiveWorkbook.Styles.Cast<Excel.Style>().Single(s => s.Name == "Regular Row");
Console.WriteLine("-- styles: Regular Row bold " + regular.Font.Bold + ", number format " + regular.NumberFormat);
answer = form => { if (!(form is TemplateGroupNameDialog)) return false; ((TextBox)control(form, "_name")).Text = "Monthly"; ok(form); return true; };
FsdButtonHandler.SaveAsTemplateClick();
Console.WriteLine("-- template group: " + string.Join(", ", Directory.GetFiles("/tmp/fsd/Documents/Templates", "*", SearchOption.AllDirectories)));
answer = form => { if (!(form is AddTemplateForm)) return false; ((ComboBox)control(form, "TemplateBox")).SelectedItem = "Engagement.dot"; ok(form); return true; };
FsdButtonHandler.AddSupportingDocumentsFromTemplate();
answer = form => { if (!(form is BatchPrintDialog)) return false; ok(form); return true; };
FsdButtonHandler.PDFPrintingClick();
string pdf = Path.Combine(Path.GetDirectoryName(excel.ActiveWorkbook.FullName), "Statement.pdf");
Console.WriteLine("-- documents: " + string.Join(", ", workbook.StatementBook.Documents) + "; " + pdf + ":");
Console.WriteLine(string.Join("\n", File.ReadAllLines(pdf).Where(l => l.StartsWith("==") || l.StartsWith("Engagement"))));
FsdButtonHandler.SaveReportClick(); Console.WriteLine("-- saved " + excel.ActiveWorkbook.FullName);
