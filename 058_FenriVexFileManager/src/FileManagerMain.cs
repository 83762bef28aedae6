using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenriVexFileManager.Events;
using FenriVexFileManager.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;
using QfmCommon.Utilities;
using QfmController.ControllerInterface;
using QfmExternalCommunication;
using QfmModel;

namespace FenriVexFileManager
{
    /// <summary>
    /// The main window: the client list, the client's files in the three grids, the company file information,
    /// and the commands for clients, the password vault, backup/restore and batch upgrade.
    /// </summary>
    public class FileManagerMain : Form
    {
        private readonly IController _controller;
        private readonly ListBox _clientList = new ListBox();
        private readonly CompanyGridPanel _gridPanel = new CompanyGridPanel();
        private readonly ClientInformationPanel _infoPanel = new ClientInformationPanel();

        public FileManagerMain()
        {
            _controller = (IController)QfmContext.ApplicationContext.GetObject(QfmContext.ControllerName);

            Text = MessageResource.Clients + " - FenriVex File Manager";
            Name = "FileManagerMain";
            ClientSize = new Size(1100, 680);
            var menu = new MenuStrip();
            menu.Items.Add(Menu(MessageResource.Clients,
                Item("&Add client...", (s, e) => AddClients()),
                Item("&Edit client...", (s, e) => EditClient()),
                Item("&Remove client", (s, e) => RemoveClient()),
                Item("E&xit", (s, e) => Close())));
            menu.Items.Add(Menu("&Password vault",
                Item("&Create login...", (s, e) => new LoginUtilities().CreateLogin()),
                Item("C&hange login...", (s, e) => new LoginUtilities().ChangeLogin())));
            menu.Items.Add(Menu("&Tools",
                Item("&Back up File Manager...", (s, e) => BackupRestore().CreateFileManagerBackup()),
                Item("&Restore File Manager backup...", (s, e) => { if (BackupRestore().RestoreFileManagerBackup()) ShowClients(); }),
                Item("&Upgrade company files...", (s, e) => UpgradeFiles(null))));
            _clientList.Dock = DockStyle.Left;
            _clientList.Width = 220;
            _clientList.Sorted = true;
            _clientList.SelectedIndexChanged += (s, e) => ShowClientFiles();
            _infoPanel.Dock = DockStyle.Right;
            _infoPanel.Width = 300;
            _gridPanel.Dock = DockStyle.Fill;
            _gridPanel.SettingsChanged += (s, e) => Settings.Default.Save();
            _gridPanel.FileOpenFolderClicked += GridPanel_FileOpenFolderClicked;
            _gridPanel.FileUpgradeClicked += (s, e) => UpgradeFiles(e.SelectedFiles);
            Controls.Add(_gridPanel);
            Controls.Add(_infoPanel);
            Controls.Add(_clientList);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Load += (s, e) => ShowClients();
        }

        public IController Controller { get { return _controller; } }

        public Client SelectedClient
        {
            get
            {
                var name = _clientList.SelectedItem as string;
                return name != null && _controller.Clients.Contains(name) ? _controller.Clients[name] : null;
            }
        }

        /// <summary>
        /// Lists the clients, keeping the selected one (or the given one) selected.
        /// </summary>
        public void ShowClients(string select = null)
        {
            select = select ?? _clientList.SelectedItem as string;
            _clientList.Items.Clear();
            foreach (var client in _controller.Clients)
            {
                _clientList.Items.Add(client.Name);
            }
            int index = select == null ? -1 : _clientList.FindStringExact(select);
            _clientList.SelectedIndex = index >= 0 ? index : (_clientList.Items.Count > 0 ? 0 : -1);
            ShowClientFiles();
        }

        private void ShowClientFiles()
        {
            var company = new ClientFileCollection();
            var accountant = new ClientFileCollection();
            var backup = new ClientFileCollection();
            var client = SelectedClient;
            if (client != null)
            {
                foreach (var file in client.ClientFiles)
                {
                    if (ExternalFileInfo.IsCompanyFileExtension(file.Extension)) company.Add(file);
                    else if (ExternalFileInfo.IsAccountantFileExtension(file.Extension)) accountant.Add(file);
                    else backup.Add(file);
                }
            }
            _gridPanel.DisplayClientFiles(company, accountant, backup);
            _gridPanel.SelectCompanyFiles(company, false);
            _infoPanel.SetFileList(company);
        }

        private void AddClients()
        {
            int choice;
            using (var form = new ChooseHowToAddForm())
            {
                if (form.ShowDialog(this) != DialogResult.OK) return;
                choice = form.HowToChoice;
            }
            if (choice == 1)
            {
                using (var form = new AddMyFoldersForm())
                {
                    if (form.ShowDialog(this) != DialogResult.OK) return;
                    foreach (var pair in form.Clients)
                    {
                        _controller.AddClient(pair.FirstValue, new[] { pair.SecondValue });
                    }
                    ShowClients(form.Clients.Count > 0 ? form.Clients[0].FirstValue : null);
                }
            }
            else
            {
                using (var form = new AddNewClientForm())
                {
                    if (form.ShowDialog(this) != DialogResult.OK) return;
                    _controller.AddClient(form.Client.Trim(), form.Files);
                    ShowClients(form.Client.Trim());
                }
            }
        }

        private void EditClient()
        {
            var client = SelectedClient;
            if (client == null)
            {
                QfmMessages.DisplayWarningMessage(MessageResource.SelectClient, MessageResource.SelectClientCaption);
                return;
            }
            using (var form = new EditClientsForm())
            {
                form.Client = client.Name;
                form.Folders = new System.Collections.ObjectModel.Collection<string>(client.Sources.ToList());
                if (form.ShowDialog(this) != DialogResult.OK) return;
                _controller.UpdateClient(client.Name, form.Folders);
            }
            ShowClients(client.Name);
        }

        private void RemoveClient()
        {
            var client = SelectedClient;
            if (client != null && QfmMessages.DisplayQuestionMessage(MessageResource.RemoveClientMessage, MessageResource.AreYouSureCaption) == DialogResult.Yes)
            {
                _controller.RemoveClient(client.Name);
                ShowClients();
            }
        }

        private BackupRestoreUtilities BackupRestore()
        {
            var utilities = new BackupRestoreUtilities(_controller, Settings.Default.ExportFolder);
            return utilities;
        }

        private void UpgradeFiles(ClientFileCollection files)
        {
            using (var form = new UpgradeForm())
            {
                form.UpgradeClients = _controller.Clients;
                form.InitialFiles = files;
                form.ShowDialog(this);
                if (form.SuccessfullyUpgradedClients != null)
                {
                    foreach (var client in form.SuccessfullyUpgradedClients)
                    {
                        client.RefreshFiles();
                    }
                }
            }
            ShowClientFiles();
        }

        private void GridPanel_FileOpenFolderClicked(object sender, FileSelectionArgs e)
        {
            if (e.SelectedFiles != null && e.SelectedFiles.Count == 1)
            {
                try
                {
                    Process.Start(Path.GetDirectoryName(e.SelectedFiles[0].FullPath));
                }
                catch (Exception ex)
                {
                    QfmLogger.LogException(ex);
                }
            }
        }

        private static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
        {
            var menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private static ToolStripMenuItem Item(string text, EventHandler click)
        {
            return new ToolStripMenuItem(text, null, click);
        }
    }
}
