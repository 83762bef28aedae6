using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace QBMoneyBar.Controls
{
    /// <summary>
    /// DelayedContentControl uses a DataTemplate to set its content, but only when triggered.
    /// This feature is about performance and memory optimization.
    /// 
    /// Because the WPF framework references Controls (like a ComboBox referencing a Border),
    /// Controls cannot be GCed and persists in memory. This is true even when the host Page is GCed.
    /// 
    /// You can use DelayedContentControl to:
    /// - Prevent from using memory to save resources like items from combo-box.
    /// - Prevent useless animations.
    /// - Prevent from binding data source to control if it is not visible.
    /// - Prevent from executing useless rendering methods like MeasureOverride, ArrangeOverride and RenderSizeChanged.
    /// </summary>
    public class DelayedContentControl : FrameworkElement
    {
        /// <summary>
        /// The only visual and logical child, and null whenever no content is built. When it is
        /// non-null the content exists but may be collapsed.
        /// </summary>
        private ContentControl _cc;

        public DelayedContentControl()
        {
            // CanLoadContent stays false until IsLoaded, so an IsInView or ContentTemplate set
            // before loading only takes effect here.
            Loaded += Cp_Loaded;
        }

        #region IsInView DependencyProperty

        /// <summary>
        /// When true, loads the content or sets the ContentControl's Visibility to Visible.
        /// When false, removes the ContentControl or sets its Visibility to Collapsed, depending on RemoveWhenNotInView.
        /// </summary>
        public bool IsInView
        {
            get { return (bool)GetValue(IsInViewProperty); }
            set { SetValue(IsInViewProperty, value); }
        }

        public static readonly DependencyProperty IsInViewProperty =
            DependencyProperty.Register("IsInView",
                                        typeof(bool),
                                        typeof(DelayedContentControl),
                                        new UIPropertyMetadata(false, OnIsInViewChanged));

        /// <summary>
        /// True builds or re-shows the content; false removes or collapses it, depending on
        /// RemoveWhenNotInView.
        /// </summary>
        static private void OnIsInViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                ((DelayedContentControl)d).UpdateContentIfNeeded();
            }
            else
            {
                ((DelayedContentControl)d).RemoveContent();
            }
        }

        private void OnIsInViewChanged(object sender, EventArgs args)
        {
            UpdateContentIfNeeded();
        }

        #endregion IsInView DependencyProperty

        #region RemoveWhenNotInView DependencyProperty

        /// <summary>
        /// If true when IsInView is false, the ContentControl is removed from the visual and logical tree.
        /// Thus, there is no memory allocation for it and it does not participate in layout.
        /// If false, the contentControl is still a member of the visual and logical trees and will be allowed to participate
        /// in those trees this control belongs to.
        /// </summary>
        public bool RemoveWhenNotInView
        {
            get { return (bool)GetValue(RemoveWhenNotInViewProperty); }
            set { SetValue(RemoveWhenNotInViewProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so leaving view throws away the built content unless this is set to
        /// false.
        /// </summary>
        public static readonly DependencyProperty RemoveWhenNotInViewProperty =
            DependencyProperty.Register("RemoveWhenNotInView",
                                        typeof(bool),
                                        typeof(DelayedContentControl),
                                        new UIPropertyMetadata(true));

        #endregion RemoveWhenNotInView DependencyProperty

        #region IsDelayed DependencyProperty

        /// <summary>
        /// When true, loads the container asynchronously with the given Priority.
        /// When false, loads the container directly and ignore the Priority value.
        /// This is useful to force the loading of the container, as for Print.
        /// </summary>
        public bool IsDelayed
        {
            get { return (bool)GetValue(IsDelayedProperty); }
            set { SetValue(IsDelayedProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so the content is built in the same call that makes it loadable.
        /// </summary>
        public static readonly DependencyProperty IsDelayedProperty =
            DependencyProperty.Register("IsDelayed",
                                        typeof(bool),
                                        typeof(DelayedContentControl),
                                        new UIPropertyMetadata(false));

        #endregion IsDelayed DependencyProperty

        #region Priority DependencyProperty

        /// <summary>
        /// Priority of the delayed load when IsDelayed is true.
        /// </summary>
        public DispatcherPriority Priority
        {
            get { return (DispatcherPriority)GetValue(PriorityProperty); }
            set { SetValue(PriorityProperty, value); }
        }

        /// <summary>
        /// The Background default lets pending input and rendering run before a delayed load.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
            DependencyProperty.Register("Priority",
                                        typeof(DispatcherPriority),
                                        typeof(DelayedContentControl),
                                        new UIPropertyMetadata(DispatcherPriority.Background));

        #endregion Priority DependencyProperty

        #region Content DependencyProperty

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content",
                                        typeof(object),
                                        typeof(DelayedContentControl),
                                        new UIPropertyMetadata(null, OnContentChanged));

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DelayedContentControl)d).OnContentChanged();
        }

        /// <summary>
        /// Only updates an existing ContentControl. When none exists, ProcessControl reads Content
        /// at the moment it builds one.
        /// </summary>
        private void OnContentChanged()
        {
            if (_cc!=null)
            {
                _cc.Content = Content;
            }
        }

        #endregion Content DependencyProperty

        #region ContentTemplate DependencyProperty

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register("ContentTemplate",
                                        typeof(DataTemplate),
                                        typeof(DelayedContentControl),
                                        new UIPropertyMetadata(null, OnContentTemplateChanged));

        /// <summary>
        /// A new template builds content only when none exists yet. An already built ContentControl
        /// keeps the template it was built with.
        /// </summary>
        private static void OnContentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DelayedContentControl)d).UpdateContentIfNeeded();
        }

        #endregion ContentTemplate DependencyProperty

        #region Loading and Removing Content

        /// <summary>
        /// Builds content when CanLoadContent holds. Otherwise it only makes an existing
        /// ContentControl visible again, which is how a collapsed one comes back.
        /// </summary>
        private void UpdateContentIfNeeded()
        {
            if (CanLoadContent)
            {
                if (IsDelayed)
                {
                    // The queued call holds only a weak reference, so a pending load does not keep
                    // a discarded control alive. ProcessControl checks CanLoadContent again
                    // because state may change before it runs.
                    Dispatcher.BeginInvoke(Priority, new Action<WeakReference>(OnProcessControl), new WeakReference(this));
                }
                else
                {
                    ProcessControl();
                }
            }
            else
            {
                if (_cc!=null && IsInView)
                {
                    _cc.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// With RemoveWhenNotInView true, the ContentControl is detached and forgotten, so the next
        /// load builds a fresh one from the template. With it false, the control is only collapsed
        /// and keeps its state.
        /// </summary>
        private void RemoveContent()
        {
            if (_cc!=null)
            {
                if (RemoveWhenNotInView)
                {
                    var cc = _cc;
                    // Remove ContentControl from the VisualTree
                    RemoveVisualChild(cc);

                    // Remove ContentControl from the Logical Tree, so that :
                    // - the controls (like a combo-box) contained in the container area are allowed to be GCed
                    //   since Control are referenced by their parent (parent), such as a Grid
                    // - the Binding on the controls (like a TextBox, combo-box, etc...) is not evaluated
                    //   and therefore there is no memory taken by values
                    // - the Binding on the container itself is not evaluated thus binding value are not allocated
                    //   (i.e : DataContext="{Binding CurrentOpenningDocument.Number}" )
                    RemoveLogicalChild(cc);
                    // Nulling makes VisualChildrenCount 0 and LogicalChildren empty, and allows
                    // CanLoadContent to become true again.
                    _cc = null;
                }
                else
                {
                    _cc.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Load the control when the container become visible.
        /// </summary>
        /// <param name="obj"></param>
        private static void OnProcessControl(WeakReference obj)
        {
            // Skips the load when the control was collected before the dispatcher ran this.
            if (obj.IsAlive)
            {
                ((DelayedContentControl)obj.Target).ProcessControl();
            }
        }

        #endregion Loading and Removing Content

        #region Measure and Arrange Support

        /// <summary>
        /// Without content this measures as an empty FrameworkElement, which is zero size. With
        /// content it takes the content's desired size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (_cc!=null)
            {
                _cc.Measure(availableSize);
                return _cc.DesiredSize;
            }

            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (_cc!=null)
            {
                // The content always gets the whole final size.
                _cc.Arrange(new Rect(finalSize));
                return finalSize;
            }
            return base.ArrangeOverride(finalSize);
        }

        #endregion Measure and Arrange Support

        #region Logical Tree Support

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var list = new ArrayList();
                if (_cc!=null)
                {
                    // Add ContentControl to the Logical Tree
                    list.Add(_cc);
                }
                return list.GetEnumerator();
            }
        }

        #endregion Logical Tree Support

        #region Visual Tree Support

        /// <summary>
        /// The index is ignored; this is only called when VisualChildrenCount is 1.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _cc;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                if (_cc == null)
                {
                    return 0;
                }
                return 1;
            }
        }

        #endregion Visual Tree Support

        #region Private Methods

        /// <summary>
        /// All four must hold. The _cc == null test keeps a second ContentControl from being
        /// created while one already exists.
        /// </summary>
        private bool CanLoadContent
        {
            get
            {
                return IsLoaded && (ContentTemplate != null) && IsInView && (_cc == null);
            }
        }

        private void ProcessControl()
        {
            if (CanLoadContent)
            {
                // Create a new instance of the container, so that is not shared between instance of delayed-container.
                var newContent = new ContentControl();

                // Add ContentControl to the Logical Tree
                AddLogicalChild(newContent);
                newContent.Content = Content;
                newContent.ContentTemplate = ContentTemplate;

                // When this control has no render size yet, the content is measured with an infinite size instead
                if (!(RenderSize.Height == 0) && !(RenderSize.Width == 0))
                {
                    // Calculate the DesiredSize and the RenderSize of the container, in order to participate in the layout like a native control.
                    newContent.Measure(RenderSize);
                    // In WPF, when you call Measure the first time,
                    // the MeasureOverride method is called on the element and the parent container.
                    // At this step, the element calculates the desired size it wants to occupy.
                    // On the second phase, after the parent container measures all its children,
                    // EVENT THOUGH its size has not changed,
                    // it calls Arrange ON ALL ITS CHILDREN nevertheless, and ask then to grant the desired size to the children
                    newContent.Arrange(new Rect(RenderSize));
                }
                else
                {
                    // Innaccurate calculation
                    newContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    // The content is arranged at its unconstrained desired size. InvalidateMeasure
                    // then lets the next layout pass size it through MeasureOverride.
                    newContent.Arrange(new Rect(newContent.DesiredSize));
                    // forcing to recalculate desiredSize and RenderSize
                    InvalidateMeasure();
                }
                // _cc is assigned before AddVisualChild so that VisualChildrenCount and
                // GetVisualChild already report the new child.
                _cc = newContent;

                AddVisualChild(_cc);
            }
        }

        private void Cp_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateContentIfNeeded();
        }

        #endregion Private Methods
    }
}
