using System.Windows.Forms;
using QfmController.ControllerInterface;

namespace FenriVexFileManager.UIComponents
{
    /// <summary>
    /// The drives to search, each with a check box (StringTrio: drive, label, path, chosen).
    /// </summary>
    public class AddDriveControl : UserControl
    {
        private readonly DataGridView _grid = new DataGridView();
        private StringTrioBindingList _drives = new StringTrioBindingList();

        public AddDriveControl()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.AutoGenerateColumns = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "FourthValue" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FirstValue", ReadOnly = true });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SecondValue", ReadOnly = true });
            _grid.DataSource = _drives;
            Controls.Add(_grid);
        }

        public StringTrioBindingList Drives
        {
            get { return _drives; }
            set
            {
                _drives = value ?? new StringTrioBindingList();
                _grid.DataSource = _drives;
            }
        }
    }
}
