/*
 * Shows one rule's details, bound to the RuleListViewModel passed in, which is both kept and set
 * as DataContext. Cancel only closes the window. On closing, the owner is reactivated when the
 * view model reports CanBeClosed; the close is never cancelled.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using OLB_AliasesMgmt.BusinessRules;
using OLB_AliasesMgmt.WPF.ViewModel;

namespace OLB_AliasesMgmt.WPF.View {
    /// <summary>
    /// Interaction logic for RulesDetailsWindow.xaml
    /// </summary>
    public partial class RulesDetailsWindow : Window {
        //BasicTab Related
        public RuleListViewModel _ruleViewModel;

        public RulesDetailsWindow() {
            InitializeComponent();
        }

        public RulesDetailsWindow(RuleListViewModel ruleItem) {
            InitializeComponent();

            _ruleViewModel = ruleItem;
            this.DataContext = ruleItem;
            this.Focus();
            this.Activate();
        }
        
        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            this.Close();
            return;
        }

        private void RulesDetailsWindow_Closed(object sender, EventArgs e) {
        }

        private void RulesDetailsWindow_Closing(object sender, CancelEventArgs e) {
            // Reads the field set by the one-argument constructor, so that constructor is needed
            // before closing.
            if (_ruleViewModel.CanBeClosed)
            {
                if (this.Owner != null)
                {
                    this.Owner.Activate();
                }
            }
        }
    }
}
