/*
 * Shows a rule list window bound to a RuleListViewModel and turns navigation keys in two grid
 * columns into Tab presses.
 */
using OLB_AliasesMgmt.WPF.Model;
using OLB_AliasesMgmt.WPF.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace OLB_AliasesMgmt.WPF.View
{
    /// <summary>
    /// Interaction logic for AutoRuleCreationWindow.xaml
    /// </summary>
    public partial class AutoRuleCreationWindow : Window
    {
        #region Data Members

        private RuleListViewModel _viewModel;

        #endregion

        /// <summary>
        /// Leaves DataContext unset, so bindings have no source until one is assigned.
        /// </summary>
        public AutoRuleCreationWindow()
        {
            InitializeComponent();
        }

        public AutoRuleCreationWindow(RuleListViewModel vm)
        {
            InitializeComponent();

            this._viewModel = vm;
            this.DataContext = this._viewModel;
        }

        /// <summary>
        /// Handles the ACTION column and the column headed by a single space. Releasing Tab, Enter,
        /// Shift or an arrow key there, while a cell has focus and no modifier is held, injects a
        /// Tab key-down. In the ACTION column, Shift release and Shift+Tab return early.
        /// </summary>
        private void RulesListDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (RulesListDataGrid.CurrentColumn == null || RulesListDataGrid.CurrentColumn.Header == null)
                return;
            string columnHeader = RulesListDataGrid.CurrentColumn.Header.ToString();
            Key pressedKey = e.Key;
            if (columnHeader == "ACTION" || columnHeader == " ")
            {
                if (columnHeader == "ACTION" && ((pressedKey == Key.LeftShift) || (pressedKey == Key.RightShift) || (pressedKey == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift)))
                    return;
                if ((pressedKey == Key.Tab) || (pressedKey == Key.Return) || (pressedKey == Key.LeftShift) || (pressedKey == Key.RightShift) || (pressedKey == Key.Down) || (pressedKey == Key.Up) || (pressedKey == Key.Left) || (pressedKey == Key.Right))
                {
                    if ((Keyboard.FocusedElement is System.Windows.Controls.DataGridCell) && (Keyboard.Modifiers == ModifierKeys.None))
                    {
                        // Timestamp 0; routed as KeyDown so the grid handles it like a real Tab.
                        var args = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab);
                        args.RoutedEvent = Keyboard.KeyDownEvent;
                        InputManager.Current.ProcessInput(args); // sends TAB
                    }
                }
            }
        }
    }
}
