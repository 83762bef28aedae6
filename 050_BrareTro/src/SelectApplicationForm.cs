/*
 * Shows a list of strings in a modal dialog and lets the user pick one. The result is left in two
 * public fields, exitState and selectedIndex, which the caller reads after Display returns.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrareTro
{
    /// <summary>Asks the user which of the card's applications to use.</summary>
    public class SelectApplicationForm : Form
    {
        /// <summary>
        /// NONE until Display has run once; after that it is always SET or CANCEL.
        /// </summary>
        public enum ExitState { NONE, SET, CANCEL }

        public ExitState exitState = ExitState.NONE;
        /// <summary>
        /// Stays -1 whenever exitState is not SET.
        /// </summary>
        public int selectedIndex = -1;

        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        public SelectApplicationForm()
        {
            Text = "Select application";
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(list);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Shows the applications modally; SET with the chosen index, else CANCEL.</summary>
        public void Display(List<string> applications)
        {
            list.Items.Clear();
            if (applications != null)
            {
                list.Items.AddRange(applications.ToArray());
                // Preselecting the first entry means pressing OK without clicking gives SET with
                // index 0.
                if (applications.Count > 0) list.SelectedIndex = 0;
            }
            // An empty or null list leaves SelectedIndex at -1, so even OK ends as CANCEL.
            bool chosen = ShowDialog() == DialogResult.OK && list.SelectedIndex >= 0;
            exitState = chosen ? ExitState.SET : ExitState.CANCEL;
            selectedIndex = chosen ? list.SelectedIndex : -1;
        }
    }
}
