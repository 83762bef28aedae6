using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Intuit.Applications.ProSeries.Utils.UI
{

    /// <summary>
    /// Interaction logic for View2DBarcode.xaml
    /// </summary>
    public partial class View2DBarcode : Window
    {
        /// <summary>
        /// Shows the window modelessly as soon as the grid is filled.
        /// </summary>
        public View2DBarcode(string title, string data)
        {
            InitializeComponent();
            Display(title, data);
            Show();
        }

        private void Display (string windowName, string dataToDisplay)
        {
            Title = windowName;

            DataTable dataGridSource = ConvertListToDataTable(ExtractGridData(dataToDisplay));
            this.DataDisplayGrid.ItemsSource = dataGridSource.AsDataView();
        }

        /// <summary>
        /// Given the 2DBarcode data string, extract grid data.
        /// Create a two-dimensional list of the grid data with
        /// one list row for each barcod string line.  The method assumes
        /// one ASCII character per {n, m} array position.
        /// <returns></returns>
        private List<string[]> ExtractGridData(string dataToDisplay)
        {
            List<string[]> data = new List<string[]>();

            // Rows split on "\r" only, so a "\r\n" pair leaves "\n" as the first cell of the next
            // row. A trailing "\r" adds an empty final row.
            foreach (string row in dataToDisplay.Split(new string[] { "\r" }, System.StringSplitOptions.None))
            {
                // Each character becomes one cell.
                data.Add(
                    row
                        .ToCharArray()
                        .Select(c => c.ToString())
                        .ToArray()
                );
            }

            return data;
        }

        private static DataTable ConvertListToDataTable(List<string[]> list)
        {
            // New table.
            DataTable table = new DataTable();

            // Get max columns.
            int columns = 0;
            // The widest row sets the column count. Shorter rows leave their remaining cells
            // empty.
            foreach (var array in list)
            {
                if (array.Length > columns)
                {
                    columns = array.Length;
                }
            }

            // Add columns.
            for (int i = 0; i < columns; i++)
            {
                table.Columns.Add();
                // Column names are 1-based to match the row headers.
                table.Columns[i].ColumnName = string.Format("{0}", (i+1));
            }

            // Add rows.
            foreach (var array in list)
            {
                table.Rows.Add(array);
            }

            return table;
        }

        private void DataDisplayGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }
    }
}
