/*
 * Tests DataGridViewQBEntry with account, name and amount columns, whose combo lists come from
 * HostData tables registered by column name. The name offered for a row depends on the row's
 * account, and the accounts offered depend on the row's name. The grid also hosts
 * ComboBoxQBEditingControl for typed names, which runs add-new for unknown text.
 * TextBoxQBAmountEditingControl checks amounts.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelbeTec;
using PelbeTec.Resources;
using Xunit;

namespace Tests.PelbeTecTests
{
    public class DataGridViewQBEntryTests
    {
        private static DataGridViewQBEntry NewGrid()
        {
            DataGridViewQBEntry grid = new DataGridViewQBEntry();
            // Columns are named from the resource strings, and AddComboBoxDataTable and
            // GetComboBoxDataTable find their tables by the same names.
            grid.Columns.Add(new DataGridViewColumnComboBoxQB { Name = Resource.StrAccountGridComboBox });
            grid.Columns.Add(new DataGridViewColumnComboBoxQB { Name = Resource.StrCustomerJobGridComboBox });
            grid.Columns.Add(new DataGridViewColumnTextBoxQBAmount { Name = Resource.StrAmountGridTextBox });
            grid.Rows.Add(2);
            grid.AddComboBoxDataTable(Resource.StrAccountGridComboBox, HostData.Accounts());
            grid.AddComboBoxDataTable(Resource.StrCustomerJobGridComboBox, HostData.Names());
            return grid;
        }

        private static string[] LongNames(DataTable dt)
        {
            // Reads the LongName column, the text the lists show.
            return dt.Rows.Cast<DataRow>().Select(r => r[Resource.StrColumnLongName].ToString()).ToArray();
        }

        [Fact]
        public void NameTypesAndListsFilteredPerAccountType()
        {
            DataGridViewQBEntry grid = NewGrid();
            using (Form form = HostData.Host(grid))
            {
                // The name type comes from the Type column of the names table, and an unknown name
                // gives kQBNameTypeNone.
                Assert.Equal(DataGridViewQBEntry.enumQBNameType.kQBNameTypeVendor, grid.GetQBNameType("Chase Bank", Resource.StrCustomerJobGridComboBox));
                Assert.Equal(DataGridViewQBEntry.enumQBNameType.kQBNameTypeCustomerJob, grid.GetQBNameType("Charlie Brown", Resource.StrCustomerJobGridComboBox));
                Assert.Equal(DataGridViewQBEntry.enumQBNameType.kQBNameTypeNone, grid.GetQBNameType("Nobody", Resource.StrCustomerJobGridComboBox));

                // a payable account offers vendors only, plus the add-new row
                grid.Rows[1].Cells[0].Value = "2000 · Accounts Payable";
                // Making the name cell current on a row with a payable account leaves the add-new
                // row ("") and the two vendors.
                grid.CurrentCell = grid.Rows[1].Cells[1];
                Assert.Equal(new[] { "", "Chase Bank", "Office Depot" }, LongNames(grid.GetComboBoxDataTable(Resource.StrCustomerJobGridComboBox)));

                // a vendor on the row drops the receivable account, a customer the payable one
                grid.Rows[1].Cells[1].Value = "Chase Bank";
                // The names table gives Chase Bank the Vendor type, and the account list then
                // leaves out the receivable account.
                Assert.DoesNotContain("1200 · Accounts Receivable", LongNames(grid.GetComboBoxDataTable(Resource.StrAccountGridComboBox)));
                grid.Rows[1].Cells[1].Value = "Olivia Stone";
                string[] accounts = LongNames(grid.GetComboBoxDataTable(Resource.StrAccountGridComboBox));
                Assert.DoesNotContain("2000 · Accounts Payable", accounts);
                Assert.Contains("1200 · Accounts Receivable", accounts);
            }
        }

        [Fact]
        public void CellEditsWithComboBoxQBAndUnknownTextRunsAddNew()
        {
            DataGridViewQBEntry grid = NewGrid();
            string strAddNewText = null;
            // The add-new handler is set on the grid before it is shown and is used for every
            // ComboBoxQB cell it edits.
            grid.SetAddNewQBNameHandler(c => strAddNewText = c.GetUserTypedTextForAddNew(), new ComboBoxUserData());
            using (Form form = HostData.Host(grid))
            {
                grid.Rows[1].Cells[0].Value = "2000 · Accounts Payable";
                grid.Focus();
                grid.CurrentCell = grid.Rows[1].Cells[1];
                HostData.Pump();

                ComboBoxQBEditingControl ctrl = Assert.IsType<ComboBoxQBEditingControl>(grid.EditingControl);
                Assert.True(ctrl.IsInsideGrid());
                // The same vendor-only list as in the test above: the add-new row plus two
                // vendors.
                Assert.Equal(3, ctrl.Items.Count);   // add-new row and the two vendors

                ctrl.Text = "Zed Hardware";
                // Leaving the cell with a name not in the list runs add-new with the typed text,
                // and the cell keeps that text.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                HostData.Pump();
                Assert.Equal("Zed Hardware", strAddNewText);
                Assert.Equal("Zed Hardware", grid.Rows[1].Cells[1].Value);

                // amounts are checked when the cell is left: culture format, two decimals at most
                grid.CurrentCell = grid.Rows[0].Cells[2];
                HostData.Pump();
                TextBoxQBAmountEditingControl amount = Assert.IsType<TextBoxQBAmountEditingControl>(grid.EditingControl);
                // N2 formats with the current culture, group separator and two decimals, which
                // passes; 12.345 has three decimals and fails.
                amount.Text = (1234.5M).ToString("N2");
                Assert.True(amount.DoValidate());
                amount.Text = (12.345M).ToString();
                Assert.False(amount.DoValidate());
            }
        }
    }
}
