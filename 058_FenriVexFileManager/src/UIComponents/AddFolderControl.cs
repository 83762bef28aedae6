using System;
using System.Windows.Forms;
using QfmController;
using QfmController.ControllerInterface;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.UIComponents
{
    /// <summary>
    /// The list of a client's folders, filled by browsing.
    /// </summary>
    public class AddFolderControl : UserControl
    {
        private readonly DataGridView _grid = new DataGridView();
        private readonly Button _browse = new Button();
        private readonly FolderBrowserDialog _dialog = new FolderBrowserDialog();
        private readonly IDialogController _controller = new ClientDialogController();
        private StringItemBindingList _folders = new StringItemBindingList();

        public AddFolderControl()
        {
            _browse.Text = "&Browse...";
            _browse.Dock = DockStyle.Bottom;
            _browse.Click += (s, e) =>
            {
                _dialog.Description = MessageResource.BrowseFolderText;
                if (_dialog.ShowDialog() == DialogResult.OK)
                {
                    _controller.AddSource(_dialog.SelectedPath, _folders);
                }
            };
            _grid.Dock = DockStyle.Fill;
            _grid.AutoGenerateColumns = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SingleItem", HeaderText = MessageResource.BrowseFolderText });
            _grid.DataSource = _folders;
            Controls.Add(_grid);
            Controls.Add(_browse);
        }

        public StringItemBindingList Folders
        {
            get { return _folders; }
            set
            {
                _folders = value ?? new StringItemBindingList();
                _grid.DataSource = _folders;
            }
        }
    }
}
