namespace PelbeTec
{
    public partial class ComboBoxQB
    {
        /// <summary>
        /// The combo's own code sets SelectedItem to the typed text, which is no item of the bound
        /// table. The .NET ComboBox then keeps its selection and text; Mono's clears both, which
        /// wiped every quick fill. This keeps the .NET behaviour: an item that is not in the list
        /// changes nothing, and null clears the selection.
        /// </summary>
        public new object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                if (value == null)
                {
                    base.SelectedItem = null;
                    return;
                }
                int nIndex = Items.IndexOf(value);
                if (nIndex != -1)
                {
                    SelectedIndex = nIndex;
                }
            }
        }
    }
}
