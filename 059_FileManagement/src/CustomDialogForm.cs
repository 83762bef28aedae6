using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace FileManagement
{
	/// <summary>
	/// The tool's message window. As created it tells that no company file needs moving; showFilesMovedSharing,
	/// showFilesNotMoved and showMoveFilesHelp give it another message before it is shown.
	/// </summary>
	public class CustomDialogForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _titleLabel;
		private System.Windows.Forms.Label _messageLabel;
		private System.Windows.Forms.Button _okButton;

		public CustomDialogForm()
		{
			InitializeComponent();
		}

		public void showFilesMovedSharing(string destinationDirectory)
		{
			_titleLabel.Text = "Company Files Moved";
			_messageLabel.Text = "Files moved successfully to:\n\n" + destinationDirectory + "\n\n" +
				"The folder your company files were in was shared with other users on your network, but this folder is not. " +
				"To let other users open the company files, share this folder.\n\n" +
				"Please make a note of the folder you moved the files to.";
		}

		public void showFilesNotMoved(ArrayList notMovedFiles, ArrayList movedFiles, string destinationDirectory)
		{
			_titleLabel.Text = "Files Not Moved";
			string message = "These company files could not be moved to " + destinationDirectory + ":\n\n";
			foreach (string file in notMovedFiles)
			{
				message += "    " + file + "\n";
			}
			if (movedFiles.Count > 0)
			{
				message += "\nThese company files were moved:\n\n";
				foreach (string file in movedFiles)
				{
					message += "    " + file + "\n";
				}
			}
			_messageLabel.Text = message + "\nA file is not moved when that folder already holds a file of the same name or the file is in use. " +
				"Close FenriVex on every computer, or choose another folder, and click Move again.";
		}

		public void showMoveFilesHelp()
		{
			_titleLabel.Text = "Why Move Company Files?";
			_messageLabel.Text = "Program Files is not a recommended location because a standard user cannot access files placed there. " +
				"Hence if your company file resides there, only a windows admin can run FenriVex.\n\n" +
				"Click Move to move the files to the folder shown, or click Browse to choose another folder on this computer and then click Move.";
		}

		private void InitializeComponent()
		{
			this._titleLabel = new System.Windows.Forms.Label();
			this._messageLabel = new System.Windows.Forms.Label();
			this._okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _titleLabel
			// 
			this._titleLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this._titleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this._titleLabel.Location = new System.Drawing.Point(24, 24);
			this._titleLabel.Name = "_titleLabel";
			this._titleLabel.Size = new System.Drawing.Size(432, 20);
			this._titleLabel.Text = "No Company Files to Move";
			// 
			// _messageLabel
			// 
			this._messageLabel.Location = new System.Drawing.Point(24, 56);
			this._messageLabel.Name = "_messageLabel";
			this._messageLabel.Size = new System.Drawing.Size(432, 208);
			this._messageLabel.Text = "None of your FenriVex company files is in your Program Files folder, so no files need to be moved.\n\n" +
				"Click OK to continue.";
			// 
			// _okButton
			// 
			this._okButton.BackColor = System.Drawing.SystemColors.Control;
			this._okButton.Location = new System.Drawing.Point(381, 276);
			this._okButton.Name = "_okButton";
			this._okButton.TabIndex = 0;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// CustomDialogForm
			// 
			this.AcceptButton = this._okButton;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
			this.ClientSize = new System.Drawing.Size(480, 312);
			this.Controls.Add(this._titleLabel);
			this.Controls.Add(this._messageLabel);
			this.Controls.Add(this._okButton);
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomDialogForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FenriVex File Management Tool";
			this.ResumeLayout(false);
		}

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
