using System.Windows.Controls;

namespace DLP.UI.View.CreateGroup
{
    /// <summary>The create/edit group wizard; its data context is a CreateGroupViewModel (set by the dialog).</summary>
    public partial class CreateGroupView : UserControl
    {
        public CreateGroupView()
        {
            InitializeComponent();
        }
    }
}
