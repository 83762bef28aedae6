/*
 * Drives the add-in through the calls a host's add-in manager makes: Initialize with the host,
 * CompanyFileOpened after the company opens, then CompanyFileClosed, AboutToTerminate and
 * Terminate, in the order Start and Stop use. The host reads its company from an XML file written
 * per test from the Company template, and menu entries come from a Registry.ini written into the
 * test data folder. AXLBridge.Handler.RequestData makes the add-in write an export from the open
 * company, and ReadExport decodes that file. The last test calls the Procedures lookup helpers
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FenriVex;
using FenriVexHost;
using QBXLAdinManaged;
using Tests.HostStandIns;
using Xunit;

namespace Tests.FenriVexPart
{
    // The add-in as the host's add-in manager drives it, over the host stand-in (company data file), the registry
    // stand-in (<DataFolder>/Registry.ini) and the AXLBridge stand-in.
    public class XLAddinTests
    {
        /// <summary>
        /// Template with two format slots, {0} for the sku and {1} for the payroll permission list;
        /// it must hold no other braces, since string.Format would read them as slots. Single
        /// quotes become double quotes when the file is written. Sick and vacation are in seconds,
        /// so 28800 is exported as 8 hours.
        /// </summary>
        private const string Company = @"<Company file='Test.QBW' sku='{0}'>
  <Permissions payroll='{1}' sensitiveReports='view,print' />
  <Account id='2' name='Payroll Expenses' type='atEXP' />
  <Account id='3' name='Payroll Liabilities' type='atOCLIAB' />
  <PayrollItem id='1' name='Salary' type='pitSALARY' taxTracking='1' employee='true' />
  <PayrollItem id='2' name='Federal Withholding' type='pitFEDERALTAX' taxTracking='20' employee='true' taxLaw='1' />
  <Employee id='10' name='Dana Fox' first='Dana' mi='J' last='Fox' ssn='123-45-6789' number='E-7' birth='1984-05-06' hire='2019-02-01' sick='28800' vacation='57600'>
    <Address>12 Main St</Address><Address>Springfield, IL 62701</Address>
    <Custom index='1'>00417</Custom>
    <FederalTax status='fsMARRIED' allowances='2' extra='15.00' futa='true' />
    <StateTax worked='stateWI' lived='stateIL' status='fsSINGLE' allowances='1' extra='0' sui='true' />
  </Employee>
  <Paycheck id='100' number='1001' date='2026-01-15' periodStart='2026-01-01' periodEnd='2026-01-14' employee='10'>
    <Line item='1' account='2' amount='2500.00' wageBase='2500' incomeSubjectToTax='2500' hours='80' />
    <Line item='2' account='3' amount='-210.00' wageBase='2500' incomeSubjectToTax='2500' />
  </Paycheck>
  <Paycheck id='101' number='1002' date='2026-02-15' employee='10'>
    <Line item='1' account='2' amount='2500.00' />
  </Paycheck>
</Company>";

        /// <summary>
        /// Writes the company file for this test with the given payroll rights and sku and opens a
        /// host on it.
        /// </summary>
        private static HostApplication Host(HostIni ini, string payrollRights, string sku = "pro")
        {
            string data = ini.Path_("company.xml");
            File.WriteAllText(data, string.Format(Company, sku, payrollRights).Replace('\'', '"'));
            return new HostApplication(data);
        }

        /// <summary>
        /// Initialize comes before the host opens the company, and CompanyFileOpened after it, so
        /// the add-in sees an open company when told of it.
        /// </summary>
        private static XLAddin Start(HostApplication host)
        {
            XLAddin addin = new XLAddin();
            ((QBAddInManager.IQBAddIn)addin).Initialize(host);
            host.Goodies.OpenCompany();
            ((IAddInCallback)addin).CompanyFileOpened();
            return addin;
        }

        /// <summary>
        /// Tears down in reverse: the add-in hears of the close before the host closes the company,
        /// and only then is told to terminate.
        /// </summary>
        private static void Stop(HostApplication host, XLAddin addin)
        {
            ((IAddInCallback)addin).CompanyFileClosed();
            host.Goodies.CloseCompany();
            ((QBAddInManager.IQBAddIn)addin).AboutToTerminate();
            ((QBAddInManager.IQBAddIn)addin).Terminate();
        }

        // The export's records: a 4-byte length, then the line XORed with the export key (the placeholder the
        // first commit holds, as the reading side has it); fields NUL-separated.
        private static List<string[]> ReadExport(string path)
        {
            byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER");
            byte[] data = File.ReadAllBytes(path);
            List<string[]> records = new List<string[]>();
            // Records are read back to back until the data ends exactly; a truncated last record
            // makes the indexing throw.
            for (int p = 0; p < data.Length;)
            {
                // BitConverter reads the length in the machine's byte order; it counts the record
                // bytes after the 4-byte prefix.
                int n = BitConverter.ToInt32(data, p);
                p += 4;
                char[] line = new char[n];
                // Record byte i is combined with key byte (i + 1) modulo the key length, so the
                // first record byte uses the key's second byte and the key wraps after its last;
                // each byte becomes one char.
                for (int i = 0; i < n; i++) line[i] = (char)(data[p + i] ^ key[(i + 1) % key.Length]);
                p += n;
                // Splitting on NUL gives the fields in column order; in the first record these are
                // the column names.
                records.Add(new string(line).Split('\0'));
            }
            return records;
        }

        [Fact]
        public void CompanyOpened_AddsRegisteredMenus_ClosedRemovesThemAndLetsGo()
        {
            using (HostIni ini = new HostIni())
            {
                string workbook = ini.Path_("Payroll Summary.xls");
                File.WriteAllText(workbook, "");
                // Count says two entries: entry 1 points at a workbook that is never created, and
                // entry 2 at the empty file just written, with every menu field set.
                File.WriteAllText(ini.Path_("Registry.ini"),
                    "[HKEY_LOCAL_MACHINE\\SOFTWARE\\FenriVex\\QBXLAdin\\Integrate]\nCount=dword:2\n" +
                    "[HKEY_LOCAL_MACHINE\\SOFTWARE\\FenriVex\\QBXLAdin\\Integrate\\1]\nFileName=" + ini.Path_("missing.xls") + "\nMenuLabel=Gone\n" +
                    "[HKEY_LOCAL_MACHINE\\SOFTWARE\\FenriVex\\QBXLAdin\\Integrate\\2]\nFileName=" + workbook +
                    "\nMenuLabel=Summarize Payroll Data in Excel\nMenuSection=Reports\nMenuConstrictor=Payroll\nMenuPlacement=Employees & Payroll\n");
                HostApplication host = Host(ini, "view,print");
                XLAddin addin = Start(host);

                // the entry whose workbook is not installed stays off the menus
                MenuEntry entry = Assert.Single(host.Goodies.MenuItems);
                Assert.Equal("Reports", entry.Section);
                Assert.Equal("Summarize Payroll Data in Excel", entry.Label);
                Assert.Equal("Employees & Payroll", entry.Placement);
                Assert.Equal("Payroll", entry.Constrictor);
                // The menu item's handler carries the registered workbook path.
                Assert.Equal(workbook, ((CmdHandler)entry.Handler).fileToLaunch);
                Assert.True(((IAddInCallback)addin).OKToHideUI());

                string export = ini.Path_("pay.dat");
                // An export opens one host connection that is still counted after RequestData
                // returns.
                new AXLBridge.Handler().RequestData(export, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31));
                Assert.Equal(1, host.Goodies.Connections);

                ((IAddInCallback)addin).CompanyFileClosed();
                // Closing the company removes the menu item and releases that connection.
                Assert.Empty(host.Goodies.MenuItems);
                Assert.Equal(0, host.Goodies.Connections);
                // The rest of the teardown is done by hand, in the same order as Stop, because
                // CompanyFileClosed has already run.
                host.Goodies.CloseCompany();
                ((QBAddInManager.IQBAddIn)addin).AboutToTerminate();
                ((QBAddInManager.IQBAddIn)addin).Terminate();
            }
        }

        [Fact]
        public void GenerateData_WritesHeaderAndOneLinePerPayrollLineOfTheRange()
        {
            using (HostIni ini = new HostIni())
            {
                HostApplication host = Host(ini, "view,print");
                XLAddin addin = Start(host);
                string export = ini.Path_("pay.dat");

                // The range spans one month, so the paycheck dated in the following month is left
                // out.
                new AXLBridge.Handler().RequestData(export, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31));
                Stop(host, addin);

                List<string[]> records = ReadExport(export);
                Assert.Equal(3, records.Count); // header and January's two lines; February's is out of the range
                string[] header = records[0];
                // The header holds 85 column names, and col finds a column by name; an unknown
                // name throws, since IndexOf returns -1.
                Assert.Equal(85, header.Length);
                Func<string[], string, string> col = (line, name) => line[Array.IndexOf(header, name)];
                string[] salary = records[1], fed = records[2];
                Assert.Equal("Paycheck", col(salary, "Type"));
                // Dates are written in the current culture's short date format, so the expected
                // value is formatted the same way.
                Assert.Equal(new DateTime(2026, 1, 15).ToString("d"), col(salary, "Date"));
                Assert.Equal("1001", col(salary, "Num"));
                Assert.Equal("Dana Fox", col(salary, "Source Name"));
                Assert.Equal("123-45-6789", col(salary, "SSN/Tax ID"));
                Assert.Equal("Salary", col(salary, "Payroll Item"));
                // Amounts lose their trailing decimals: 2500.00 becomes 2500 and -210.00 becomes
                // -210.
                Assert.Equal("2500", col(salary, "Amount"));
                Assert.Equal("80", col(salary, "Duration"));
                Assert.Equal("Payroll Expenses", col(salary, "Account"));
                // Codes become text: account type atEXP gives Expense, and tax tracking 1 gives
                // Compensation.
                Assert.Equal("Expense", col(salary, "Account Type"));
                Assert.Equal("Compensation", col(salary, "Tax tracking type"));
                Assert.Equal("Employee", col(salary, "Paid by"));
                // City and ZIP are split out of the second address line, and the ZIP is wrapped in
                // the same ="..." form as Custom 01.
                Assert.Equal("Springfield", col(salary, "City"));
                Assert.Equal("=\"62701\"", col(salary, "ZIP"));
                Assert.Equal("E-7", col(salary, "Employee Number"));
                Assert.Equal("8", col(salary, "Sick Balance")); // hours from seconds
                // fsMARRIED becomes Married while the extra amount keeps its 15.00 text; the state
                // columns take the code after the state prefix, WI from stateWI and IL from
                // stateIL.
                Assert.Equal("Married", col(salary, "Federal Status"));
                Assert.Equal("15.00", col(salary, "Federal Extra"));
                Assert.Equal("WI", col(salary, "State Worked In"));
                Assert.Equal("IL", col(salary, "State Withholding"));
                // Pay Period Start comes from the paycheck's periodStart.
                Assert.Equal(new DateTime(2026, 1, 1).ToString("d"), col(salary, "Pay Period Start"));
                Assert.Equal("=\"00417\"", salary[70]); // Custom 01, a number with a leading zero kept as text
                Assert.Equal("Federal Withholding", col(fed, "Payroll Item"));
                // The second line is the federal withholding item: FED as jurisdiction, and the
                // TaxLaw ID from the item's taxLaw attribute.
                Assert.Equal("-210", col(fed, "Amount"));
                Assert.Equal("FED", col(fed, "Jurisdiction"));
                Assert.Equal("1", col(fed, "TaxLaw ID"));
            }
        }

        [Fact]
        public void GenerateData_ProgressWindowPaintsItsCountWhileExporting()
        {
            using (HostIni ini = new HostIni())
            {
                HostApplication host = Host(ini, "view,print");
                XLAddin addin = Start(host);
                // The progress form is held in a private field and is read by reflection.
                frmProgress progress = (frmProgress)typeof(XLAddin).GetField("frmProgressDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(addin);
                Label status = progress.Controls.OfType<Label>().Single();
                List<string> painted = new List<string>();
                // The Paint handler records the label text each time it is drawn, so the assertion
                // shows the count was actually painted during the export, not only set.
                status.Paint += (s, e) => painted.Add(status.Text);

                new AXLBridge.Handler().RequestData(ini.Path_("pay.dat"), new DateTime(2026, 1, 1), new DateTime(2026, 1, 31));
                Stop(host, addin);

                // Two in-range lines out of two give the text 2 of 2.
                Assert.Contains("2 of 2 payroll lines", painted);
            }
        }

        [Theory]
        [InlineData("view", "pro", "Sensitive Reporting")]
        [InlineData("print", "belpro", "Employees & Payroll and/or Reports")]
        public void GenerateData_WithoutPayrollRights_ShowsTheMessageAndWritesNothing(string payrollRights, string sku, string messagePart)
        {
            using (HostIni ini = new HostIni())
            {
                // Each row leaves one of view and print out of the payroll rights, and the sku
                // changes which part of the message is expected.
                HostApplication host = Host(ini, payrollRights, sku);
                XLAddin addin = Start(host);
                string export = ini.Path_("pay.dat");
                List<string> shown = new List<string>();
                // RequestData blocks in a modal message box; this WinForms timer ticks inside that
                // modal loop, records each open box's caption and text, and closes it so the call
                // can return.
                using (Timer closer = new Timer { Interval = 100 })
                {
                    closer.Tick += (s, e) =>
                    {
                        foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                        {
                            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            // If the private text field is not found, only the caption is
                            // recorded.
                            shown.Add(f.Text + ": " + (text?.GetValue(f) ?? ""));
                            f.Close();
                        }
                    };
                    closer.Start();
                    new AXLBridge.Handler().RequestData(export, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31));
                }
                Stop(host, addin);

                // Exactly one box appears, its caption comes before the colon, and no export file
                // is created.
                string message = Assert.Single(shown);
                Assert.StartsWith("FenriVex Reports: Missing permissions", message);
                Assert.Contains(messagePart, message);
                Assert.False(File.Exists(export));
            }
        }

        [Fact]
        public void Lookups_StateNamesTaxTrackingW2CodesPayPeriods()
        {
            QBState state = QBState.StateID;
            // getStateName gives the code after the state prefix, and stateUS maps to FED.
            Assert.Equal("ID", Procedures.getStateName(ref state));
            state = QBState.stateUS;
            Assert.Equal("FED", Procedures.getStateName(ref state));

            Procedures.piRecord item = new Procedures.piRecord { FullName = "401k", TaxTracking = 11 };
            // Tax tracking 11 gives 401-k; a locality of 196 takes precedence over it, and an
            // unmapped code with locality 0 gives Unknown Type followed by the number.
            Assert.Equal("401-k", Procedures.getTaxTrackingText(ref item));
            item.locality = 196;
            Assert.Equal("Federal Cobra Credit", Procedures.getTaxTrackingText(ref item));
            item.TaxTracking = 99;
            item.locality = 0;
            Assert.Equal("Unknown Type 99", Procedures.getTaxTrackingText(ref item));

            Procedures.empRecord employee = default(Procedures.empRecord);
            employee.Initialize();
            employee.custW2Item[1] = new Procedures.customW2Item { pItemName = "Health", w2Code = "DD" };
            employee.custW2Item[2] = new Procedures.customW2Item { pItemName = "401k", w2Code = "D" };
            item.FullName = "401k";
            // The W2 code is found by matching the item's FullName against the employee's
            // custW2Item entries; an item with no match gives an empty string.
            Assert.Equal("D", Procedures.getW2CodeForItem(ref employee, ref item));
            item.FullName = "Bonus";
            Assert.Equal("", Procedures.getW2CodeForItem(ref employee, ref item));

            QBEmployeePayPeriodType period = QBEmployeePayPeriodType.epptSEMIMONTHLY;
            Assert.Equal("SemiMonthly", Procedures.getEEPayPeriod(ref period));

            string country = " u.s.a. ";
            // Surrounding spaces and lower case still match, so " u.s.a. " gives United States and
            // lower-case south africa gives South Africa.
            Assert.Equal("United States", Procedures.standardizeCountry(ref country));
            country = "south africa";
            Assert.Equal("South Africa", Procedures.standardizeCountry(ref country));

            Procedures.piRecord local = new Procedures.piRecord { locality = 172 };
            // The record is filled in place: locality 172 gives OR as jurisdiction and Local Tax
            // as level.
            Procedures.setLocalTaxJurisdiction(ref local);
            Assert.Equal("OR", local.localJurisdiction);
            Assert.Equal("Local Tax", local.localTaxLevel);

            // The result depends on the third argument: with 1, the value 100000 gives Yes; with
            // 2, the value 2500 reads as 2.5%.
            Assert.Equal("Yes", Procedures.getMiscStateStatus(QBState.stateMD, "100000", 1));
            Assert.Equal("2.5%", Procedures.getMiscStateStatus(QBState.stateMD, "2500", 2));
        }
    }
}
