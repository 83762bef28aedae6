/*
 * A WPF user control with two buttons and a checkbox. Hosts set or bind its dependency properties:
 * button contents and sizes, checkbox text, checked state and visibility. Either button click
 * becomes a single OptionSelected event that says which button was pressed. The checked state and
 * checkbox visibility bind two-way by default, so a host binding gets changes back without asking
 * for Mode=TwoWay. Button contents start as null and sizes as 0.0 until a host sets them.
 */
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Intuit.Applications.ProSeries.Utils.Controls
{
    // Interaction logic for TwoButtonOptionWithCheckboxControl.xaml
    public partial class TwoButtonOptionWithCheckboxControl : UserControl
	{
		#region Fields
		public static readonly DependencyProperty PrimaryButtonContentProperty =
            DependencyProperty.Register("PrimaryButtonContent", typeof(object), typeof(TwoButtonOptionWithCheckboxControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SecondaryButtonContentProperty =
            DependencyProperty.Register("SecondaryButtonContent", typeof(object), typeof(TwoButtonOptionWithCheckboxControl), new PropertyMetadata(null));

        /// <summary>
        /// Unlike the two button contents, this property has a non-null default, so the checkbox
        /// keeps its prompt text even when a host sets nothing.
        /// </summary>
        public static readonly DependencyProperty CheckBoxContentProperty =
            DependencyProperty.Register("CheckBoxContent", typeof(object), typeof(TwoButtonOptionWithCheckboxControl), new PropertyMetadata("Don't show this again"));

		/// <summary>
		/// All four sizes are registered as double with a 0.0 default, and the getters below cast
		/// back to double, so reading a size that was never set yields 0.0.
		/// </summary>
		public static readonly DependencyProperty PrimaryButtonHeightProperty =
			DependencyProperty.Register("PrimaryButtonHeight", typeof(double), typeof(TwoButtonOptionWithCheckboxControl), new PropertyMetadata(0.0));
		public static readonly DependencyProperty PrimaryButtonWidthProperty =
			DependencyProperty.Register("PrimaryButtonWidth", typeof(double), typeof(TwoButtonOptionWithCheckboxControl), new PropertyMetadata(0.0));
		public static readonly DependencyProperty SecondaryButtonHeightProperty =
			DependencyProperty.Register("SecondaryButtonHeight", typeof(double), typeof(TwoButtonOptionWithCheckboxControl), new PropertyMetadata(0.0));
		public static readonly DependencyProperty SecondaryButtonWidthProperty =
			DependencyProperty.Register("SecondaryButtonWidth", typeof(double), typeof(TwoButtonOptionWithCheckboxControl), new PropertyMetadata(0.0));
		/// <summary>
		/// BindsTwoWayByDefault makes a plain binding on this property send changes back to the
		/// bound source, which is how a host learns the checkbox state without extra binding
		/// options.
		/// </summary>
		public static readonly DependencyProperty CheckBoxSelectedProperty =
            DependencyProperty.Register("CheckBoxSelected", typeof(bool), typeof(TwoButtonOptionWithCheckboxControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Also two-way by default and starting at Visible, so it stays Visible until a host sets
        /// Hidden or Collapsed.
        /// </summary>
        public static readonly DependencyProperty CheckBoxVisibilityProperty =
            DependencyProperty.Register("CheckBoxVisibility", typeof(Visibility), typeof(TwoButtonOptionWithCheckboxControl),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion Fields

        #region Properties
        /// <summary>
        /// These CLR wrappers only forward to GetValue and SetValue; WPF bindings and styles go
        /// straight to the dependency property, so logic added to a setter would not run for bound
        /// values.
        /// </summary>
        public object PrimaryButtonContent
        {
            get { return GetValue(PrimaryButtonContentProperty); }
            set { SetValue(PrimaryButtonContentProperty, value); }
        }
        public object SecondaryButtonContent
        {
            get { return GetValue(SecondaryButtonContentProperty); }
            set { SetValue(SecondaryButtonContentProperty, value); }
        }
        public object CheckBoxContent
        {
            get { return GetValue(CheckBoxContentProperty); }
            set { SetValue(CheckBoxContentProperty, value); }
        }
        public double PrimaryButtonHeight
        {
            get { return (double)GetValue(PrimaryButtonHeightProperty); }
            set { SetValue(PrimaryButtonHeightProperty, value); }
        }
        public double PrimaryButtonWidth
        {
            get { return (double)GetValue(PrimaryButtonWidthProperty); }
            set { SetValue(PrimaryButtonWidthProperty, value); }
        }
        public double SecondaryButtonHeight
        {
            get { return (double)GetValue(SecondaryButtonHeightProperty); }
            set { SetValue(SecondaryButtonHeightProperty, value); }
        }
        public double SecondaryButtonWidth
        {
            get { return (double)GetValue(SecondaryButtonWidthProperty); }
            set { SetValue(SecondaryButtonWidthProperty, value); }
        }
        public bool CheckBoxSelected
        {
            get { return (bool)GetValue(CheckBoxSelectedProperty); }
            set { SetValue(CheckBoxSelectedProperty, value); }
        }
        public Visibility CheckBoxVisibility
        {
            get { return (Visibility)GetValue(CheckBoxVisibilityProperty); }
            set { SetValue(CheckBoxVisibilityProperty, value); }
        }
        #endregion Properties

        #region Constructors
        public TwoButtonOptionWithCheckboxControl()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Event Handlers
        /// <summary>
        /// Both click handlers pass into OnOptionSelected and differ only in the enum value, so
        /// subscribers tell the buttons apart by the argument, not by a sender.
        /// </summary>
        private void SecondaryButton_Click(object sender, RoutedEventArgs e)
        {
            OnOptionSelected(SelectedButtonOptions.eSecondarySelected);
        }
        private void PrimaryButton_Click(object sender, RoutedEventArgs e)
        {
            OnOptionSelected(SelectedButtonOptions.ePrimarySelected);
        }
        #endregion Event Handlers

        #region Events
        /// <summary>
        /// Subscribers receive only the chosen option; neither click handler here passes
        /// eTertiarySelected.
        /// </summary>
        public delegate void OptionSelectedHandler(SelectedButtonOptions selectedButtonOption);
        public event OptionSelectedHandler OptionSelected;
        /// <summary>
        /// Virtual so a derived control can act before or after subscribers are called, or replace
        /// the raising of the event.
        /// </summary>
        protected virtual void OnOptionSelected(SelectedButtonOptions selectedButtonOption)
        {
            // Copying the delegate into a local first means that if another thread removes the
            // last subscriber after the null check, the call below cannot throw
            // NullReferenceException.
            OptionSelectedHandler handler = this.OptionSelected;
            // With no subscribers the click is ignored.
            if (handler != null)
            {
                handler(selectedButtonOption);
            }
        }
        #endregion Events
    }
}
