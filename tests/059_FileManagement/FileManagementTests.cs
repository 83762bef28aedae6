/*
 * Runs the FileManagement tool in process, either through its private Main or by showing
 * MoveFilesForm and clicking its move button. Each test gets its own temporary tree: a program
 * folder holding Alpha.qbw and Beta.qbw, a common data folder, a destination folder, and a product
 * ini that lists the company files. The constructor points QBHOST_INI and SAMBA_CONFIG at files in
 * that tree, and Dispose restores them and deletes the tree. Because environment variables are
 * process-wide, these settings apply to everything in the process until Dispose. While the tool
 * runs, Answering closes each window it opens and records the window's text. The tests then check
 * those texts, the files on disk and the rewritten ini.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Intuit.SYBEVAN.Platform.Utilities;
using Xunit;
using Program = global::FileManagement.FileManagement;
using MoveFilesForm = global::FileManagement.MoveFilesForm;

namespace Tests.FileManagementTool
{
    // Runs the program's Main and MoveFilesForm in-process (under Xvfb): a form timer answers each window that
    // opens (message boxes, the tool's dialogs) and records its caption and texts.
    public class FileManagementTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets its own GUID-named
        /// folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fm059test_" + Guid.NewGuid().ToString("N"));
        private readonly string _program, _ini, _common, _dest;
        /// <summary>
        /// Saved so that Dispose can put the variable back; SAMBA_CONFIG is not saved and is
        /// cleared to null instead.
        /// </summary>
        private readonly string _hostIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public FileManagementTests()
        {
            _program = Directory.CreateDirectory(Path.Combine(_dir, "program")).FullName;
            _common = Directory.CreateDirectory(Path.Combine(_dir, "common")).FullName;
            _dest = Directory.CreateDirectory(Path.Combine(_dir, "dest")).FullName;
            _ini = Path.Combine(_dir, "product.ini");
            File.WriteAllText(Path.Combine(_program, "Alpha.qbw"), "A");
            File.WriteAllText(Path.Combine(_program, "Beta.qbw"), "B");
            // The ini starts out listing both program-folder files, as File1 and File2.
            WriteIni(Path.Combine(_program, "Alpha.qbw"), Path.Combine(_program, "Beta.qbw"));
            File.WriteAllText(Path.Combine(_dir, "qbhost.ini"), "[Host]\nDefaultCompanyDirectory=" + Path.Combine(_dir, "companies") +
                "\nProgramFilesFolder=" + _program + "\nDBServerInstalled=1\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(_dir, "qbhost.ini"));
            // smb.conf is not created here; only the sharing test writes one.
            Environment.SetEnvironmentVariable("SAMBA_CONFIG", Path.Combine(_dir, "smb.conf"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", _hostIni);
            Environment.SetEnvironmentVariable("SAMBA_CONFIG", null);
            Directory.Delete(_dir, true);
        }

        private void WriteIni(params string[] files)
        {
            // For example, WriteIni("a", "b") writes "[FileList]\nFile1=a\nFile2=b\n", and
            // WriteIni() with no arguments writes only the header, which leaves nothing to move.
            File.WriteAllText(_ini, "[FileList]\n" + string.Concat(files.Select((f, i) => "File" + (i + 1) + "=" + f + "\n")));
        }

        // Runs action while a timer hands each new window to answer (default: close it), recording "caption: texts".
        private static List<string> Answering(Action action, Func<Form, bool> answer = null)
        {
            List<string> seen = new List<string>();
            // Forms that are already open are excluded, and each new form is added to this set
            // once it is handled, so it is recorded only once.
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A WinForms timer ticks through the message loop, so it only fires while the action
            // is pumping messages, for example inside a modal dialog or Application.Run.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !before.Contains(f)).ToList())
                {
                    before.Add(f);
                    // Only the form's direct child controls are read, because Controls is not
                    // recursive; each record looks like "Caption: text1 | text2".
                    seen.Add(f.Text + ": " + string.Join(" | ", f.Controls.OfType<Control>().Select(c => c.Text)));
                    if (answer == null || answer(f)) f.Close();
                }
            };
            timer.Start();
            // The timer is disposed even if the action throws, so a failed test leaves no timer
            // closing later windows.
            try { action(); } finally { timer.Dispose(); }
            return seen;
        }

        private static void RunMain(params string[] args)
        {
            // Main is non-public, so it is found by reflection; the argument array is wrapped in
            // object[] so that it is passed as Main's single parameter.
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        private MoveFilesForm ShownMoveForm()
        {
            // The form is built directly over the two setup files, using the fixture's
            // destination, ini and common folders.
            MoveFilesForm form = new MoveFilesForm(new[] { "Alpha.qbw", "Beta.qbw" }, new[] { Path.Combine(_program, "Alpha.qbw"), Path.Combine(_program, "Beta.qbw") },
                _dest, _dest, _ini, 2, _common, 0);
            form.Show();
            return form;
        }

        private static List<string> ClickMove(MoveFilesForm form, string destination)
        {
            // The move reads its target from _commonTextBox, so the destination is typed there
            // before the click.
            form.Controls.Find("_commonTextBox", true)[0].Text = destination;
            // PerformClick runs the handler synchronously; the dialogs it opens are answered by
            // the Answering timer.
            return Answering(() => ((Button)form.Controls.Find("_moveButton", true)[0]).PerformClick());
        }

        [Fact]
        public void NoArgumentsPrintsUsage()
        {
            StringWriter output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            try { RunMain(); } finally { Console.SetOut(old); }
            Assert.Contains("FileManagement <FenriVex ini file> <FenriVex Common Data Directory>", output.ToString());
        }

        [Fact]
        public void MoveFormListsCompanyFilesUnderProgramFolderAndWritesLog()
        {
            File.WriteAllText(Path.Combine(_dir, "elsewhere.qbw"), "C");
            // elsewhere.qbw sits outside the program folder and is listed between the other two;
            // the expected list leaves it out.
            WriteIni(Path.Combine(_program, "Alpha.qbw"), Path.Combine(_dir, "elsewhere.qbw"), Path.Combine(_program, "Beta.qbw"));
            List<string> listed = null;
            // The answer reads the list box of the form Main opens before returning true to close
            // it.
            Answering(() => RunMain(_ini, _common), f =>
            {
                listed = ((ListBox)f.Controls.Find("_companyListBox", true)[0]).Items.Cast<string>().ToList();
                return true;
            });
            Assert.Equal(new[] { "Alpha.qbw", "Beta.qbw" }, listed);
            Assert.Contains("done TokenizeINIList", File.ReadAllText(Path.Combine(_common, "FileManagementLog.log")));
        }

        [Fact]
        public void TwentyCompanyFilesUnderProgramFolderAreAllListed()
        {
            // The expected list is sorted by name, so "Company10" through "Company19" come before
            // "Company2" and nothing past the tenth entry may go missing.
            string[] files = Enumerable.Range(1, 20).Select(i => Path.Combine(_program, "Company" + i + ".qbw")).ToArray();
            foreach (string file in files)
                File.WriteAllText(file, "C");
            WriteIni(files);
            List<string> listed = null;
            Answering(() => RunMain(_ini, _common), f =>
            {
                listed = ((ListBox)f.Controls.Find("_companyListBox", true)[0]).Items.Cast<string>().ToList();
                return true;
            });
            Assert.Equal(files.Select(Path.GetFileName).OrderBy(n => n), listed);
        }

        [Fact]
        public void MoveMovesBothFilesAndReportsThemMoved()
        {
            MoveFilesForm form = ShownMoveForm();
            List<string> shown = ClickMove(form, _dest);
            Assert.Equal(new[] { "A", "B" }, new[] { "Alpha.qbw", "Beta.qbw" }.Select(f => File.ReadAllText(Path.Combine(_dest, f))));
            Assert.Empty(Directory.GetFiles(_program));
            // The ini is rewritten so that each entry points at the file's new place.
            Assert.Contains("File2=" + Path.Combine(_dest, "Beta.qbw"), File.ReadAllText(_ini));
            Assert.StartsWith("Company Files Moved", Assert.Single(shown));
            // After a successful move the form is expected to be closed and disposed.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void NetworkDestinationIsRefusedAsNotLocal()
        {
            MoveFilesForm form = ShownMoveForm();
            // A UNC path is refused; the files stay put and the form stays open and enabled, so
            // the test closes it itself.
            List<string> shown = ClickMove(form, @"\\fileserver\company");
            Assert.StartsWith("Warning", Assert.Single(shown));
            Assert.Equal(2, Directory.GetFiles(_program).Length);
            Assert.True(form.Visible && form.Enabled);
            form.Close();
        }

        [Fact]
        public void NothingToMoveShowsDialogThenStartsProgramWithOptions()
        {
            // An empty file list makes Main report that there is nothing to move.
            WriteIni();
            string started = Path.Combine(_dir, "started.txt");
            string script = Path.Combine(_dir, "main.sh");
            // The script records the arguments it is started with; the arguments after the ini and
            // common folder name this program and its options.
            File.WriteAllText(script, "#!/bin/sh\necho \"$*\" > " + started + "\n");
            // The script needs execute permission to be started as a program.
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            List<string> shown = Answering(() => RunMain(_ini, _common, script, "-open last"));
            Assert.StartsWith("FenriVex File Management Tool: No Company Files to Move", Assert.Single(shown));
            // The program is started without waiting for it, so the test polls for up to 50 × 100
            // ms = 5 s for the script's output.
            for (int i = 0; i < 50 && !File.Exists(started); i++) Thread.Sleep(100);
            Assert.Equal("-open last", File.ReadAllText(started).Trim());
        }

        [Fact]
        public void SharedSourceFolderGetsTheSharingNote()
        {
            // A share whose path is the program folder makes the source folder count as shared.
            File.WriteAllText(Path.Combine(_dir, "smb.conf"), "[global]\nworkgroup = X\n[company]\npath = " + _program + "\n");
            List<string> shown = ClickMove(ShownMoveForm(), _dest);
            Assert.Contains("this folder is not", Assert.Single(shown));
        }

        [Fact]
        public void FileAlreadyAtDestinationIsReportedNotMoved()
        {
            // The Beta.qbw already at the destination must not be overwritten; the report lists it
            // as not moved and Alpha.qbw as moved.
            File.WriteAllText(Path.Combine(_dest, "Beta.qbw"), "old");
            MoveFilesForm form = ShownMoveForm();
            string shown = Assert.Single(ClickMove(form, _dest));
            Assert.Contains("could not be moved to " + _dest + ":\n\n    " + Path.Combine(_program, "Beta.qbw"), shown);
            Assert.Contains("were moved:\n\n    " + Path.Combine(_program, "Alpha.qbw"), shown);
            Assert.Equal("old", File.ReadAllText(Path.Combine(_dest, "Beta.qbw")));
            form.Close();
        }

        [Fact]
        public void TokenizeCountsEveryListedFile()
        {
            string[] names = new string[20], paths = new string[20];
            // Entries are separated by "|" and the trailing separator adds no entry, so this gives
            // 2, with names holding the bare file names; an empty string gives 0.
            Assert.Equal(2, Program.TokenizeINIList("/p/a.qbw|/p/b.qbw|", ref names, ref paths));
            Assert.Equal(new[] { "a.qbw", "b.qbw" }, names.Take(2));
            Assert.Equal(0, Program.TokenizeINIList("", ref names, ref paths));
        }

        [Fact]
        public void UncConversionTellsNetworkFromLocalPaths()
        {
            StringBuilder unc = new StringBuilder();
            // A path with forward slashes is converted to backslash UNC form with result 0; a
            // local folder gives the nonzero result 2250 and no conversion.
            Assert.Equal(0, FilepathConverter.GetUncPathFromLocalPath("//fileserver/company", unc));
            Assert.Equal(@"\\fileserver\company", unc.ToString());
            Assert.Equal(2250, FilepathConverter.GetUncPathFromLocalPath(_dest, new StringBuilder()));
        }
    }
}
