namespace FenriVexFileManager.UIComponents
{
    using System.Windows.Forms;

    /// <summary>
    /// A user control that prompts the user to choose what information the client list will be built from.
    /// 0 = using the FenriVex file names, 1 = using the client folder names
    /// </summary>
    public partial class ChooseHowToAddControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ChooseHowToAddControl class.
        /// </summary>
        public ChooseHowToAddControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the user's choice of what to create the client list from
        /// </summary>
        public int HowToChoice
        {
            get
            {
                // Returns only 0 or 1.
                return UseFoldersRadio.Checked ? 1 : 0;
            }

            set
            {
                // Any value other than 1, negatives included, selects file names. Both radios sit
                // in ChoosePanel, so checking one unchecks the other.
                if (value == 1)
                {
                    UseFoldersRadio.Checked = true;
                }
                else
                {
                    UseFilesRadio.Checked = true;
                }
            }
        }
    }
}
