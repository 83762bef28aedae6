/*
 * Drives a rotating carousel. A System.Timers.Timer periodically advances the selected slide and
 * plays a slide-out storyboard, while a row of numbered circle controls shows and selects the
 * current slide. The selected value lives in the shared InsightsRepository singleton, and every
 * write through CarouselControlCircleIndex re-highlights the matching circle and reassigns each
 * circle's id from CarouselShowList in panel order. Manual moves (buttons, circle clicks and the
 * public move methods) log a time-spent event before the move and a navigation event after it.
 * Mouse hover, loading and unloading pause or restart the timer.
 */
using HomePageInsights.Controls;
using HomePageInsights.Model;
using HomePageInsights.ViewModel;
using ManagedCommon.Utils.Tracing;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace HomePageInsights.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for InsightsCarouselControl.xaml
    /// </summary>
    public partial class InsightsCarouselControl : UserControl, IDisposable
    {
        /// <summary>
        /// Null when auto-scroll is off, so every start, stop and reset call checks it first.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// Set by the previous and next buttons. While it is true, timer ticks skip advancing, and
        /// it is cleared when a slide-out storyboard completes.
        /// </summary>
        private bool _isRefreshing;
        /// <summary>
        /// Last instance built with the parameterless constructor. RefreshColor acts only on it,
        /// and instances built with a view model never set it.
        /// </summary>
        private static InsightsCarouselControl _insightsCarouselControlInstance = null;

        /// <summary>
        /// The value is in seconds, so 5 gives a 5000 ms interval. Values near zero (below 0.0001)
        /// turn auto-scroll off by dropping the timer. TimerElapsed is attached on each call, and
        /// the timer starts at once.
        /// </summary>
        private void RegisterForAnimation(float animationFrameRate)
        {
            if (Math.Abs(animationFrameRate) < 0.0001)
            {
                _timer = null;
                return;
            }

            if (_timer == null)
            {
                _timer = new System.Timers.Timer();
            }

            _timer.Interval = 1000.0F * animationFrameRate; //msec
            _timer.Elapsed += TimerElapsed;
            _timer.Start();
        }

        private void StartAnimation()
        {
            if (_timer != null)
            {
                _timer.Start();
            }
        }

        private void StopAnimation()
        {
            if (_timer != null)
            {
                // Setting Enabled to false pauses ticks the same way Stop does.
                _timer.Enabled = false;
            }
        }

        /// <summary>
        /// Stopping and then starting restarts the countdown, so the next tick comes a full
        /// interval from now.
        /// </summary>
        private void ResetAnimation()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Start();
            }
        }

        #region Carousel Control Circles

        /// <summary>
        /// Rebuilds the panel with numOfIndex fresh circles. A count of zero leaves it empty.
        /// </summary>
        private void CreateCarouselControlCircles(int numOfIndex)
        {
            CarouselControlCircleStackPanel.Children.Clear();

            // Creating new Circles
            for (var controlCircleIndex = 0; controlCircleIndex < numOfIndex; controlCircleIndex++)
            {
                var carouselControlCircleControl = new CarouselIndexCircleControl(new CarouselControlCircleModel());
                carouselControlCircleControl.MouseLeftButtonDown += OnControlClick;
                // The trailing number in the name is the circle's position, which
                // GetIndexFromControlName reads back later.
                carouselControlCircleControl.Name = "CarouselControlCircleView" + controlCircleIndex;
                CarouselControlCircleStackPanel.Children.Add(carouselControlCircleControl);
            }

            // Binding with CarouselControlId
            int index = 0;
            // Each circle's id is taken from CarouselShowList by panel position, or is 0 when the
            // list is empty.
            foreach (var carouselIndexCircleView in CarouselControlCircleStackPanel.Children)
            {
                var carouselControlCircleControl = ((CarouselIndexCircleControl)carouselIndexCircleView).DataContext as CarouselControlCircleModel;

                if (carouselControlCircleControl != null)
                {
                    carouselControlCircleControl.CarousalControlId = CarouselModel.CarouselShowList.Any() ? CarouselModel.CarouselShowList[index++] : 0;
                }
            }
        }

        /// <summary>
        /// The setter stores the value in the repository, then highlights the circle whose number
        /// equals the value's position in CarouselShowList. A value not in the list gives -1, which
        /// matches no circle. With an empty list nothing is re-highlighted.
        /// </summary>
        private int CarouselControlCircleIndex
        {
            get => InsightsRepository.Instance.CarouselControlIndex;
            set
            {
                InsightsRepository.Instance.CarouselControlIndex = value;
                if (CarouselModel.CarouselShowList.Any())
                {
                    HighlightSelectedIndex(CarouselModel.CarouselShowList.IndexOf(InsightsRepository.Instance.CarouselControlIndex));
                }

            }
        }

        /// <summary>
        /// Returns the number in the name of the first highlighted circle. It returns 0 when none
        /// is highlighted or when reading a child throws, and the exception is logged.
        /// </summary>
        private int GetHighlightedSelectedIndex()
        {
            try
            {
                foreach (CarouselIndexCircleControl carouselIndexCircleView in CarouselControlCircleStackPanel.Children)
                {
                    var carouselControlCircleControl =
                        carouselIndexCircleView.DataContext as CarouselControlCircleModel;
                    if (carouselControlCircleControl != null && carouselControlCircleControl.IsHighlighted)
                    {
                        return GetIndexFromControlName(carouselIndexCircleView.Name);
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("InsightsCarouselControl::GetHighlightedSelectedIndex - Exception in getting highlighted circle: " + e);
            }
            return 0;
        }

        /// <summary>
        /// Highlights only the circle whose Name equals the given one and clears the rest,
        /// refreshing the ids in the same pass.
        /// </summary>
        private void HighlightSelectedIndex(CarouselIndexCircleControl carouselControlCircleView)
        {
            int index = 0;
            foreach (CarouselIndexCircleControl circleControl in CarouselControlCircleStackPanel.Children)
            {
                var carouselControlCircleControl = circleControl.DataContext as CarouselControlCircleModel;

                if (carouselControlCircleControl != null)
                {
                    carouselControlCircleControl.IsHighlighted = circleControl.Name == carouselControlCircleView.Name;
                    carouselControlCircleControl.CarousalControlId = CarouselModel.CarouselShowList.Any() ? CarouselModel.CarouselShowList[index++] : 0;
                }
            }
        }

        /// <summary>
        /// Highlights the circle whose name number equals index (a panel position, not a show-list
        /// id) and clears the rest, refreshing the ids in the same pass.
        /// </summary>
        private void HighlightSelectedIndex(int index)
        {
            int next = 0;
            foreach (CarouselIndexCircleControl carouselIndexCircleView in CarouselControlCircleStackPanel.Children)
            {
                var carouselControlCircleControl =
                    carouselIndexCircleView.DataContext as CarouselControlCircleModel;

                if (carouselControlCircleControl != null)
                {
                    carouselControlCircleControl.IsHighlighted =
                        index == GetIndexFromControlName(carouselIndexCircleView.Name);
                    carouselControlCircleControl.CarousalControlId = CarouselModel.CarouselShowList.Any() ? CarouselModel.CarouselShowList[next++] : 0;
                }
            }
        }

        /// <summary>
        /// Joins every digit in the name into one number, so "CarouselControlCircleView12" gives
        /// 12.
        /// </summary>
        private int GetIndexFromControlName(string userControlName)
        {
            return Convert.ToInt32(new String(userControlName.Where(Char.IsDigit).ToArray()));
        }

        #endregion Carousel Control Circles

        /// <summary>
        /// Ticks are queued to the dispatcher, so none can run before this method returns on the UI
        /// thread and the circles exist.
        /// </summary>
        private void Init()
        {
            InitializeComponent();

            var autoScroll = InsightsRepository.Instance.CarouselControlAutoScroll;

            // A false auto-scroll setting passes 0, which leaves no timer.
            RegisterForAnimation(autoScroll ? StaticConstants.CarouselAnimationTimeInterval : 0);
            StartAnimation();

            CreateCarouselControlCircles(InsightsRepository.Instance.NumOfCarouselControls);
            if (CarouselModel.CarouselShowList.Any())
            {
                // The stored value is looked up as a show-list id. When it is absent (-1), the
                // first circle is highlighted instead.
                int index = CarouselModel.CarouselShowList.IndexOf(CarouselControlCircleIndex);
                if (index < 0)
                {
                    index = 0;
                }

                HighlightSelectedIndex(index);

            }
            else
            {
                HighlightSelectedIndex(0);
            }

            _isRefreshing = false;

            // The singleton's event keeps this control referenced until Dispose unsubscribes.
            InsightsRepository.Instance.PropertyChanged += RepositoryPropertyChanged;
        }

        /// <summary>
        /// Only a change of NumOfCarouselControls is handled: the circles are rebuilt and the first
        /// one is highlighted. The name is compared ordinally, so case must match.
        /// </summary>
        private void RepositoryPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (string.Compare(propertyChangedEventArgs.PropertyName, "NumOfCarouselControls", StringComparison.Ordinal) == 0)
            {
                CreateCarouselControlCircles(InsightsRepository.Instance.NumOfCarouselControls);
                HighlightSelectedIndex(0);
            }
        }
        /// <summary>
        /// Binds to the repository singleton and becomes the instance that RefreshColor updates.
        /// </summary>
        public InsightsCarouselControl()
        {
            Init();
            DataContext = InsightsRepository.Instance;
            _insightsCarouselControlInstance = this;
        }

        /// <summary>
        /// Binds to the given view model and does not register with RefreshColor.
        /// </summary>
        public InsightsCarouselControl(InsightsViewModelBase viewModel)
        {
            Init();
            DataContext = viewModel;
        }

        /// <summary>
        /// Does nothing until a parameterless instance exists. It reassigns IsHighlighted on
        /// circles that already have it and refreshes every circle's id from CarouselShowList,
        /// without changing which circle is selected.
        /// </summary>
        public static void RefreshColor()
        {
            if (_insightsCarouselControlInstance == null)
            {
                return;
            }

            int index = 0;
            foreach (var carouselIndexCircleView in _insightsCarouselControlInstance.CarouselControlCircleStackPanel.Children)
            {
                var carouselControlCircleControl =((CarouselIndexCircleControl)carouselIndexCircleView).DataContext as CarouselControlCircleModel;
                if (carouselControlCircleControl != null && carouselControlCircleControl.IsHighlighted)
                    carouselControlCircleControl.IsHighlighted = true;
                if(carouselControlCircleControl != null)
                    carouselControlCircleControl.CarousalControlId = CarouselModel.CarouselShowList.Any() ? CarouselModel.CarouselShowList[index++] : 0;
            }
        }

        /// <summary>
        /// Logging failures are caught and traced, so tracking never interrupts navigation.
        /// </summary>
        private static void TrackBeforeClickAction(EventType eventType, int index)
        {
            try
            {
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo
                {
                    TrackingEvent = eventType,
                    GraphCarouselIndex = index
                });
            }
            catch (Exception e)
            {
                TraceMessage.Error("InsightsCarouselControl::TrackBeforeClickAction Tracking Exception: " + e);
            }
        }

        private static void TrackAfterClickAction(EventType eventType, int index)
        {
            // ResetActiveTimer runs outside the try, so only a failure of the tracking call itself
            // is swallowed.
            SolreTecLogger.ResetActiveTimer();
            try
            {
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo
                {
                    TrackingEvent = eventType,
                    GraphCarouselIndex = index
                });
            }
            catch (Exception e)
            {
                TraceMessage.Error("InsightsCarouselControl::TrackAfterClickAction Tracking Exception: " + e);
            }
        }

        /// <summary>
        /// Logs time spent on the current slide, then stores the position one below the current
        /// value's position in CarouselShowList and pauses the timer. The flag blocks timer
        /// advances until a slide-out storyboard completes.
        /// </summary>
        private void PreviousButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            _isRefreshing = true;
            TrackBeforeClickAction(EventType.TimeSpentEvent, CarouselControlCircleIndex);

            int index = CarouselModel.CarouselShowList.IndexOf(CarouselControlCircleIndex);
            CarouselControlCircleIndex = --index;

            StopAnimation();
            TrackAfterClickAction(EventType.CarouselPreviousClicked, CarouselControlCircleIndex);
        }

        /// <summary>
        /// Works like PreviousButtonClick, one position forward: a current value at position 1
        /// stores 2.
        /// </summary>
        private void NextButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            _isRefreshing = true;
            TrackBeforeClickAction(EventType.TimeSpentEvent, CarouselControlCircleIndex);

            int index = CarouselModel.CarouselShowList.IndexOf(CarouselControlCircleIndex);
            CarouselControlCircleIndex = ++index;

            StopAnimation();
            TrackAfterClickAction(EventType.CarouselNextClicked, CarouselControlCircleIndex);
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so the work is queued to the dispatcher at
            // Input priority before it touches circles or storyboards.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, (ThreadStart)delegate
            {
                // Exceptions, such as one from a missing storyboard resource, are traced instead
                // of reaching the dispatcher.
                try
                {
                    if (!_isRefreshing)
                    {
                        // Reads and then writes the property, so the stored value rises by one and
                        // the setter re-highlights.
                        CarouselControlCircleIndex++;

                        ((Storyboard)TryFindResource("LeftSlideOut")).Begin(ContentControl);
                    }
                }
                catch (Exception excep)
                {
                    TraceMessage.Error("InsightsCarouselControl::TimerElapsed - Exception in TimerElapsed of InsightsCarouselControl: " + excep);
                }

            });
        }

        /// <summary>
        /// After a button-triggered move, restarts the countdown so the next automatic advance
        /// comes a full interval later, and clears the flag.
        /// </summary>
        private void LeftSlideOutStoryboardCompleted(object sender, EventArgs e)
        {
            if (_isRefreshing)
            {
                ResetAnimation();
                _isRefreshing = false;
            }
        }

        /// <summary>
        /// Same handling for the right slide-out storyboard.
        /// </summary>
        private void RightSlideOutStoryboardCompleted(object sender, EventArgs e)
        {
            if (_isRefreshing)
            {
                ResetAnimation();
                _isRefreshing = false;
            }
        }

        private void UserControlLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            StartAnimation();
        }

        private void UserControlUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            StopAnimation();
        }

        private void ContentControlMouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering over the content pauses auto-scroll, and leaving it restarts a full
            // interval.
            StopAnimation();
        }

        private void ContentControlMouseLeave(object sender, MouseEventArgs e)
        {
            ResetAnimation();
        }

        /// <summary>
        /// Compares the clicked circle's number with the highlighted one to choose the slide
        /// direction. Moving to a higher number slides right, a lower number slides left, and
        /// clicking the same circle plays no animation.
        /// </summary>
        private void OnControlClick(object sender, MouseButtonEventArgs e)
        {
            //check whether the right control has been clicked or not
            if (sender is CarouselIndexCircleControl carouselIndexCircleView)
            {
                var controlName = carouselIndexCircleView.Name;
                var selectedGraphIndex = GetIndexFromControlName(controlName);
                var currentGraphIndex = GetHighlightedSelectedIndex();

                TrackBeforeClickAction(EventType.TimeSpentEvent, currentGraphIndex);
                if (selectedGraphIndex > currentGraphIndex)
                {
                    Storyboard rightStoryboard = (Storyboard)TryFindResource("RightSlideOut");
                    rightStoryboard?.Begin(ContentControl);
                }
                else if (selectedGraphIndex < currentGraphIndex)
                {
                    Storyboard leftStoryboard = (Storyboard)TryFindResource("LeftSlideOut");
                    leftStoryboard?.Begin(ContentControl);
                }
                // The circle number, a position, is stored directly as the selected value.
                CarouselControlCircleIndex = GetIndexFromControlName(controlName);
                TrackAfterClickAction(EventType.CarouselDotsClicked, CarouselControlCircleIndex);
            }

            //Highlighting the selected Index
            if (sender != null)
                HighlightSelectedIndex(sender as CarouselIndexCircleControl);

            // Every click restarts the countdown, so auto-scroll waits a full interval.
            ResetAnimation();
        }

        /// <summary>
        /// Detaches from the repository singleton, then disposes the timer if auto-scroll created
        /// one.
        /// </summary>
        public void Dispose()
        {
            InsightsRepository.Instance.PropertyChanged -= RepositoryPropertyChanged;
            _timer?.Dispose();
        }

        /// <summary>
        /// Does nothing if the RightSlideOut resource can't be found. Otherwise it stores the
        /// highlighted circle's number plus one, so circle 2 gives 3. Unlike the buttons, it leaves
        /// the timer and the flag unchanged.
        /// </summary>
        public void MoveToNextCarouselControl()
        {
            Storyboard rightStoryboard = (Storyboard)TryFindResource("RightSlideOut");
            if (rightStoryboard != null)
            {
                TrackBeforeClickAction(EventType.TimeSpentEvent, CarouselControlCircleIndex);
                rightStoryboard.Begin(ContentControl);
                CarouselControlCircleIndex = GetHighlightedSelectedIndex() + 1;
                TrackAfterClickAction(EventType.CarouselNextClicked, CarouselControlCircleIndex);
            }
        }

        /// <summary>
        /// Mirrors MoveToNextCarouselControl, using LeftSlideOut and the highlighted number minus
        /// one.
        /// </summary>
        public void MoveToPrevCarouselControl()
        {
            Storyboard leftStoryboard = (Storyboard)TryFindResource("LeftSlideOut");
            if (leftStoryboard != null)
            {
                TrackBeforeClickAction(EventType.TimeSpentEvent, CarouselControlCircleIndex);
                leftStoryboard.Begin(ContentControl);
                CarouselControlCircleIndex = GetHighlightedSelectedIndex() - 1;
                TrackAfterClickAction(EventType.CarouselPreviousClicked, CarouselControlCircleIndex);
            }
        }
    }
}
