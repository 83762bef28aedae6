/*
 * Runs a one-shot utility that finds company files listed in an ini file and offers to move them
 * out of the Program Files folder. Main calls the native GetINIList twice: first for all listed
 * files, to count those that need an extra server install, then for only the Program Files
 * entries, which it offers to move. The '|'-separated lists are split by TokenizeINIList into
 * parallel name and full-path arrays. Up to three forms then run in turn: an info dialog or
 * MoveFilesForm, then AdditionalInstalls. Last, Main optionally starts the program named in
 * args[2].
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Resources;
using System.Management;
using Intuit.SYBEVAN.Platform.Utilities;
using System.IO;

namespace FileManagement
{

	public class FileManagement {

		/// <summary>
		/// Static state set once in Main. iniLoc holds the ini path from args[0], and
		/// destinationDir holds the folder returned by GetDefaultCompanyDirectory.
		/// </summary>
		private static string iniLoc;
		private static string destinationDir;
		/// <summary>
		/// Log writer, or null when the log could not be created. WriteToLog checks for null, so
		/// logging can never stop the run.
		/// </summary>
		private static StreamWriter logFile;

		/// <summary>
		/// Writes '|'-terminated full paths into iniList, which TokenizeINIList then splits. When
		/// onlyProgFiles is true, only entries under Program Files are wanted.
		/// </summary>
		[DllImport("FileMovement.DLL")]
		static extern void GetINIList([MarshalAs(UnmanagedType.LPStr)]  string iniLoc,  [MarshalAs(UnmanagedType.LPStr)] string destinationFile, bool onlyProgFiles, [Out] StringBuilder iniList);

		[DllImport("shell32.dll")]
		static extern int SHGetFolderPath(IntPtr hwndOwner,  int nFolder,  IntPtr hToken,  uint dwFlags, [Out] StringBuilder pszPath);

		[DllImport("FileMovement.DLL")]
		static extern void GetDefaultCompanyDirectory([Out] StringBuilder defaultCompanyDir);

		[DllImport("FileMovement.DLL")]
		static extern bool NeedToInstallSybaseServer([MarshalAs(UnmanagedType.LPStr)] string fileToCheck);

        [STAThread]
        static void Main(string[] args) 
        {
            try
            {
                // Accepts 2 to 4 arguments. For example, 3 arguments also start args[2] with no
                // options, and 4 arguments pass args[3] as its command line.
                if (args.Length < 2 || args.Length > 4)
                {
                    System.Console.WriteLine("Run with the following options: ");
                    System.Console.WriteLine("FileManagement <FenriVex ini file> <FenriVex Common Data Directory> [<Full path to qbw32.exe>] [<Options to start qbw32.exe>]");

                    return;
                }

                // The log goes in the common data directory given as args[1]. CreateText
                // overwrites the log of any earlier run.
                String logfilePath = Path.Combine(args[1], "FileManagementLog.log");
                try
                {
                    logFile = System.IO.File.CreateText(logfilePath);
                }
                catch (Exception e)
                {
                    logFile = null;
                }

                iniLoc = args[0];

                // The StringBuilder capacity sets the size of the native output buffer: 260
                // characters for one path, and 20 * 260 for up to 20 listed paths.
                System.Text.StringBuilder defaultDir = new System.Text.StringBuilder(260);
                GetDefaultCompanyDirectory(defaultDir);

                destinationDir = defaultDir.ToString();

                // The pattern is the default company folder followed by \*.qbw. Both GetINIList
                // calls receive the same pattern.
                String destinationPattern = destinationDir + "\\" + "*" + ".qbw";

                System.Text.StringBuilder programFilesIniListBuffer = new System.Text.StringBuilder(20 * 260);
                System.Text.StringBuilder destIniListBuffer = new System.Text.StringBuilder(20 * 260);

                // The first pass uses onlyProgFiles false, so every listed file is checked for a
                // server install, wherever it lives.
                GetINIList(iniLoc, destinationPattern, false, programFilesIniListBuffer);
                
                String programFilesIniListStr = programFilesIniListBuffer.ToString();

                // Determing which of these files we want to install Sybase for.
                // At this point, we don't want to move the files - it confuses both the 
                // user and the Sybase install.

                System.Text.StringBuilder defaultDirBuffer = new System.Text.StringBuilder();

                String[] programFileListTokens = new String[20];
                String[] fullPathFileListTokens = new String[20];

                System.Text.StringBuilder[] sybaseConfigFilesRequiredBuffer = new System.Text.StringBuilder[20];

                // Only fullPathFileListTokens is used after this. numTokens bounds how much of it
                // PerformQBLanShareCheck reads.
                int numTokens = TokenizeINIList(programFilesIniListStr, ref programFileListTokens, ref fullPathFileListTokens);
                
                int result = 0;

                // A failure in the install check is logged and swallowed, so result stays 0 and
                // the move step still runs.
                try
                {
                    WriteToLog("PerformQBLanShareCheck");
                    result = PerformQBLanShareCheck(fullPathFileListTokens, numTokens, ref sybaseConfigFilesRequiredBuffer);
                    WriteToLog("done PerformQBLanShareCheck");
                }
                catch (Exception e)
                {
                    WriteToLog("exception PerformQBLanShareCheck");
                }

                WriteToLog("done");

                WriteToLog("GetINIList");
                // The second pass uses onlyProgFiles true. Its count decides whether MoveFilesForm
                // is shown.
                GetINIList(iniLoc, destinationPattern, true, destIniListBuffer);
                WriteToLog("done GetINIList");

                String destIniListStr = destIniListBuffer.ToString();

                String[] programFileListNamesOnly = new String[20];
                String[] programFileListFullPaths = new String[20];
                WriteToLog("TokenizeINIList");
                int destNumTokens = TokenizeINIList(destIniListStr, ref programFileListNamesOnly, ref programFileListFullPaths);
                WriteToLog("done TokenizeINIList");

                // Nothing to move and nothing to install shows only the info dialog. When files
                // need moving, result is passed on so the form knows a second step follows.
                if (destNumTokens == 0 && result == 0)
                {
                    Application.Run(new CustomDialogForm());
                }
                else if (destNumTokens > 0)
                {
                    Application.Run(new MoveFilesForm(programFileListNamesOnly, programFileListFullPaths, destinationDir, defaultDir.ToString(), 
                        iniLoc, destNumTokens, args[1], result));
                }

                if (result > 0)
                {
                    bool requireOK = true;
                    // With no move form shown first, the install form is told not to require OK.
                    // Each Application.Run blocks until its form closes, so the forms appear one
                    // after another.
                    if (destNumTokens == 0)
                    {
                        requireOK = false;
                    }
                    Application.Run(new AdditionalInstalls(sybaseConfigFilesRequiredBuffer, result, requireOK));
                }
                // The program is started whether the user moved files, cancelled or finished the
                // install step.
                if (args.Length == 3)
                {
                    Process.Start(args[2]);
                }
                else if (args.Length == 4)
                {
                    Process.Start(args[2], args[3]);
                }
            }
            catch (System.Exception ex)
            {
                WriteToLog("Message:");
                WriteToLog(ex.Message);
                WriteToLog("StackTrace:");
                WriteToLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Packs the paths that the native check flags into computerListRequired from index 0 and
        /// returns how many there are. Slots at and past the returned count are left as they were,
        /// so callers read only the first result entries. For example, if only files 0 and 2 of
        /// three are flagged, slots 0 and 1 get those paths and the method returns 2.
        /// </summary>
        public static int PerformQBLanShareCheck(String[] fileList, int numFiles, ref System.Text.StringBuilder[] computerListRequired)
        {
            int i = 0;

            int computersRequiredIndex = 0;
            
            for (i = 0; i < numFiles; i++)
            {
                WriteToLog("NeedToInstallSybaseServer");

                if (NeedToInstallSybaseServer(fileList[i]))
                {
                    WriteToLog("in NeedToInstallSybaseServer");
                    computerListRequired[computersRequiredIndex] = new System.Text.StringBuilder(fileList[i]);
                    computersRequiredIndex++;
                }

                WriteToLog("out NeedToInstallSybaseServer");
            }

            return computersRequiredIndex;
        }

        /// <summary>
        /// Fills both arrays from index 0, with names only and full paths at matching indexes. Both
        /// arrays need one slot per listed file, because a 21st file in a 20-slot array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static int TokenizeINIList(String iniList, ref String[] programFileList, ref String[] fullPathFileList)
        {
            int i = 0;

            String[] fileArray = iniList.Split('|');
            Array.Resize(ref fileArray, fileArray.Length - 1);

            foreach (String file in fileArray)
            {
                programFileList[i] = Path.GetFileName(file);
                fullPathFileList[i] = file;
                i++;
            }

            // Split yields one more element than there are separators, and the last element is neither
            // stored nor counted. For example, "a.qbw|b.qbw|" splits into "a.qbw", "b.qbw" and "", so
            // this returns 2. An empty string returns 0.
            return i;
        }

        /// <summary>
        /// Flushes after every line so the log stays complete even if the process ends abruptly.
        /// </summary>
        private static void WriteToLog(String message)
        {
            if (FileManagement.logFile != null)
            {
                FileManagement.logFile.WriteLine(message);
                FileManagement.logFile.Flush();
            }
        }
    }

    /// <summary>
    /// Step one of the wizard. It lists the Program Files company files, lets the user pick a
    /// destination folder and moves every file there through the native MoveFiles.
    /// </summary>
    public class MoveFilesForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox _pictureBox1;
        private System.Windows.Forms.Label _moveFilesLabel;
        private System.Windows.Forms.Label _nonRecommendedLabel;
        private System.Windows.Forms.ListBox _companyListBox;
        private System.Windows.Forms.FolderBrowserDialog _commonfolderBrowserDialog1;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.Button _helpButton;
        private System.Windows.Forms.GroupBox _commonGroupBox;
        private System.Windows.Forms.Label _fileNameLabel;
        private System.Windows.Forms.Button _nextButton;
        private System.Windows.Forms.Button _moveButton;
        private System.Windows.Forms.Button _commonBrowseButton;
        private System.Windows.Forms.TextBox _commonTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RichTextBox _recommendationTextRich;
        private System.Windows.Forms.Label _stepLabel;

        /// <summary>
        /// Full paths of the files to move, copied from the first numFiles entries passed in. The
        /// Move button iterates this array, not the list box.
        /// </summary>
        private string[] _iniList;
        private string _iniFile;

        private string _commonDataDirectory;

        /// <summary>
        /// Receives the ini file and common data directory along with each source and destination
        /// path. False means that file was not moved.
        /// </summary>
        [DllImport("FileMovement.dll")]
        static extern bool MoveFiles(String sourceFile,
            String destinationFile,
            String iniFile,
            String commonDataDirectory);

		private System.ComponentModel.Container components = null;

        public MoveFilesForm(String[] splitINIList, String[] fullPathFileList, 
            String destinationPath, String defaultDir, String iniFile, int numFiles, String commonDataDirectory, int numNonInstalledFiles)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // With nothing left to install, the Next button and "Step 1 of 2" label are hidden,
            // because no second step follows.
            if (numNonInstalledFiles == 0)
            {
                _stepLabel.Visible = false;
                _nextButton.Visible = false;
            }

            // Each SelectedText += inserts at the caret using the current SelectionFont. After an
            // insert the selection is empty, so the getter adds nothing. Switching to boldFont and
            // back makes only the button names bold.
            Font standardRichtextboxFont = _recommendationTextRich.SelectionFont;
            Font boldFont = new Font(standardRichtextboxFont, FontStyle.Bold);
            Font regularFont = new Font(standardRichtextboxFont, FontStyle.Regular);

            _recommendationTextRich.SelectedText = "This is no longer recommended. We recommend that you move the files to a different folder.\n\n";
            _recommendationTextRich.SelectedText += "Click ";
            _recommendationTextRich.SelectionFont = boldFont;
            _recommendationTextRich.SelectedText += "Help";
            _recommendationTextRich.SelectionFont = regularFont;
            _recommendationTextRich.SelectedText += " to learn why the Program Files folder is no longer recommended.\n\n";

            _recommendationTextRich.SelectedText += "Click ";
            _recommendationTextRich.SelectionFont = boldFont;
            _recommendationTextRich.SelectedText += "Move";
            _recommendationTextRich.SelectionFont = regularFont;
            _recommendationTextRich.SelectedText += " to move your files to the folder recommended by FenriVex.\n\n";

            _recommendationTextRich.SelectedText += "Or, to specify your preferred folder, click ";
            _recommendationTextRich.SelectionFont = boldFont;
            _recommendationTextRich.SelectedText += "Browse";
            _recommendationTextRich.SelectionFont = regularFont;
            _recommendationTextRich.SelectedText += " to find and select the folder. Then, click ";
            _recommendationTextRich.SelectionFont = boldFont;
            _recommendationTextRich.SelectedText += "Move";
            _recommendationTextRich.SelectionFont = regularFont;
            _recommendationTextRich.SelectedText += ".\n\n";

            _iniFile = iniFile;

            _iniList = new String[numFiles];

            // The list box has Sorted set, so the displayed order need not match _iniList order.
            for (int i = 0; i < numFiles; i++)
            {
                _iniList[i] = fullPathFileList[i];
                _companyListBox.Items.Add(splitINIList[i]);
            }

            // If the suggested folder is missing it is created. If creation throws, defaultDir is
            // shown instead.
            if (!Directory.Exists(destinationPath))
            {
                try
                {
                    Directory.CreateDirectory(destinationPath);
                }
                catch (Exception e)
                {
                    destinationPath = defaultDir;
                }  
            }

            _commonTextBox.Text = destinationPath;

            _commonfolderBrowserDialog1.SelectedPath = destinationPath;

            _commonDataDirectory = commonDataDirectory;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MoveFilesForm));
            this._pictureBox1 = new System.Windows.Forms.PictureBox();
            this._moveFilesLabel = new System.Windows.Forms.Label();
            this._nonRecommendedLabel = new System.Windows.Forms.Label();
            this._companyListBox = new System.Windows.Forms.ListBox();
            this._commonfolderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this._closeButton = new System.Windows.Forms.Button();
            this._helpButton = new System.Windows.Forms.Button();
            this._commonGroupBox = new System.Windows.Forms.GroupBox();
            this._moveButton = new System.Windows.Forms.Button();
            this._commonBrowseButton = new System.Windows.Forms.Button();
            this._commonTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._fileNameLabel = new System.Windows.Forms.Label();
            this._nextButton = new System.Windows.Forms.Button();
            this._recommendationTextRich = new System.Windows.Forms.RichTextBox();
            this._stepLabel = new System.Windows.Forms.Label();
            this._commonGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pictureBox1
            // 
            this._pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("_pictureBox1.Image")));
            this._pictureBox1.Location = new System.Drawing.Point(0, 0);
            this._pictureBox1.Name = "_pictureBox1";
            this._pictureBox1.Size = new System.Drawing.Size(688, 58);
            this._pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBox1.TabIndex = 1;
            this._pictureBox1.TabStop = false;
            // 
            // _moveFilesLabel
            // 
            this._moveFilesLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this._moveFilesLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._moveFilesLabel.Location = new System.Drawing.Point(32, 80);
            this._moveFilesLabel.Name = "_moveFilesLabel";
            this._moveFilesLabel.Size = new System.Drawing.Size(320, 16);
            this._moveFilesLabel.TabIndex = 2;
            this._moveFilesLabel.Text = "Move Files";
            // 
            // _nonRecommendedLabel
            // 
            this._nonRecommendedLabel.Location = new System.Drawing.Point(32, 112);
            this._nonRecommendedLabel.Name = "_nonRecommendedLabel";
            this._nonRecommendedLabel.Size = new System.Drawing.Size(615, 24);
            this._nonRecommendedLabel.TabIndex = 3;
            this._nonRecommendedLabel.Text = "One or more of your FenriVex company files is in your Program Files folder.";
            // 
            // _companyListBox
            // 
            this._companyListBox.AccessibleName = "";
            this._companyListBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this._companyListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._companyListBox.HorizontalScrollbar = true;
            this._companyListBox.ItemHeight = 14;
            this._companyListBox.Location = new System.Drawing.Point(120, 160);
            this._companyListBox.Name = "_companyListBox";
            this._companyListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this._companyListBox.Size = new System.Drawing.Size(344, 42);
            this._companyListBox.Sorted = true;
            this._companyListBox.TabIndex = 4;
            this._companyListBox.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // _closeButton
            // 
            this._closeButton.BackColor = System.Drawing.SystemColors.Control;
            this._closeButton.Location = new System.Drawing.Point(496, 448);
            this._closeButton.Name = "_closeButton";
            this._closeButton.TabIndex = 8;
            this._closeButton.Text = "Cancel";
            this._closeButton.Click += new System.EventHandler(this.button2_Click);
            // 
            // _helpButton
            // 
            this._helpButton.BackColor = System.Drawing.SystemColors.Control;
            this._helpButton.Location = new System.Drawing.Point(584, 448);
            this._helpButton.Name = "_helpButton";
            this._helpButton.TabIndex = 9;
            this._helpButton.Text = "Help";
            this._helpButton.Click += new System.EventHandler(this._helpButton_Click);
            // 
            // _commonGroupBox
            // 
            this._commonGroupBox.Controls.Add(this._moveButton);
            this._commonGroupBox.Controls.Add(this._commonBrowseButton);
            this._commonGroupBox.Controls.Add(this._commonTextBox);
            this._commonGroupBox.Controls.Add(this.label2);
            this._commonGroupBox.Cursor = System.Windows.Forms.Cursors.Default;
            this._commonGroupBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._commonGroupBox.Location = new System.Drawing.Point(24, 336);
            this._commonGroupBox.Name = "_commonGroupBox";
            this._commonGroupBox.Size = new System.Drawing.Size(624, 104);
            this._commonGroupBox.TabIndex = 7;
            this._commonGroupBox.TabStop = false;
            this._commonGroupBox.Enter += new System.EventHandler(this._commonGroupBox_Enter);
            // 
            // _moveButton
            // 
            this._moveButton.BackColor = System.Drawing.SystemColors.Control;
            this._moveButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._moveButton.Location = new System.Drawing.Point(480, 72);
            this._moveButton.Name = "_moveButton";
            this._moveButton.TabIndex = 13;
            this._moveButton.Text = "Move";
            this._moveButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // _commonBrowseButton
            // 
            this._commonBrowseButton.BackColor = System.Drawing.SystemColors.Control;
            this._commonBrowseButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._commonBrowseButton.Location = new System.Drawing.Point(520, 40);
            this._commonBrowseButton.Name = "_commonBrowseButton";
            this._commonBrowseButton.TabIndex = 12;
            this._commonBrowseButton.Text = "Browse...";
            this._commonBrowseButton.Click += new System.EventHandler(this._commonBrowseButton_Click);
            // 
            // _commonTextBox
            // 
            this._commonTextBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._commonTextBox.Location = new System.Drawing.Point(24, 40);
            this._commonTextBox.Name = "_commonTextBox";
            this._commonTextBox.Size = new System.Drawing.Size(480, 22);
            this._commonTextBox.TabIndex = 11;
            this._commonTextBox.Text = "";
            this._commonTextBox.TextChanged += new System.EventHandler(this._commonTextBox_TextChanged);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(24, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(165, 16);
            this.label2.TabIndex = 10;
            this.label2.Text = "Select New Folder";
            // 
            // _fileNameLabel
            // 
            this._fileNameLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._fileNameLabel.Location = new System.Drawing.Point(120, 136);
            this._fileNameLabel.Name = "_fileNameLabel";
            this._fileNameLabel.Size = new System.Drawing.Size(200, 16);
            this._fileNameLabel.TabIndex = 15;
            this._fileNameLabel.Text = "Files in Program Files folder:";
            this._fileNameLabel.Click += new System.EventHandler(this.label4_Click);
            // 
            // _nextButton
            // 
            this._nextButton.BackColor = System.Drawing.SystemColors.Control;
            this._nextButton.Location = new System.Drawing.Point(408, 448);
            this._nextButton.Name = "_nextButton";
            this._nextButton.TabIndex = 17;
            this._nextButton.Text = "Next";
            this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
            // 
            // _recommendationTextRich
            // 
            this._recommendationTextRich.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this._recommendationTextRich.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._recommendationTextRich.Cursor = System.Windows.Forms.Cursors.Default;
            this._recommendationTextRich.Location = new System.Drawing.Point(24, 216);
            this._recommendationTextRich.Name = "_recommendationTextRich";
            this._recommendationTextRich.ReadOnly = true;
            this._recommendationTextRich.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this._recommendationTextRich.Size = new System.Drawing.Size(615, 120);
            this._recommendationTextRich.TabIndex = 18;
            this._recommendationTextRich.Text = "";
            // 
            // _stepLabel
            // 
            this._stepLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this._stepLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._stepLabel.Location = new System.Drawing.Point(568, 80);
            this._stepLabel.Name = "_stepLabel";
            this._stepLabel.Size = new System.Drawing.Size(80, 16);
            this._stepLabel.TabIndex = 19;
            this._stepLabel.Text = "Step 1 of 2";
            // 
            // MoveFilesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.ClientSize = new System.Drawing.Size(680, 477);
            this.Controls.Add(this._stepLabel);
            this.Controls.Add(this._recommendationTextRich);
            this.Controls.Add(this._nextButton);
            this.Controls.Add(this._helpButton);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._commonGroupBox);
            this.Controls.Add(this._companyListBox);
            this.Controls.Add(this._nonRecommendedLabel);
            this.Controls.Add(this._moveFilesLabel);
            this.Controls.Add(this._pictureBox1);
            this.Controls.Add(this._fileNameLabel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MoveFilesForm";
            this.Text = "FenriVex File Management Tool";
            this._commonGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only an OK result replaces the text box path. The dialog keeps its last selection for
        /// the next Browse.
        /// </summary>
        private void _commonBrowseButton_Click(object sender, EventArgs e)
        {
            if (_commonfolderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                _commonTextBox.Text = _commonfolderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Closing returns control to Main, which still runs the install step and program launch.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Files Not Moved\n\n" +
                            "You’ve chosen not to move your company files at this time.\n\n",
                            "Company Files Not Moved",
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Information);

            Close();
        }

        private void _commonMoveButton_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Decides whether a path is on this machine by resolving it to a UNC path. Null throws, a
        /// conversion error other than 2250 throws, and 2250 counts as local.
        /// </summary>
        private static bool FileIsLocal(string filePath)
        {

            if (filePath == null)
            {
                throw new System.Exception("An empty path was passed to this function");
            }

            System.Text.StringBuilder uncPath = new StringBuilder();
            int retval = FilepathConverter.GetUncPathFromLocalPath(filePath, uncPath);
            if (retval == 0 && uncPath.ToString().Length > 0)
            {
                //extract the comp name from the '\\compname\share_path' string and compare it to localhost
                string compName = uncPath.ToString(2, uncPath.ToString().IndexOf("\\", 2) - 2);
                string localCompName = System.Environment.MachineName;
                // For example, "\\HOST\share\dir" gives IndexOf("\\", 2) = 6, so ToString(2, 4)
                // yields "HOST". ToLower makes the match with MachineName case-insensitive.
                if (compName.ToLower() == localCompName.ToLower())
                {
                    return true;
                }
                return false;
            }
            else if(retval == 2250)
            {
                return true;
            }

            throw new System.Exception(String.Format("File path conversion failed in FileIsLocal with error {0}.", retval));
        }

        /// <summary>
        /// Checks that the destination is local, then moves each file and reports the outcome. The
        /// form is disabled during the native calls so the user cannot click again. Refresh
        /// repaints it right away.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ArrayList nonMovedFileNames = new ArrayList();
            ArrayList movedFileNames = new ArrayList();

            this.Enabled = false;
            this.Refresh();

            String destinationDirectory = _commonTextBox.Text;
            String programFilePath;
            String fileName;

            // Stays true only while every MoveFiles call succeeds. One failure sends the result to
            // the partial-move dialog.
            bool allError = true;

            string errMsg = "You're attempting to move your company file to a folder that is not on this computer. This is not allowed. Please choose a folder on this computer and try again.";

            try
            {
                // A path that is not local and a path that cannot be checked both show the same
                // warning. The form is re-enabled and no file is touched.
                if (!FileIsLocal(destinationDirectory))
                {
                    MessageBox.Show(errMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Enabled = true;
                    return;
                }
            }
            catch(Exception)
            {
                MessageBox.Show(errMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Enabled = true;
                return;
            }

            foreach(String companyFile in _iniList)
            {
                fileName = Path.GetFileName(companyFile);

                // Each file keeps its own name in the new folder. For example, C:\Program
                // Files\App\a.qbw with destination D:\Data goes to D:\Data\a.qbw.
                programFilePath = Path.Combine(destinationDirectory, fileName);

                if (!MoveFiles(companyFile, programFilePath, _iniFile, _commonDataDirectory))
                {
                    allError = false;
                    nonMovedFileNames.Add(companyFile);
                }
                else
                {
                    movedFileNames.Add(companyFile);
                }
            }

            this.Enabled = true;
            this.Refresh();

            if (allError)
            {

                if (_iniList.Length > 0)
                {
                    // The files were moved, but we're still on the same share.  Let the user know
                    // what happened.
                    if (isFolderShared(Path.GetDirectoryName(_iniList[0])) && !isFolderShared(destinationDirectory))
                    {
                        CustomDialogForm sharingDlg = new CustomDialogForm();
                        sharingDlg.showFilesMovedSharing(destinationDirectory);
                        sharingDlg.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("Files moved successfully to:\n\n" +
                                        destinationDirectory + "\n\n" +
                                        "Please make a note of the folder you moved the files to.",
                                        "Company Files Moved",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                }

                Close();
            }
            else
            {
                // On any failure the form stays open, so the user can choose another folder and
                // try again.
                CustomDialogForm customFailedMoveBox = new CustomDialogForm();
                customFailedMoveBox.showFilesNotMoved(nonMovedFileNames, movedFileNames, destinationDirectory);
                customFailedMoveBox.ShowDialog();
            }
        }

        private void _helpButton_Click(object sender, EventArgs e)
        {
            CustomDialogForm customFilesHelpBox = new CustomDialogForm();
            customFilesHelpBox.showMoveFilesHelp();
            customFilesHelpBox.ShowDialog();
        }

		private void label5_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("Program Files is not a recommended location because a standard user cannot access files placed there. " +
							"Hence if your company file resides there, only a windows admin can run FenriVex.",
							"FenriVex Help",
							MessageBoxButtons.OK,
							MessageBoxIcon.Question);
		}

		private void _commonTextBox_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void _commonGroupBox_Enter(object sender, System.EventArgs e)
		{

		}

		private void label4_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Closing lets Main go on to AdditionalInstalls. Next is visible only when that step will
		/// run.
		/// </summary>
		private void _nextButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}



        /// <summary>
        /// Reports whether a WMI Win32_Share entry has exactly this path. Path must be non-empty,
        /// because its last character is read.
        /// </summary>
        public static bool isFolderShared(string path)
        {
            if (path[path.Length - 1].Equals('\\'))
            {
                path = path.Substring(0, path.Length - 1);
            }

            // Backslashes and single quotes are escaped for the WQL string literal. For example,
            // "C:\Data\" becomes "C:\Data" and then "C:\\Data" in the query.
            path = path.Replace("\\", "\\\\");
            path = path.Replace("'", "\\'");

            ManagementObjectSearcher searcher =
                new ManagementObjectSearcher(
                    new SelectQuery("select * from Win32_Share where Path = '" + path + "'"));

            // Execute method  
            if (searcher.Get().Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
