/*
 * Fills the labels and grid once in the constructor from AlternateVendorModel and hides the
 * purchase unit column when the host reports units of measure as off; Save closes the dialog only
 * when the host accepts the changed rows.
 */
namespace AlternateVendor.View
{
    using AlternateVendor.Model;
    using System.Windows;

    /// <summary>
    /// The item's vendors in a grid; Save stores the rows whose status changed, Cancel drops them.
    /// </summary>
    public partial class AlternateVendorSelectionWindow : Window
    {
        private readonly AlternateVendorModel model = new AlternateVendorModel();

        public AlternateVendorSelectionWindow(long itemRecNum, string itemName, string itemDesc, long prefVendRecNum)
        {
            InitializeComponent();
            ItemNameText.Text = itemName;
            ItemDescText.Text = itemDesc;
            // Asked once for each window, through the manager's shared proxy.
            if (!AlternateVendorManager.AlternateVendorManagerInstance.ProxyToQBInstance.CheckIfUOMIsEnabled())
            {
                PurchaseUOMColumn.Visibility = Visibility.Collapsed;
            }
            VendorGrid.ItemsSource = model.GetData(itemRecNum, prefVendRecNum);
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // When the save fails, DialogResult stays unset, so the window stays open for another
            // try or for Cancel.
            if (model.SaveDataBacktoDB(model.GetUpdatedData()))
            {
                DialogResult = true;
            }
        }
    }
}
