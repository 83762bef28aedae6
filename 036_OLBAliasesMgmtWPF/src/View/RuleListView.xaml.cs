/*
 * Shows the rules grid and keeps its keyboard navigation moving between cells. On Loaded it builds
 * a RuleListViewModel from the IntPtr given to the constructor and makes it the DataContext. On
 * Unloaded it asks that view model to close the rules window. Return opens the edit-rule window,
 * and key-ups in the ACTION and CHECKBOX columns are turned into a synthetic Tab key-down.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using OLB_AliasesMgmt.WPF.ViewModel;
using PelbeTec;
using OLB_AliasesMgmt.BusinessRules;

namespace OLB_AliasesMgmt.WPF.View
{
    /// <summary>
    /// Interaction logic for RuleListView.xaml
    /// </summary>
    public partial class RuleListView : System.Windows.Controls.UserControl {

        /// <summary>
        /// Null until Loaded runs, so every handler checks it before use.
        /// </summary>
        RuleListViewModel _viewModel;
        private IntPtr _qbParent;

        public RuleListView() {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor leaves this handle as IntPtr.Zero.
        /// </summary>
        public RuleListView(IntPtr qbParent) {
            InitializeComponent();
            _qbParent = qbParent;
        }

        void RuleList_Loaded(object sender, RoutedEventArgs e) {
            // A new view model is made on each load, so a reloaded control gets a fresh one.
            _viewModel = new RuleListViewModel(_qbParent);
            this.DataContext = _viewModel;
        }

        void RuleList_Unloaded(object sender, RoutedEventArgs e) {
            // Any exception from closing is swallowed, so unloading never throws.
            try {
                if (null != _viewModel)
                    _viewModel.CloseRulesWindow();
            }
            catch (Exception) {
            }
        }

        void Grid_PreviewKeyDown(object sender, KeyEventArgs e) {

            // This is a preview handler and e.Handled is not set, so the grid still handles Return
            // itself after the edit window is launched.
            if (e.Key.Equals(Key.Return)) {

                try {
                    if (_viewModel != null) {
                        _viewModel.LaunchEditRuleWindow();
                    }
                }
                catch (Exception) {
                }
            }
            
            return;
        }

        private void RulesListDataGrid_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // With no current cell or header there is no column name to test, so nothing is done.
            if (RulesListDataGrid.CurrentColumn == null || RulesListDataGrid.CurrentColumn.Header == null)
                return;

            string strCurDataGridColumnName = RulesListDataGrid.CurrentColumn.Header.ToString();
            Key keyInfo = e.Key;

            //Only the ACTION and CHECKBOX columns are handled here.
            if (strCurDataGridColumnName != "ACTION" && strCurDataGridColumnName != "CHECKBOX")
            {
                return;
            }

            if (strCurDataGridColumnName == "ACTION")
            {
                // In ACTION, Shift alone or Shift+Tab passes through, so backward navigation is
                // not turned into a forward Tab.
                if (keyInfo == Key.LeftShift || keyInfo == Key.RightShift || (keyInfo == Key.Tab && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Shift))
                {
                    return;
                }
            }

            switch (keyInfo)
            {
                case Key.Tab:
                case Key.Return:
                case Key.LeftShift:
                case Key.RightShift:
                case Key.Down:
                case Key.Up:
                case Key.Left:
                case Key.Right:
                    {
                        // Only a focused cell with no modifiers gets the synthetic Tab; for
                        // example Down in CHECKBOX moves focus as Tab would.
                        if ((System.Windows.Input.Keyboard.FocusedElement is System.Windows.Controls.DataGridCell) && (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.None))  
                        {
                            KeyEventArgs _e = new KeyEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, System.Windows.Input.Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab);
                            _e.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;
                            System.Windows.Input.InputManager.Current.ProcessInput(_e);
                        }
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
