/*
 * Drives the WinForms dialogs directly. Each test shows a form, sets fields or finds controls by
 * name, and checks layout, enabled state or the controller's result. The helpers map a control's
 * bounds into form coordinates and require it to sit above LowerPanel and within the client width.
 * Most tests wrap a QfmFixture so saved data goes to a scratch folder. The last test runs the
 * batch-upgrade pre-checks on missing, locked, free and network paths, and checks that each
 * refusal adds a log line with the path in its second column.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenriVexFileManager;
using FenriVexFileManager.Forms;
using FenriVexFileManager.UIComponents;
using QfmCommon.Utilities;
using QfmController;
using QfmController.ControllerInterface;
using Xunit;

namespace Tests.FenriVexFileManager
{
    /// <summary>
    /// The dialogs load their resources, show every field where it can be reached, and the batch upgrade's pre-checks
    /// report what they find.
    /// </summary>
    public class ScreenTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers all nested controls and takes the first match. If no control has
            // the name, indexing throws and the test fails.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>The control's rectangle in the form's client coordinates.</summary>
        private static System.Drawing.Rectangle InForm(Form form, Control control)
        {
            // Bounds is relative to the direct parent, so each ancestor's Location is added up to,
            // but not including, the form. For example, a box at (10,5) inside a panel at (20,30)
            // lies at (30,35) in the form.
            var rect = control.Bounds;
            for (var parent = control.Parent; parent != null && parent != form; parent = parent.Parent)
            {
                rect.Offset(parent.Location);
            }
            return rect;
        }

        private static void AssertAboveButtons(Form form, Control control)
        {
            var rect = InForm(form, control);
            // A control counts as visible only when its bottom is at or above the top of
            // LowerPanel and its right edge is within the form's client width.
            Assert.True(rect.Bottom <= Find<Panel>(form, "LowerPanel").Top && rect.Right <= form.ClientSize.Width,
                control.Name + " lies at " + rect + ", outside the visible area of " + form.Name);
        }

        [Fact]
        public void AddClientByFileNamesHandsOnTheClientAndItsTwoFiles()
        {
            using (var f = new QfmFixture())
            {
                var folder = f.CompanyFolder("Acme", "Acme.QBW|Version=31.0", "AcmeRetail.QBW|Version=32.0");
                var controller = new MainController();
                using (var form = new AddNewClientForm())
                {
                    form.Show();
                    // The name is given with surrounding spaces; Trim is applied before AddClient,
                    // so the client is stored as Acme.
                    form.Client = " Acme ";
                    form.Files = new Collection<string> { Path.Combine(folder, "Acme.QBW"), Path.Combine(folder, "AcmeRetail.QBW") };
                    // Here AddClient gets individual file paths instead of a folder, and the
                    // client lists both files by name.
                    controller.AddClient(form.Client.Trim(), form.Files);
                }
                Assert.Equal(new[] { "Acme", "AcmeRetail" }, controller.Clients["Acme"].ClientFiles.Select(c => c.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void AddClientByFileNamesKeepsOkOffWithoutAName()
        {
            using (var f = new QfmFixture())
            using (var form = new AddNewClientForm())
            {
                form.Show();
                var ok = Find<Button>(form, "ButtonOK");
                // OK starts disabled on an empty dialog.
                Assert.False(ok.Enabled);
                // a name of spaces, then a file added and removed from the list again
                form.Client = "   ";
                new ClientDialogController().AddSources(new[] { Path.Combine(f.CompanyFolder("Acme", "Acme.QBW|Version=31.0"), "Acme.QBW") },
                    Find<AddNewClientControl>(form, "ClientControl").Files);
                // Removing the only grid row empties the file list again, so with a blank name OK
                // must still be disabled.
                Find<DataGridView>(form, "ClientSourceGridView").Rows.RemoveAt(0);
                Assert.False(ok.Enabled);
            }
        }

        [Fact]
        public void EveryDialogLoadsItsResources()
        {
            // Only concrete Form types in the Forms namespace that have a public parameterless
            // constructor are built. Constructing each one loads its resources, and any exception
            // fails the test.
            var forms = typeof(AddNewClientForm).Assembly.GetTypes()
                .Where(t => t.Namespace == "FenriVexFileManager.Forms" && typeof(Form).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (var type in forms)
            {
                ((Form)Activator.CreateInstance(type)).Dispose();
            }
        }

        [Fact]
        public void LicenceFormShowsEveryFieldWithItsLabelAndStillRefusesAFilledForm()
        {
            using (new QfmFixture())
            using (var form = new UserLicenseValidationForm())
            {
                form.Show();
                foreach (var box in form.Controls.OfType<TextBox>())
                {
                    AssertAboveButtons(form, box);
                }
                // Seven labels whose names start with label must carry visible text.
                Assert.Equal(7, form.Controls.OfType<Label>().Count(l => l.Name.StartsWith("label") && l.Text.Length > 0));

                foreach (var pair in new[] { "LicenseTextBox=1234-5678-9012", "FirstNameTextBox=Pat", "LastNameTextBox=Lee", "EmailTextBox=pat@example.com",
                    "ConfirmEmailTextBox=pat@example.com", "ZipCodeTextBox=94043", "PhoneTextBox1=650", "PhoneTextBox2=555", "PhoneTextBox3=0123" })
                {
                    Find<TextBox>(form, pair.Split('=')[0]).Text = pair.Split('=')[1];
                }
                // the refusal opens the modal error dialog: a timer inside its loop notes and closes it
                bool refusalShown = false;
                // The timer ticks on this thread's message loop, which keeps running inside the
                // modal error dialog. Every 200 ms it closes any open DisplayError, which lets
                // PerformClick return. Disposing the timer after the click stops any further
                // ticks.
                using (var timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (var error in Application.OpenForms.OfType<DisplayError>().ToList())
                        {
                            refusalShown = true;
                            error.Close();
                        }
                    };
                    timer.Start();
                    Find<Button>(form, "ButtonOk").PerformClick();
                }
                Assert.True(refusalShown);
                // Even with every field filled in, the form must not end with DialogResult.OK.
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void BackupAndRestoreLoginFormsShowTheirFieldsInOrderAndOneQuestionList()
        {
            using (new QfmFixture())
            {
                var questions = LoginUtilities.ChallengeQuestionList;
                // A login with answers to the first two shared questions is saved before either
                // form opens.
                new LoginController().UpdateVaultLogin("ann", "First1pass",
                    new StringPairBindingList { new StringPair(questions[0], "Rex"), new StringPair(questions[1], "Paris") });

                using (var form = new CreateBackupRestorationForm())
                {
                    form.Show();
                    // The user row's box is UserNameTextBox; the other rows use the label prefix
                    // followed by TextBox.
                    var rows = new[] { "User", "Password", "Confirm" }
                        .Select(n => new { Label = Find<Label>(form, n + "Label"), Box = Find<TextBox>(form, n == "User" ? "UserNameTextBox" : n + "TextBox") }).ToArray();
                    for (int i = 0; i < rows.Length; i++)
                    {
                        AssertAboveButtons(form, rows[i].Box);
                        // Each label's top must lie between 4 pixels above its box's top and the
                        // box's bottom, and each box must sit below the previous one, so the rows
                        // read in order.
                        Assert.InRange(rows[i].Label.Top, rows[i].Box.Top - 4, rows[i].Box.Bottom);
                        Assert.True(i == 0 || rows[i].Box.Top > rows[i - 1].Box.Top);
                    }
                }

                using (var form = new ChangeRestoreLoginForm { Questions = questions })
                {
                    form.Show();
                    foreach (var name in new[] { "CurrentUserNameTextBox", "CurrentPasswordTextBox", "UserNameTextBox", "PasswordTextBox", "ConfirmTextBox",
                        "ChallengeCombo", "AnswerTextBox", "AlternateCombo", "AlternateTextBox" })
                    {
                        AssertAboveButtons(form, Find<Control>(form, name));
                    }
                    // The challenge items are sorted before the comparison, so this passes only if
                    // the shared question list is itself in sorted order. The alternate combo is
                    // compared exactly as listed.
                    var challenge = Find<ComboBox>(form, "ChallengeCombo").Items.Cast<string>().OrderBy(q => q);
                    Assert.Equal(questions, challenge);
                    Assert.Equal(questions, Find<ComboBox>(form, "AlternateCombo").Items.Cast<string>());
                }
            }
        }

        [Fact]
        public void BatchUpgradePreChecksReportAMissingFileAsMissingAndLogEveryRefusal()
        {
            using (var f = new QfmFixture())
            {
                var folder = f.CompanyFolder("Acme", "Held.QBW|Version=31.0");
                var missing = Path.Combine(folder, "Gone.QBW");
                var held = Path.Combine(folder, "Held.QBW");

                // A path that does not exist gives a message naming the client and saying the file
                // was not found.
                Assert.Equal("Acme: the file was not found.", QBUpgradeHelper.CheckIfQbwFileIsLockedForBatchUpdate(missing, "Acme"));
                // Opening the file with FileShare.None holds an exclusive lock until the using
                // block ends.
                using (File.Open(held, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.StartsWith("Acme: the file is in use", QBUpgradeHelper.CheckIfQbwFileIsLockedForBatchUpdate(held, "Acme"));
                }
                // Once the lock is released, the same file passes and returns an empty string.
                Assert.Equal(string.Empty, QBUpgradeHelper.CheckIfQbwFileIsLockedForBatchUpdate(held, "Acme"));
                // The same network path gives a message when the last argument is false and none
                // when it is true.
                Assert.NotEmpty(QfmController.QBUpgrader.Instance.DetermineUnsupportedDriveMessage(@"\\server\books\Net.QBW", "Acme", false));
                Assert.Empty(QfmController.QBUpgrader.Instance.DetermineUnsupportedDriveMessage(@"\\server\books\Net.QBW", "Acme", true));

                var log = File.ReadAllLines(QfmFileUtilities.BatchUpgradeSummaryLogFile);
                // Each refusal adds a tab-separated line whose second field is the path, and the
                // two passing checks add none. That leaves three lines, in call order.
                Assert.Equal(new[] { missing, held, @"\\server\books\Net.QBW" }, log.Select(l => l.Split('\t')[1]));
            }
        }
    }
}
