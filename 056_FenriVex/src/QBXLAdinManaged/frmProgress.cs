using System;
using System.Drawing;
using System.Windows.Forms;

namespace QBXLAdinManaged
{
    /// <summary>
    /// The progress window of a payroll export. The add-in invokes frmGetPayrollData on it, so the export runs on
    /// the host's UI thread whichever thread the bridge's request came on.
    /// </summary>
    public class frmProgress : Form
    {
        public delegate void GetPayrollDataDelegate(DateTime startDate, DateTime endDate, string filePath);

        public GetPayrollDataDelegate frmGetPayrollData;

        private readonly XLAddin addin;
        private readonly Label lblStatus;
        private readonly ProgressBar progressBar;

        public frmProgress(XLAddin owner)
        {
            addin = owner;
            frmGetPayrollData = GetPayrollData;

            Text = "FenriVex Reports";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 70);
            lblStatus = new Label { Location = new Point(10, 10), Size = new Size(300, 20) };
            progressBar = new ProgressBar { Location = new Point(10, 36), Size = new Size(300, 20) };
            Controls.Add(lblStatus);
            Controls.Add(progressBar);
        }

        private void GetPayrollData(DateTime startDate, DateTime endDate, string filePath)
        {
            lblStatus.Text = "Getting payroll data " + startDate.ToString("d") + " - " + endDate.ToString("d");
            progressBar.Value = 0;
            Show();
            Refresh();
            // The label is a window of its own: the form's Refresh leaves it unpainted while the export holds the thread.
            lblStatus.Refresh();
            try
            {
                addin.AddinGetPayrollData(ref startDate, ref endDate, ref filePath);
            }
            finally
            {
                Hide();
            }
        }

        public void ShowProgress(int done, int total)
        {
            progressBar.Maximum = Math.Max(total, 1);
            progressBar.Value = Math.Min(done, progressBar.Maximum);
            lblStatus.Text = done + " of " + total + " payroll lines";
            lblStatus.Refresh();
            progressBar.Refresh();
        }
    }
}
