/*
 * Runs the file manager's controllers against a scratch folder tree built by QfmFixture. The
 * fixture points XDG_DATA_HOME and QBHOST_INI at files under its own temp root, so controllers
 * created afterwards read their data and host settings there. Dispose restores both variables and
 * deletes the root. Tests create a fresh MainController or LoginController for each check, so
 * every value must come from what an earlier instance saved. The tests cover client add, edit and
 * remove, vault login rules, backup and restore across data folders, and batch upgrade with its
 * summary log.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenriVexFileManager.UIComponents;
using QfmCommon.Exceptions;
using QfmCommon.Utilities;
using QfmController;
using QfmController.ControllerInterface;
using QfmController.FileOperations;
using QfmExternalCommunication;
using QfmModel;
using Xunit;

namespace Tests.FenriVexFileManager
{
    /// <summary>
    /// Each test gets its own user data folder (XDG_DATA_HOME), company files and host settings.
    /// </summary>
    public sealed class QfmFixture : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "qfmtest_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These are the variables' values from before the fixture ran, which Dispose puts back. If
        /// a value was null, setting it back deletes the variable, restoring the unset state.
        /// </summary>
        private readonly string _dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string _hostIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public QfmFixture()
        {
            Directory.CreateDirectory(Root);
            // UseDataFolder can later switch to another folder under the same root, giving
            // controllers a separate, empty store.
            UseDataFolder("data");
            var host = Path.Combine(Root, "qbhost.ini");
            // MajorVersion 34 passes the installed-version check; the first test overwrites this
            // file with 31, which fails it.
            File.WriteAllText(host, "[Host]\nVersion=34.0\nMajorVersion=34\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", host);
        }

        public void UseDataFolder(string name)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, name));
        }

        /// <summary>
        /// Each spec has the form name|key=value;key=value: the file gets the text after the bar,
        /// with semicolons turned into line breaks under a [Company] header. For example,
        /// Acme.QBW|Version=31.0 writes Acme.QBW containing [Company] and then Version=31.0. Every
        /// spec needs a bar, or parts[1] throws.
        /// </summary>
        public string CompanyFolder(string client, params string[] files)
        {
            var folder = Path.Combine(Root, client);
            Directory.CreateDirectory(folder);
            foreach (var file in files)
            {
                var parts = file.Split('|');
                File.WriteAllText(Path.Combine(folder, parts[0]), "[Company]\n" + parts[1].Replace(";", "\n") + "\n");
            }
            return folder;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", _hostIni);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
            // The recursive delete removes every company file and data folder the test created.
            Directory.Delete(Root, true);
        }
    }

    public class FileManagerTests
    {
        [Fact]
        public void StartNeedsTheMinimumInstalledVersion()
        {
            using (var f = new QfmFixture())
            {
                Assert.True(QBLauncher.IsValidVersionOfFenriVexInstalled());
                // Rewriting the host file in place is enough, since the check reads it again on
                // each call.
                File.WriteAllText(Environment.GetEnvironmentVariable("QBHOST_INI"), "[Host]\nMajorVersion=31\n");
                Assert.False(QBLauncher.IsValidVersionOfFenriVexInstalled());
            }
        }

        [Fact]
        public void ClientFromFolderIsKeptShownEditedAndRemoved()
        {
            using (var f = new QfmFixture())
            {
                // Both folders hold a file named Acme.QBW, with different TaxForm values, so the
                // edit step shows how duplicate names are told apart.
                var folder = f.CompanyFolder("Acme", "Acme.QBW|Version=31.0;ClosingDate=2025-12-31;TaxForm=Form 1120", "Retail.QBW|Version=32.0;ReportBasis=Cash");
                var other = f.CompanyFolder("Acme2", "Acme.QBW|Version=32.0;TaxForm=Form 1065");
                var pairs = new StringPairBindingList();
                // The dialog controller fills pairs with the client name and its source folder,
                // which AddClient then takes as the name and source list.
                new ClientDialogController().AddClientAndSource("Acme", folder, pairs);
                new MainController().AddClient(pairs[0].FirstValue, new[] { pairs[0].SecondValue });

                // A brand-new MainController finds the client, so AddClient must have saved it to
                // the data folder.
                var client = new MainController().Clients["Acme"];
                Assert.Equal(new[] { "Acme", "Retail" }, client.ClientFiles.Select(c => c.Name).OrderBy(n => n));

                var controller = new MainController();
                // The sources are replaced with both folders, which brings in the second Acme.QBW.
                controller.UpdateClient("Acme", new[] { folder, other });
                var files = controller.Clients["Acme"].ClientFiles;
                var panel = new ClientInformationPanel();
                panel.SetFileList(files);
                var combo = (ComboBox)panel.Controls.Find("CompanyFileComboBox", true)[0];
                var grid = (DataGridView)panel.Controls.Find("ClientInfoGridView", true)[0];
                // the second "Acme" is listed as "Acme_1" and shows its own file's information
                combo.SelectedIndex = files.IndexOf(files.First(c => c.FilePath.StartsWith(other)));
                Assert.Equal("Acme_1", combo.SelectedItem);
                // The grid value is matched exactly, including its leading space.
                Assert.Contains(((StringPairBindingList)grid.DataSource), p => p.SecondValue == " 1065");

                controller.RemoveClient("Acme");
                Assert.False(new MainController().Clients.Contains("Acme"));
            }
        }

        [Fact]
        public void VaultLoginIsCreatedChangedAndWeakOrRecentPasswordsRefused()
        {
            using (var f = new QfmFixture())
            {
                var login = new LoginController();
                Assert.False(new MainController().HasLogin());
                // weak and alllower1 are refused while all-lower1 is accepted; the only difference
                // between the last two is the hyphen.
                Assert.False(login.IsComplexPassword("weak"));
                Assert.False(login.IsComplexPassword("alllower1"));
                Assert.True(login.IsComplexPassword("all-lower1"));
                // Two question-and-answer pairs are saved together with the login.
                login.UpdateVaultLogin("ann", "First1pass", new StringPairBindingList { new StringPair("Q1", "A1"), new StringPair("Q2", "A2") });

                login = new LoginController();
                Assert.True(login.IsValidLogin("ann", "First1pass"));
                Assert.Equal("Q2", login.QuestionTwo);
                // A user name and password pair that is already in use is not a valid new login.
                Assert.False(login.IsValidNewLogin("ann", "First1pass"));
                // Passing null for the questions changes only the password. After reloading, the
                // old password fails, the new one works, and AnswerOne is still A1.
                login.UpdateVaultLogin("ann", "Second2pass", null);

                login = new LoginController();
                Assert.False(login.IsValidLogin("ann", "First1pass"));
                Assert.True(login.IsValidLogin("ann", "Second2pass"));
                Assert.Equal("A1", login.AnswerOne);
            }
        }

        [Fact]
        public void BackupRestoresIntoAnotherDataFolderOnlyWithItsKey()
        {
            using (var f = new QfmFixture())
            {
                var folder = f.CompanyFolder("Acme", "Acme.QBW|Version=32.0");
                new MainController().AddClient("Acme", new[] { folder });
                new LoginController().UpdateVaultLogin("ann", "First1pass", null);
                var backup = Path.Combine(f.Root, "qfm.QBFM");
                // The backup is protected by its own key, the last argument, which differs from
                // the login password.
                new MainController().CreateBackup(backup, "ann", "Backup1key");
                // a folder that does not exist is the program's error, which the backup command reports
                Assert.IsType<QfmException>(Record.Exception(() => new MainController().CreateBackup(Path.Combine(f.Root, "nowhere", "qfm.QBFM"), "ann", "Backup1key")));

                // Switching to a new data folder starts with no clients, so anything found
                // afterwards must have come from the backup file.
                f.UseDataFolder("other");
                Assert.Empty(new MainController().Clients);
                // A wrong key throws QfmCryptoException rather than returning false, and the good
                // key still restores afterwards.
                Assert.Throws<QfmCryptoException>(() => new MainController().RestoreBackup(backup, "ann", "wrong"));
                Assert.True(new MainController().RestoreBackup(backup, "ann", "Backup1key"));
                Assert.Equal(folder, new MainController().Clients["Acme"].Sources.Single());
                Assert.True(new LoginController().IsValidLogin("ann", "First1pass"));
            }
        }

        [Fact]
        public void RestoreFromAMissingEmptyOrFolderBackupPathGivesTheProgramsError()
        {
            using (var f = new QfmFixture())
            {
                // The three paths are a file in an absent folder, an empty string and a directory.
                // IsType requires exactly QfmException for each, not a subclass or a framework
                // exception.
                foreach (var path in new[] { Path.Combine(f.Root, "nowhere", "qfm.QBFM"), "", f.Root })
                {
                    Assert.IsType<QfmException>(Record.Exception(() => new MainController().RestoreBackup(path, "ann", "Backup1key")));
                }
            }
        }

        [Fact]
        public void BatchUpgradeUpgradesOldCompanyFilesAndLogsEachResult()
        {
            using (var f = new QfmFixture())
            {
                // Old is version 31, New is already 34, and Copy.QBA is version 31 with another
                // extension; only Old must be listed for upgrade.
                var folder = f.CompanyFolder("Acme", "Old.QBW|Version=31.0", "New.QBW|Version=34.0", "Copy.QBA|Version=31.0");
                var controller = new MainController();
                controller.AddClient("Acme", new[] { folder });
                var upgrade = new UpgradeController();

                var files = upgrade.ListCheckedFiles(controller.Clients, null);
                Assert.Equal("Old", files.Single().Name);
                // A successful upgrade rewrites Version to 34.0, so a second attempt on the same
                // file no longer returns Success.
                Assert.Equal("Success", upgrade.UpgradeFile(files[0], "Acme"));
                Assert.Equal("34.0", new QBFileInfo(files[0].FullPath)["Version"]);
                Assert.NotEqual("Success", upgrade.UpgradeFile(files[0], "Acme"));

                // Both attempts, the success and the refusal, add a line that starts with the
                // client name and a tab.
                var log = File.ReadAllLines(QfmFileUtilities.BatchUpgradeSummaryLogFile);
                Assert.Equal(2, log.Count(l => l.StartsWith("Acme\t")));
            }
        }
    }
}
