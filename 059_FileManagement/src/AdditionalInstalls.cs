using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace FileManagement
{
	/// <summary>
	/// Lists the company files that need the database server installed on this computer. With requireOK the
	/// window has no close box, so it ends only through OK.
	/// </summary>
	public class AdditionalInstalls : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _titleLabel;
		private System.Windows.Forms.Label _messageLabel;
		private System.Windows.Forms.ListBox _fileListBox;
		private System.Windows.Forms.Button _okButton;

		public AdditionalInstalls(StringBuilder[] files, int count, bool requireOK)
		{
			InitializeComponent();

			for (int i = 0; i < count; i++)
			{
				_fileListBox.Items.Add(files[i].ToString());
			}

			this.ControlBox = !requireOK;
		}

		private void InitializeComponent()
		{
			this._titleLabel = new System.Windows.Forms.Label();
			this._messageLabel = new System.Windows.Forms.Label();
			this._fileListBox = new System.Windows.Forms.ListBox();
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
			this._titleLabel.Text = "Install the Database Server";
			// 
			// _messageLabel
			// 
			this._messageLabel.Location = new System.Drawing.Point(24, 56);
			this._messageLabel.Name = "_messageLabel";
			this._messageLabel.Size = new System.Drawing.Size(432, 48);
			this._messageLabel.Text = "These company files need the database server on this computer before other users on your network can open them. " +
				"Run FenriVex setup again and choose to install the database server.";
			// 
			// _fileListBox
			// 
			this._fileListBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
			this._fileListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._fileListBox.HorizontalScrollbar = true;
			this._fileListBox.Location = new System.Drawing.Point(48, 112);
			this._fileListBox.Name = "_fileListBox";
			this._fileListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this._fileListBox.Size = new System.Drawing.Size(408, 140);
			// 
			// _okButton
			// 
			this._okButton.BackColor = System.Drawing.SystemColors.Control;
			this._okButton.Location = new System.Drawing.Point(381, 268);
			this._okButton.Name = "_okButton";
			this._okButton.TabIndex = 0;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// AdditionalInstalls
			// 
			this.AcceptButton = this._okButton;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
			this.ClientSize = new System.Drawing.Size(480, 304);
			this.Controls.Add(this._titleLabel);
			this.Controls.Add(this._messageLabel);
			this.Controls.Add(this._fileListBox);
			this.Controls.Add(this._okButton);
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdditionalInstalls";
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
