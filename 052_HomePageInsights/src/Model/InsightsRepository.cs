/*
 * Holds the single shared state behind the Insights home page: widget models, filter lookup
 * tables, carousel and print-preview indexes, layout sizing and the cancellable background queries
 * that feed each widget. Instance creates the object and runs InitOnce, which builds the tables
 * and models; InitializeRepository later cleans up, initializes the models and calls
 * LoadDataAsync. Loading runs in a fixed order: PopulateTasks creates or replaces one unstarted
 * fetch task per query, InjectTasks writes each query's parameters and hands it to its model, and
 * ExecuteTasks starts them. RegisterSucceededHandler chains result handlers and records their
 * token sources, so later loads and CleanUpRepository can cancel both.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using HomePageInsights.ViewModel;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Commands;
using ManagedCommon.UIUtils;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using Microsoft.Win32;
using Application = System.Windows.Application;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

#endregion

namespace HomePageInsights.Model
{
    /// <summary>
    /// State is split between the instance returned by Instance and static flags; NeedsRefresh,
    /// hasInsightsPermission, UnitTestMode and isLeftNavVisible can be changed before that instance
    /// exists.
    /// </summary>
    public class InsightsRepository : BusinessBase
    {
        /// <summary>
        /// Long-lived proxy used for commands, configuration flags, the fiscal start month and the
        /// database connection string; OnAccrualBasisCommandExecuded creates its own separate proxy
        /// instead.
        /// </summary>
        private readonly ProxyToQb                    _proxyToQb                 = new ProxyToQb();
        public           bool                         DoAnimateDonot             = true;
        /// <summary>
        /// Reset and restarted by LoadDataAsync only while QueryTimeLogged is false, so once that
        /// flag is set later loads keep the running total; CleanUpRepository clears the flag, so
        /// the first load after a cleanup restarts timing.
        /// </summary>
        public           Stopwatch                    sw                         = new Stopwatch();
        /// <summary>
        /// Decides whether InitializeRepository performs a full reload. CleanUpRepository and
        /// RefreshAllWidgets set it to true, and the reload branch sets it back to false, so
        /// repeated InitializeRepository calls without a refresh only reset the date, permissions
        /// and logo.
        /// </summary>
        public static    bool                         NeedsRefresh               = true;
        /// <summary>
        /// Copied into HasViewPermissions by InitializeRepository and checked before any load;
        /// SetPermissionsFlag writes it, and CleanUpRepository resets it to true, so a denial has
        /// to be set again after each cleanup.
        /// </summary>
        public static    bool                         hasInsightsPermission      = true;
        private          ICommand                     _invokeUploadLogo;
        /// <summary>
        /// When true, QueryItems and QueryItemsForFirstRun skip the customization filtering, and
        /// RegisterSucceededHandler schedules handlers on TaskScheduler.Current instead of the
        /// synchronization context.
        /// </summary>
        public static    bool                         UnitTestMode               = false;
        public static    bool                         isLeftNavVisible           = false;

        /// <summary>
        /// The string-keyed lookup tables are filled once by InitOnce; keys are formatted enum
        /// descriptions, so two members with the same text would make Add throw during
        /// initialization.
        /// </summary>
        private readonly Dictionary<string, DurationGroupByFilterEnum> _durationGroupByFilterDictionary = new Dictionary<string, DurationGroupByFilterEnum>();
        private readonly Dictionary<string, DateFilterEnum> _dateFilterDictionary = new Dictionary<string, DateFilterEnum>();
        /// <summary>
        /// Same enum values as _dateFilterDictionary, but keyed by the text actually shown, which
        /// differs from the lookup key only in the CANADA locale.
        /// </summary>
        private readonly Dictionary<string, DateFilterEnum> _dateFilterDisplayDictionary = new Dictionary<string, DateFilterEnum>();
        private readonly Dictionary<string, BizHealthDateComparisonFilterEnum> _bizHealthDateComparisonFilterDisplayDictionary = new Dictionary<string, BizHealthDateComparisonFilterEnum>();
        /// <summary>
        /// Maps each DateFilterEnum member to its EnumReportID attribute value, or 0 when the
        /// member has none.
        /// </summary>
        private readonly Dictionary<DateFilterEnum, int> _dateFilterReportIdDictionary = new Dictionary<DateFilterEnum, int>();
        private readonly Dictionary<string, BizHealthDateComparisonFilterEnum> _bizHealthDateComparisonFilterDictionary = new Dictionary<string, BizHealthDateComparisonFilterEnum>();
        /// <summary>
        /// One fetch task per query item, created unstarted by PopulateTasks and started by
        /// ExecuteTasks; DoesRefreshInProgress and CleanUpRepository read task status from here.
        /// </summary>
        public Dictionary<QueryItem, Task<IDataReader>> QueryDictionary = new Dictionary<QueryItem, Task<IDataReader>>();
        /// <summary>
        /// Holds the last continuation registered for each query by RegisterSucceededHandler; a
        /// newer registration for the same key replaces the older one.
        /// </summary>
        public Dictionary<QueryItem, Task> ContinuationTaskDictionary = new Dictionary<QueryItem, Task>();

        /// <summary>
        /// Backing field for Instance; CoFileOpen reads it directly so it can act without creating
        /// the instance.
        /// </summary>
        private static InsightsRepository                            _repository;
        /// <summary>
        /// Carousel index id to page title, refilled by PopulateCarousalUserControlList.
        /// </summary>
        private readonly Dictionary<int, string>                     _carousalUserControlDictionary                         = new Dictionary<int, string>();
        /// <summary>
        /// Print slot indexes start at -1; their setters fill them from
        /// PendingCarouselIndexForPrint while that queue has entries.
        /// </summary>
        private int                                                  _printPage2Content1Index                               = -1;
        private int                                                  _printPage2Content2Index                               = -1;
        private int                                                  _printPage3Content1Index                               = -1;
        private int                                                  _printPage3Content2Index                               = -1;
        private int                                                  _printPage4Content1Index                               = -1;
        private int                                                  _printPage4Content2Index                               = -1;
        private int                                                  _printPage5Content1Index                               = -1;
        private int                                                  _printPage5Content2Index                               = -1;
        private CompanyLogoAndNameModel                              _companyLogoAndNameModel;
        private IncomeTrackerModel                                   _incomeTrackerModel;
        private ExpenseTrackerModel                                  _expenseTrackerModel;
        private SharedModel                                          _sharedModel;
        private PAndLModel                                           _pAndLModel;
        private TopCustomersBySalesModel                             _topCustomersBySalesModel;
        private PYIncomeCompareModel                                 _previousyearIncomeCompareModel;
        private PYExpenseCompareModel                                _previousyearExpenseCompareModel; 
        private IncomeExpenseTrendModel                              _incomeExpenseTrendModel;
        private BusinessGrowthModel                                  _businessGrowthModel;
        private NetProfitMarginModel                                 _netProfitMarginModel;
        /// <summary>
        /// _carouselControlIndex holds the shown carousel id; LoadDataAsync parks it at -1 while
        /// building tasks and keeps the real value in _oldCarouselControlIndex.
        /// </summary>
        private int                                                  _carouselControlIndex;
        private int                                                  _numOfCarouselControls;
        private int                                                  _oldCarouselControlIndex;
        private List<int>                                            _pendingCarouselIndexForPrint;        
        private string                                               _pageOfPageTextOnPreview;
        private bool                                                 _canGotoPreviousPage     = true;
        private bool                                                 _canGotoNextPage         = true;
        private int                                                  _pageCountOnPreview;
        private string                                               _today;
        public  IDataAccess                                          RealDataAccess;
        /// <summary>
        /// Each list holds the fetch task's source at index 0 and, once RegisterSucceededHandler
        /// has run for that key, the continuation's source at index 1; PopulateTasks and
        /// CleanUpRepository cancel by these positions.
        /// </summary>
        public  Dictionary<QueryItem, List<CancellationTokenSource>> TokenSourceDictionary    = new Dictionary<QueryItem, List<CancellationTokenSource>>();
        public  bool                                                 IsPrintPreviewOn;
        public  bool                                                 QueryTimeLogged;
        public  bool                                                 IsPdfPrintOn;
        /// <summary>
        /// Layout numbers: the width and height offsets are subtracted in MainUcWidth and
        /// MainUcHeight, 768 is the screen height at or below which fonts are not scaled, and
        /// 0.6862 is the height ratio that maps to a font multiplier of exactly 1.0.
        /// </summary>
        private int                                                  _hwidthOffset             = 10;
        private int                                                  _mainUcWidth              = 789;
        private int                                                  _heightOffset             = 57;
        private int                                                  _mainUcHeight             = 545;
        private int                                                  _screenResolutionHeightMin= 768;
        private double                                               _minSupportedUcHeightRatio= 0.6862;
        private double                                               _fontSizeMultiplier       = 1;
        private bool                                                 _hasViewPermissions = true;
        private string                                               _urlHomepageInsightsIpd = string.Empty;
        private Visibility                                           _isIPDVisible;
        private bool                                                 _isRefreshInProgress = false;

        /// <summary>
        /// _repository is assigned before InitOnce runs, so anything reached during InitOnce that
        /// reads Instance gets this same object instead of starting a second construction. InitOnce
        /// catches its own exceptions, so a failure there still returns a repository whose models
        /// may be null.
        /// </summary>
        public static InsightsRepository Instance
        {
            get
            {
                if (_repository != null) return _repository;
                _repository = new InsightsRepository();
                _repository.InitOnce();
                return _repository;
            }
        }
        /// <summary>
        /// Runs the command first and tracks afterwards; tracking records the current
        /// CarouselControlIndex, and a tracking failure is only logged, so the command does not
        /// depend on it. The default DoNotTrack skips tracking entirely.
        /// </summary>
        internal void ExecuteCommand(string cmd, EventType eventType = EventType.DoNotTrack)
        {
            _proxyToQb.ExecQBCommand(cmd);
            if (eventType != EventType.DoNotTrack)
            {
                try
                {
                    SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo() { TrackingEvent = eventType, GraphCarouselIndex = CarouselControlIndex });
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("InsightsRepository::ExecuteCommand Tracking Exception: " + ex);
                }
            }
        }
        /// <summary>
        /// Reports a graph filter change with the carousel index of the singleton Instance; any
        /// tracking error is logged and swallowed.
        /// </summary>
        public void TrackCarouselFilterChanged(string filtername)
        {
            try
            {
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo() { TrackingEvent = EventType.GraphFilterChanged,
                                                                           GraphCarouselIndex = Instance.CarouselControlIndex,
                                                                           FilterName = filtername});
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsRepository::TrackCarouselFilterChanged Tracking Exception: " + ex);
            }
        }
        /// <summary>
        /// DbConnectionString is filled by InitializeModels from the proxy, and
        /// CarouselControlAutoScroll is read once by InitOnce from the AutoScroll configuration
        /// flag.
        /// </summary>
        public string        DbConnectionString       { get; set; }
        public bool          CarouselControlAutoScroll{ get; set; }

        public string TextForegroundColor => StaticConstants.DefaultControlColor;

        /// <summary>
        /// Each model property below raises a change notification whenever it is replaced; InitOnce
        /// assigns all of them once.
        /// </summary>
        public CompanyLogoAndNameModel CompanyLogoAndNameModel
        {
            get { return _companyLogoAndNameModel; }
            set { _companyLogoAndNameModel = value; NotifyPropertyChanged(nameof(CompanyLogoAndNameModel)); }
        }

        public IncomeTrackerModel IncomeTrackerModel
        {
            get { return _incomeTrackerModel; }
            set { _incomeTrackerModel = value; NotifyPropertyChanged(nameof(IncomeTrackerModel)); }
        }

        public ExpenseTrackerModel ExpenseTrackerModel
        {
            get { return _expenseTrackerModel; }
            set { _expenseTrackerModel = value; NotifyPropertyChanged(nameof(ExpenseTrackerModel)); }
        }

        public SharedModel SharedModel
        {
            get { return _sharedModel; }
            set { _sharedModel = value; NotifyPropertyChanged(nameof(SharedModel)); }
        }

        public PAndLModel PAndLModel
        {
            get { return _pAndLModel; }
            set { _pAndLModel = value; NotifyPropertyChanged(nameof(PAndLModel)); }
        }

        public TopCustomersBySalesModel TopCustomersBySalesModel
        {
            get { return _topCustomersBySalesModel; }
            set { _topCustomersBySalesModel = value; NotifyPropertyChanged(nameof(TopCustomersBySalesModel)); }
        }

        public PYIncomeCompareModel PYIncomeCompareModel
        {
            get { return _previousyearIncomeCompareModel; }
            set { _previousyearIncomeCompareModel = value; NotifyPropertyChanged(nameof(PYIncomeCompareModel)); }
        }

        public PYExpenseCompareModel PYExpenseCompareModel
        {
            get { return _previousyearExpenseCompareModel; }
            set { _previousyearExpenseCompareModel = value; NotifyPropertyChanged(nameof(PYExpenseCompareModel)); }
        }

        public IncomeExpenseTrendModel IncomeExpenseTrendModel
        {
            get { return _incomeExpenseTrendModel; }
            set { _incomeExpenseTrendModel = value; NotifyPropertyChanged(nameof(IncomeExpenseTrendModel)); }
        }

        public BusinessGrowthModel BusinessGrowthModelInstance
        {
            get { return _businessGrowthModel; }
            set { _businessGrowthModel = value; NotifyPropertyChanged(nameof(BusinessGrowthModelInstance)); }
        }

        public NetProfitMarginModel NetProfitMarginModelInstance
        {
            get { return _netProfitMarginModel; }
            set { _netProfitMarginModel = value; NotifyPropertyChanged(nameof(NetProfitMarginModel)); }
        }

        /// <summary>
        /// These return the live dictionaries, not copies, so a change made through one of them is
        /// seen by every other reader.
        /// </summary>
        public Dictionary<string, DurationGroupByFilterEnum> DurationGroupByFilterDictionary => _durationGroupByFilterDictionary;

        public Dictionary<string, DateFilterEnum> DateFilterDictionary => _dateFilterDictionary;

        public Dictionary<string, DateFilterEnum> DateFilterDisplayDictionary => _dateFilterDisplayDictionary;

        public Dictionary<string, BizHealthDateComparisonFilterEnum> BizHealthDateComparisonFilterDisplayDictionary => _bizHealthDateComparisonFilterDisplayDictionary;
        public Dictionary<DateFilterEnum, int> DateFilterReportIdDictionary => _dateFilterReportIdDictionary;
        public Dictionary<string, BizHealthDateComparisonFilterEnum> BizHealthDateComparisonFilterDictionary => _bizHealthDateComparisonFilterDictionary;

        public Dictionary<int, string> CarousalUserControlDictionary => _carousalUserControlDictionary;

        /// <summary>
        /// Setting the count also notifies HasMultipleCarousels, which is derived from it and is
        /// true only for two or more controls.
        /// </summary>
        public int NumOfCarouselControls
        {
            get
            {
                return _numOfCarouselControls;
            }
            set
            {
                _numOfCarouselControls = value;
                NotifyPropertyChanged(nameof(NumOfCarouselControls));
                NotifyPropertyChanged(nameof(HasMultipleCarousels));
            }
        }

        public bool HasMultipleCarousels => _numOfCarouselControls > 1;

        public string TooltipTextPrint => DisplayStringResources.ToolTipText_PrintButton;
        public string TooltipTextPrintPdf => DisplayStringResources.ToolTipText_PrintPdfButton;
        public string TooltipTextRefresh => DisplayStringResources.ToolTipText_RefreshButton;
        /// <summary>
        /// Chooses the Customise spelling resource for the CANADA locale and Customize otherwise;
        /// the locale is read on every access.
        /// </summary>
        public string TooltipTextCustomize => (QBProxy.GetLocale() == (int)QBProxy.Locale.CANADA)
                                                ? DisplayStringResources.ToolTipText_CustomiseButton
                                                : DisplayStringResources.ToolTipText_CustomizeButton;
        public string TooltipTextPrevious => DisplayStringResources.ToolTipText_PreviousButton;
        public string TooltipTextNext => DisplayStringResources.ToolTipText_NextButton;

        public int CarouselControlIndex
        {
            get
            {
                return _carouselControlIndex;
            }
            // Wraps the requested position into range, then treats it as a position in
            // CarouselModel.CarouselShowList and stores the control id found there. With 7
            // controls, 7 becomes 0, and -1 stays -1 after % and so selects 6. With 0 controls the
            // value is not wrapped: 0 or more gives 0 and a negative value gives -1.
            set
            {

                if(_numOfCarouselControls != 0)
                    value = value % _numOfCarouselControls;
                //move index to zeroeth control when move to next is called on last carousel control
                if (value >= _numOfCarouselControls)
                {
                    _carouselControlIndex = 0;

                }
                //move index to last carousel control when move to previous is called on zeroeth carousel control
                else if (value < 0)
                {
                    _carouselControlIndex = _numOfCarouselControls - 1;
                }
                else
                    _carouselControlIndex = value;

                // v is a position in the show list, e.g. with list [0, 2, 5] a position of 1
                // stores id 2; when the list is shorter than v, the wrapped position itself is
                // kept. Errors reading the list are logged, and the change is notified either way.
                var v = _carouselControlIndex;
                try
                {
                    if (v < CarouselModel.CarouselShowList.Count())
                        _carouselControlIndex = CarouselModel.CarouselShowList[v];
                }
                catch (Exception ex)
                {
                    TraceMessage.Error($"InsightsRepository::CarouselControlIndex - Exception in setter of Carousel Control Index: {ex}");
                }
                NotifyPropertyChanged(nameof(CarouselControlIndex));
            }
        }

        /// <summary>
        /// Stores the caller's list itself and removes the first occurrence of the carousel
        /// currently shown, so it is not queued a second time. The list must be set before any
        /// PrintPage setter runs, because those setters call Any() on it, and a null list would
        /// throw here on Remove.
        /// </summary>
        public List<int> PendingCarouselIndexForPrint
        {
            get { return _pendingCarouselIndexForPrint; }
            set { _pendingCarouselIndexForPrint = value; _pendingCarouselIndexForPrint.Remove(CarouselControlIndex); NotifyPropertyChanged(nameof(PendingCarouselIndexForPrint)); }
        }

        /// <summary>
        /// Each print slot setter prefers the pending queue over the passed value: it takes the
        /// head and removes it. With pending [2, 4, 5], setting this to 9 stores 2 and leaves [4,
        /// 5]; the next slot setter then stores 4. Only when the queue is empty is the passed value
        /// stored, e.g. -1 for an empty slot.
        /// </summary>
        public int PrintPage2Content1Index
        {
            get { return _printPage2Content1Index; }
            set 
            { 
                if(PendingCarouselIndexForPrint.Any()) 
                { 
                    _printPage2Content1Index = PendingCarouselIndexForPrint[0]; 
                    PendingCarouselIndexForPrint.Remove(_printPage2Content1Index);
                } 
                else
                    _printPage2Content1Index = value;

                NotifyPropertyChanged(nameof(PrintPage2Content1Index)); 
            }
        }

        /// <summary>
        /// Same queue-first rule as PrintPage2Content1Index; slots take queue entries in the order
        /// their setters are called, not in page order.
        /// </summary>
        public int PrintPage2Content2Index
        {
            get { return _printPage2Content2Index; }
            set
            {
                if (PendingCarouselIndexForPrint.Any())
                {
                    _printPage2Content2Index = PendingCarouselIndexForPrint[0];
                    PendingCarouselIndexForPrint.Remove(_printPage2Content2Index);
                }
                else
                    _printPage2Content2Index = value;

                NotifyPropertyChanged(nameof(PrintPage2Content2Index));
            }
        }

        public int PrintPage3Content1Index
        {
            get { return _printPage3Content1Index; }
            set
            {
                if (PendingCarouselIndexForPrint.Any())
                {
                    _printPage3Content1Index = PendingCarouselIndexForPrint[0];
                    PendingCarouselIndexForPrint.Remove(_printPage3Content1Index);
                }
                else
                    _printPage3Content1Index = value;
                NotifyPropertyChanged(nameof(PrintPage3Content1Index));
            }
        }

        public int PrintPage3Content2Index
        {
            get { return _printPage3Content2Index; }
            set
            {
                if (PendingCarouselIndexForPrint.Any())
                {
                    _printPage3Content2Index = PendingCarouselIndexForPrint[0];
                    PendingCarouselIndexForPrint.Remove(_printPage3Content2Index);
                }
                else
                    _printPage3Content2Index = value;
                NotifyPropertyChanged(nameof(PrintPage3Content2Index));
            }
        }

        public int PrintPage4Content1Index
        {
            get { return _printPage4Content1Index; }
            set
            {
                if (PendingCarouselIndexForPrint.Any())
                {
                    _printPage4Content1Index = PendingCarouselIndexForPrint[0];
                    PendingCarouselIndexForPrint.Remove(_printPage4Content1Index);
                }
                else
                    _printPage4Content1Index = value;
                NotifyPropertyChanged(nameof(PrintPage4Content1Index));
            }
        }

        public int PrintPage4Content2Index
        {
            get { return _printPage4Content2Index; }
            set
            {
                if (PendingCarouselIndexForPrint.Any())
                {
                    _printPage4Content2Index = PendingCarouselIndexForPrint[0];
                    PendingCarouselIndexForPrint.Remove(_printPage4Content2Index);
                }
                else
                    _printPage4Content2Index = value;
                NotifyPropertyChanged(nameof(PrintPage4Content2Index));
            }
        }

        public int PrintPage5Content1Index
        {
            get { return _printPage5Content1Index; }
            set
            {
                if (PendingCarouselIndexForPrint.Any())
                {
                    _printPage5Content1Index = PendingCarouselIndexForPrint[0];
                    PendingCarouselIndexForPrint.Remove(_printPage5Content1Index);
                }
                else
                    _printPage5Content1Index = value;
                NotifyPropertyChanged(nameof(PrintPage5Content1Index));
            }
        }

        public int PrintPage5Content2Index
        {
            get { return _printPage5Content2Index; }
            set
            {
                if (PendingCarouselIndexForPrint.Any())
                {
                    _printPage5Content2Index = PendingCarouselIndexForPrint[0];
                    PendingCarouselIndexForPrint.Remove(_printPage5Content2Index);
                }
                else
                    _printPage5Content2Index = value;
                NotifyPropertyChanged(nameof(PrintPage5Content2Index));
            }
        }

        public string PageOfPageTextOnPreview
        {
            get { return _pageOfPageTextOnPreview; }
            set { _pageOfPageTextOnPreview = value; NotifyPropertyChanged(nameof(PageOfPageTextOnPreview)); }
        }

        public bool CanGotoPreviousPage
        {
            get { return _canGotoPreviousPage; }
            set { _canGotoPreviousPage = value; NotifyPropertyChanged(nameof(CanGotoPreviousPage)); }
        }

        public bool CanGotoNextPage
        {
            get { return _canGotoNextPage; }
            set { _canGotoNextPage = value; NotifyPropertyChanged(nameof(CanGotoNextPage)); }
        }

        public int PageCountOnPreview
        {
            get { return _pageCountOnPreview; }
            set { _pageCountOnPreview = value; NotifyPropertyChanged(nameof(PageCountOnPreview)); }
        }

        /// <summary>
        /// Text form of the current date; InitOnce writes it as yyyy/MM/dd and CheckTodayChange
        /// parses it in that form. Unlike the other properties it raises no notification.
        /// </summary>
        public string Today
        {
            get { return _today; }
            set { _today = value; }
        }

        /// <summary>
        /// Asks the proxy on every read; nothing is cached.
        /// </summary>
        public int FiscalStartMonth => _proxyToQb.GetFiscalBegin();

        public IntPtr QbParent { set; get; }

        /// <summary>
        /// Builds a fresh list on every read, one QueryItem per InsightsQueryView member, so
        /// callers may remove entries freely. CarouselModel.FilterQueryListOnCustomization changes
        /// that list in place; if it throws, the unfiltered list is returned.
        /// </summary>
        public List<QueryItem> QueryItems
        {
            get
            {
                var list = Enum.GetValues(typeof(InsightsQueryView))
                               .Cast<InsightsQueryView>()
                               .Select(queryView => new QueryItem(queryView))
                               .ToList();
                if (!UnitTestMode)
                {
                    try
                    {
                        //Filter the Querylist on Customization 
                        CarouselModel.FilterQueryListOnCustomization(list);
                    }
                    catch(Exception ex)
                    {
                        TraceMessage.Error($"InsightsRepository::QueryItems - Exception with Filter QueryItems for customization: {ex}");
                    }
                }

                return list;
            }
        }

        //this is overload of QueryItems property. Where Query (IPD) dependent on Carousel is Filtered out and the other queries are allowed to run.
        //The Profit and Loss IPD depends on Carousel Control and hence only the corresponding Profit and Loss IPD is deleted
        public List<QueryItem> QueryItemsForFirstRun
        {
            // Unlike QueryItems, this keeps the list returned by FilterQueryListOnFirstRun; on an
            // exception the unfiltered list is returned.
            get
            {
                var list = Enum.GetValues(typeof(InsightsQueryView))
                               .Cast<InsightsQueryView>()
                               .Select(queryView => new QueryItem(queryView))
                               .ToList();
                if (!UnitTestMode)
                {
                    try
                    {
                        //Filter the Querylist on Customization and Remove the Query (IPD) Dependent on Carousel for All Carousels. This Query are allowed to run
                        list = CarouselModel.FilterQueryListOnFirstRun(list);
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error($"InsightsRepository::QueryItemsForFirstRun - Exception with Filter QueryItemsForFirstRun for customization: {ex}");
                    }
                }
                return list;
            }
        }

        #region ICommand members

        /// <summary>
        /// Created on first read and cached, so every binding shares one command object.
        /// </summary>
        public ICommand InvokeUploadLogo => _invokeUploadLogo ?? (_invokeUploadLogo = new DelegateCommand<object>(UploadLogoImageAction));

        #endregion

        #region member functions

        /// <summary>
        /// Opens the logo file dialog on the current logo model before tracking the click; a
        /// tracking failure is only logged.
        /// </summary>
        public void UploadLogoImageAction(object param)
        {
            CompanyLogoAndNameViewModel.OpenLogoFileDialog(CompanyLogoAndNameModel);

            try
            {
                //tracking Id : 2
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo() { TrackingEvent = EventType.CompanyLogoClicked });
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsRepository::UploadLogoImageAction Tracking Exception: " + ex);
            }
        }

        /// <summary>
        /// Converts pixel sizes to device-independent units by dividing by the DPI scale: at 144
        /// DPI a width of 1200 becomes 1200 / 1.5 = 800, which MainUcWidth then stores as 790. If
        /// the screen graphics cannot be read, the raw pixel values are used. ExpenseTrackerModel
        /// and SharedModel must already exist, so this relies on InitOnce having created them.
        /// </summary>
        public void UpdateWpfDimensions(int newWidth, int newHeight)
        {
            try
            {
                using (Drawing.Graphics graphics = Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    //DPI will only be 96 if not highresolution
                    newWidth = (int)(newWidth / (graphics.DpiX / 96f));
                    newHeight = (int)(newHeight / (graphics.DpiY / 96f));
                }
            }
            catch(Exception ex)
            {
                TraceMessage.Error($"InsightsRepository::UpdateWpfDimensions - Exception while setting dimentions based on DPI: {ex}");
            }

            MainUcWidth = newWidth;
            MainUcHeight = newHeight;
            ExpenseTrackerModel.ExpenseTrackerData.ForceRedrawDoughnut();
            SharedModel.ComponentResized();
        }

        /// <summary>
        /// Stores the value minus _hwidthOffset, e.g. 800 becomes 790. The comparison is against
        /// the stored, already reduced width, so setting 800 again reassigns 790 and raises the
        /// notification once more.
        /// </summary>
        public int MainUcWidth
        {
            get { return _mainUcWidth; }
            set
            {
                if (value != _mainUcWidth)
                {
                    _mainUcWidth = value - _hwidthOffset;
                    NotifyPropertyChanged(nameof(MainUcWidth));
                }
            }
        }

        /// <summary>
        /// Stores the value minus _heightOffset and derives FontSizeMultiplier from that height
        /// over the primary screen height. On a 1080 screen, 800 becomes 743; 743 / 1080 = 0.688,
        /// divided by 0.6862 gives about 1.003. A value of 1000 gives 943 / 1080 / 0.6862, about
        /// 1.27. Results are clamped to 1.0 to 1.5, and screens 768 high or less get 1.0.
        /// </summary>
        public int MainUcHeight
        {
            get { return _mainUcHeight; }
            set
            {
                if (value != _mainUcHeight)
                {
                    _mainUcHeight = value - _heightOffset;

                    NotifyPropertyChanged(nameof(MainUcHeight));

                    var height = Forms.Screen.PrimaryScreen.Bounds.Height;

                    if (height > _screenResolutionHeightMin)
                    {
                        double ratio = _mainUcHeight / (double)height;

                        // Clamping goes through the property, so an out-of-range ratio can raise
                        // two notifications: one for the raw value and one for the clamped value.
                        FontSizeMultiplier = ratio / _minSupportedUcHeightRatio;

                        if (_fontSizeMultiplier < 1.0)
                        {
                            FontSizeMultiplier = 1.0;
                        }

                        if (_fontSizeMultiplier > 1.5)
                        {
                            FontSizeMultiplier = 1.5;
                        }
                    }
                    else
                    {
                        FontSizeMultiplier = 1.0;
                    }

                }
            }
        }

        /// <summary>
        /// While print preview is on, the getter reports 1.0 but keeps the computed value, which
        /// comes back once IsPrintPreviewOn is false. The setter ignores changes of 0.001 or less,
        /// so tiny resize differences raise no notification.
        /// </summary>
        public double FontSizeMultiplier
        {
            get
            {
                if (!IsPrintPreviewOn)
                    return _fontSizeMultiplier;
                return 1.0;
            }
            set
            {
                if (Math.Abs(value - _fontSizeMultiplier) > 0.001)
                {
                    _fontSizeMultiplier = value;
                    NotifyPropertyChanged(nameof(FontSizeMultiplier));
                }
            }
        }

        /// <summary>
        /// Built by InitializeRepository when empty and cleared by CleanUpRepository, so it is
        /// rebuilt after every cleanup.
        /// </summary>
        public string TrackingUniqueId { get; set; }


        /// <summary>
        /// Checks if either of the Query or the Continuatuoion Task is running or not 
        /// and sets the same to global variable DoesRefreshInProgress.
        /// If either of the Query or the Continuatuoion Task is running then 
        /// refresh button will not be reactive
        /// </summary>
        private bool DoesRefreshInProgress()
        {
            if (QueryDictionary.Count > 0)
            {
                foreach (var query in QueryDictionary.Values)
                {
                    if (!query.IsCanceled && !query.IsCompleted && !query.IsFaulted)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns description text for emumeration
        /// </summary>
        /// <param name="dateFilterType">enum object whoes description need to be fetch</param>
        /// <returns>description text for emumeration</returns>
        private string DateFilterEnumDescription(DateFilterEnum dateFilterType)
        {
            var attribute = ((DescriptionAttribute[])dateFilterType.GetType().GetField(dateFilterType.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false));
            return attribute.Length > 0 ? attribute[0].Description : dateFilterType.ToString();
        }

        /// <summary>
        /// Returns description text for emumeration
        /// </summary>
        /// <param name="dateFilterType">enum object whoes description need to be fetch</param>
        /// <returns>description text for emumeration</returns>
        private string DateFilterEnumDescription(DurationGroupByFilterEnum dateFilterType)
        {
            var attribute = ((DescriptionAttribute[])dateFilterType.GetType().GetField(dateFilterType.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false));
            return attribute.Length > 0 ? attribute[0].Description : dateFilterType.ToString();
        }

        /// <summary>
        /// Returns Report ID for emumeration
        /// </summary>
        /// <param name="dateFilterType">enum object whoes description need to be fetch</param>
        /// <returns>reportID associated with the enum object</returns>
        private int DateFilterEnumReportID(DateFilterEnum dateFilterType)
        {
            var attribute = ((EnumReportID[])dateFilterType.GetType().GetField(dateFilterType.ToString()).GetCustomAttributes(typeof(EnumReportID), false));
           return attribute.Length > 0 ? attribute[0].ID : 0;
        }

        /// <summary>
        /// Populates filter list on Pnl carousel
        /// </summary>
        private void PopulatefilterList()
        {
            // if we need to add another filter it should get added here
            // it will get displayed in GUI accordingly
            foreach (var dateFilterType in ((DateFilterEnum[]) Enum.GetValues(typeof (DateFilterEnum))).OrderBy(x => x.ToString()).ToArray())
            {
                var dateFilterTypeDesc = DateFilterEnumDescription(dateFilterType);
                dateFilterTypeDesc = string.Format(dateFilterTypeDesc, DisplayStringResources.FiscalString);
                _dateFilterDictionary.Add(dateFilterTypeDesc, dateFilterType);

                if (QBProxy.GetLocale() == (int)QBProxy.Locale.CANADA)
                {
                    dateFilterTypeDesc = DateFilterEnumDescription(dateFilterType);
                    dateFilterTypeDesc = string.Format(dateFilterTypeDesc, DisplayStringResources.FinancialString);
                }
                _dateFilterDisplayDictionary.Add(dateFilterTypeDesc, dateFilterType);

                int reportID = DateFilterEnumReportID(dateFilterType);
                _dateFilterReportIdDictionary.Add(dateFilterType, reportID);
            }
        }

        /// <summary>
        /// Populates time periods list on Pnl carousel
        /// </summary>
        private void PopulateDurationGroupByFilterList()
        {
            foreach (var durationFilterType in (DurationGroupByFilterEnum[])Enum.GetValues(typeof (DurationGroupByFilterEnum)))
            {
                var dateFilterTypeDesc = DateFilterEnumDescription(durationFilterType);
               _durationGroupByFilterDictionary.Add(dateFilterTypeDesc, durationFilterType);
            }
           
        }

        /// <summary>
        /// Populates _carousalUserControlDictionary for carousal User Control
        /// </summary>
        private void PopulateCarousalUserControlList()
        {

            if (_carousalUserControlDictionary != null)
            {
                _carousalUserControlDictionary.Clear();

                _carousalUserControlDictionary.Add(
                    (int)InsightsCarouselIndex.PAndLIndexId,
                    DisplayStringResources.ProfitAndLossLabelText);
                _carousalUserControlDictionary.Add(
                    (int)InsightsCarouselIndex.BusinessHealthGrowthIndexId,
                    DisplayStringResources.BusinessGrowthPageTitle);
                _carousalUserControlDictionary.Add(
                    (int)InsightsCarouselIndex.BusinessHealthNetProfitMarginIndexId,
                    DisplayStringResources.NetProfitMarginPageTitle);
                _carousalUserControlDictionary.Add(
                    (int)InsightsCarouselIndex.PYIESIndexId,
                    DisplayStringResources.PreviousYearCompareLabelText);
                _carousalUserControlDictionary.Add(
                    (int)InsightsCarouselIndex.PYECIndexId,
                    DisplayStringResources.PYECPageTitle);
                _carousalUserControlDictionary.Add(
                    (int)InsightsCarouselIndex.CarouselIndexId,
                    DisplayStringResources.TopCustomersLabelText);
                _carousalUserControlDictionary.Add(
                    (int)InsightsCarouselIndex.IncomeExpenseTrendsIndexId,
                    DisplayStringResources.IncomeAndExpenseReportLabelText);
            }
        }
        /// <summary>
        /// Returns Business Health Comparison description text for emumeration
        /// </summary>
        /// <param name="dateFilterType">enum object whoes description need to be fetch</param>
        /// <returns>description text for emumeration</returns>
        private string BizHealthDateFilterComparisonEnumDescription(BizHealthDateComparisonFilterEnum dateFilterType)
        {
            var attribute = ((DescriptionAttribute[])dateFilterType.GetType().GetField(dateFilterType.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false));
            return attribute.Length > 0 ? attribute[0].Description : dateFilterType.ToString();
        }

        /// <summary>
        /// Same two-key scheme as PopulatefilterList, but members are visited in enum value order
        /// rather than sorted by name, and no report ids are stored.
        /// </summary>
        private void PopulateBizHealthDateComparisonfilterList()
        {
            foreach (var dateFilterType in (BizHealthDateComparisonFilterEnum[])Enum.GetValues(typeof(BizHealthDateComparisonFilterEnum)))
            {
                var dateFilterTypeDesc = BizHealthDateFilterComparisonEnumDescription(dateFilterType);
                dateFilterTypeDesc = string.Format(dateFilterTypeDesc, DisplayStringResources.FiscalString);
                _bizHealthDateComparisonFilterDictionary.Add(dateFilterTypeDesc, dateFilterType);

                if (QBProxy.GetLocale() == (int)QBProxy.Locale.CANADA)
                {
                    dateFilterTypeDesc = BizHealthDateFilterComparisonEnumDescription(dateFilterType);
                    dateFilterTypeDesc = string.Format(dateFilterTypeDesc, DisplayStringResources.FinancialString);
                }
                _bizHealthDateComparisonFilterDisplayDictionary.Add(dateFilterTypeDesc, dateFilterType);
            }
        }

        /// <summary>
        /// Sets filter for the respective report
        /// </summary>
        /// <param name="queryTaskPair">key value pair whose values needs to be set</param>
        private void SetContinuationTask(KeyValuePair<QueryItem, Task<IDataReader>> queryTaskPair)
        {
            switch (queryTaskPair.Key.QueryView)
            {
                case InsightsQueryView.InsightsPnLStoredProc:
                    queryTaskPair.Key.SetQueryParams(PAndLModel.FilterSelection);
                    PAndLModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsIncomeExpenseStoredProc:
                    queryTaskPair.Key.SetQueryParams(IncomeExpenseTrendModel.FilterSelection);
                    IncomeExpenseTrendModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsExpenseDonutStoredProc:
                    queryTaskPair.Key.SetQueryParams(ExpenseTrackerModel.FilterSelection);
                    ExpenseTrackerModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsTopCustomerStoredProc:
                    queryTaskPair.Key.SetQueryParams(TopCustomersBySalesModel.FilterSelection);
                    TopCustomersBySalesModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsPYIncomeCompareStoredProc:
                    // The compare procedures take two parameters in this order: the category
                    // filter first, then the duration filter.
                    var listPYIncome = new List<string>();
                    listPYIncome.Add(PYIncomeCompareModel.SelectedCategoryFilter);
                    listPYIncome.Add(PYIncomeCompareModel.SelectedDurationFilter);
                    queryTaskPair.Key.SetQueryParams(listPYIncome);
                    PYIncomeCompareModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsPYIncomeFilter:
                    PYIncomeCompareModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsPYExpenseComparisonStoredProc:
                    var listPYExpenseCompr = new List<string>();
                    listPYExpenseCompr.Add(PYExpenseCompareModel.SelectedCategoryFilter);
                    listPYExpenseCompr.Add(PYExpenseCompareModel.SelectedDurationFilter);
                    queryTaskPair.Key.SetQueryParams(listPYExpenseCompr);
                    PYExpenseCompareModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsPYExpenseFilter:
                    PYExpenseCompareModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsOpenInvoice:
                case InsightsQueryView.InsightsPaid:
                case InsightsQueryView.InsightsOverdueinvoice:
                    IncomeTrackerModel.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                    // Only the text after the first 12 characters of the filter selection is
                    // passed; a selection shorter than that makes Substring throw, and the
                    // exception leaves SetContinuationTask through InjectTasks, so ExecuteTasks is
                    // not reached.
                    string businessGrowthFilterSelection = BusinessGrowthModelInstance.FilterSelection.Substring(12);
                    queryTaskPair.Key.SetQueryParams(businessGrowthFilterSelection);
                    BusinessGrowthModelInstance.SetContinuationTask(queryTaskPair);
                    break;
                case InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc:
                    string netProfitMarginFilterSelection = NetProfitMarginModelInstance.FilterSelection.Substring(12);
                    queryTaskPair.Key.SetQueryParams(netProfitMarginFilterSelection);
                    NetProfitMarginModelInstance.SetContinuationTask(queryTaskPair);
                    break;
            }
        }


        /// <summary>
        /// Populates _queryDictionary and _tokenSourceDictionary using the input list of queryies. 
        /// Cancels the previous pending task if necessary and adds new tasks.
        /// </summary>
        private void PopulateTasks(IEnumerable<QueryItem> queryItems)
        {
            if (QueryDictionary.Count == 0)
            {
                foreach (var query in queryItems)
                {
                    var source = new CancellationTokenSource();
                    TokenSourceDictionary.Add(query, new List<CancellationTokenSource> { source });
                    QueryDictionary.Add(query, new Task<IDataReader>(() => RealDataAccess.FetchData(query), source.Token));
                }
                return;
            }

            // Iterates over a copy of QueryDictionary because the loop below removes and replaces
            // entries; matching is by QueryView, not by QueryItem identity.
            var pairs = from queryTaskPair in new Dictionary<QueryItem, Task<IDataReader>>(QueryDictionary)
                        from queryItem in queryItems
                        where queryTaskPair.Key.QueryView == queryItem.QueryView
                        select queryTaskPair;

            foreach (var queryTaskPair in pairs)
            {
                if (TokenSourceDictionary.ContainsKey(queryTaskPair.Key))
                {
                    var list = TokenSourceDictionary[queryTaskPair.Key];
                    // Cancellation runs only when both the fetch and continuation sources exist;
                    // tasks that already ran to completion are not canceled but are still removed.
                    if (list.Count() == 2)
                    {
                        //cancel the main query and the continuation query if any
                        try
                        {
                            if(QueryDictionary.ContainsKey(queryTaskPair.Key))
                            {
                                if (QueryDictionary[queryTaskPair.Key].Status != TaskStatus.RanToCompletion)
                                    list[0].Cancel();
                                QueryDictionary.Remove(queryTaskPair.Key);
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error($"InsightsRepository::PopulateTasks - Exception while sending cancel on query task: {ex}");
                        }
                        try
                        {
                            if (ContinuationTaskDictionary.ContainsKey(queryTaskPair.Key))
                            {
                                if (ContinuationTaskDictionary[queryTaskPair.Key].Status != TaskStatus.RanToCompletion)
                                    list[1].Cancel();
                                ContinuationTaskDictionary.Remove(queryTaskPair.Key);
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error($"Exception while sending cancel on continuation task: {ex}");
                        }
                        
                    }
                }

                // The existing key object is reused and only its parameters are taken from the
                // request, so all dictionaries keep the same key instance; the token list is reset
                // to a single fetch source, ready for RegisterSucceededHandler to add the
                // continuation source at index 1.
                var key = queryTaskPair.Key;
                var queryItem = queryItems.FirstOrDefault(item => item.QueryView == key.QueryView);
                if (queryItem != null)
                {
                    key.QueryParams = queryItem.QueryParams;
                }
                TokenSourceDictionary[key] = new List<CancellationTokenSource>();
                var source = new CancellationTokenSource();
                TokenSourceDictionary[key].Add(source);
                var task = new Task<IDataReader>(() => RealDataAccess.FetchData(key), source.Token);
                if (!QueryDictionary.ContainsKey(key))
                    QueryDictionary.Add(key, task);
                else
                    QueryDictionary[key] = task;
            }

            try
            {
                // Adds views that had no entry at all; an exception here is logged and the
                // remaining requested views are skipped.
                foreach (var query in queryItems)
                {
                    if (QueryDictionary.Keys.FirstOrDefault(item => item.QueryView == query.QueryView) == null)
                    {
                        TokenSourceDictionary[query] = new List<CancellationTokenSource>();
                        var source = new CancellationTokenSource();
                        TokenSourceDictionary[query].Add(source);
                        var task = new Task<IDataReader>(() => RealDataAccess.FetchData(query), source.Token);
                        QueryDictionary.Add(query, task);
                    }
                }
            }
            catch(Exception ex)
            {
                TraceMessage.Error($"Exception while PopulatingTask in QueryDictionary: {ex}");
            }
        }

        /// <summary>
        /// Takes all tasks that are not started and
        /// attaches the continuation (SetContinuationTask) for the task to perform.
        /// </summary>
        private void InjectTasks()
        {
            if (QueryDictionary.Count == 0)
            {
                return;
            }

            foreach (var queryTaskPair in QueryDictionary)
            {
                if (queryTaskPair.Value.Status == TaskStatus.Created)
                {
                    SetContinuationTask(queryTaskPair);
                }
            }
        }

        /// <summary>
        /// Executes all tasks that are not already started.
        /// </summary>
        private void ExecuteTasks()
        {
            foreach (var queryTaskPair in QueryDictionary)
            {
                if (queryTaskPair.Value.Status == TaskStatus.Created)
                {
                    queryTaskPair.Value.Start();
                }
            }
        }

        /// <summary>
        /// Collapsing the navigation bar loads the IPD data through the tab view before showing it;
        /// expanding only hides it. Reading Instance here creates the repository if it does not
        /// exist yet.
        /// </summary>
        public static void SetLeftNavStatus(bool isVisible)
        {
            isLeftNavVisible = isVisible;
            if (!isVisible) //if navbar is collapsed
            {
                //show ipd
                InsightsViewModelFactory.GetInsightsTabView().LoadIpdData();
                Instance.IsIPDVisible = Visibility.Visible;
            }
            else
            {
                //hide ipd
                Instance.IsIPDVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checks the field rather than Instance, so a file opened before the repository exists
        /// does not construct it; the index goes through the setter and is therefore mapped through
        /// the carousel show list.
        /// </summary>
        public static void CoFileOpen()
        {
            if (_repository != null)
            {
                _repository.CarouselControlIndex = 0;
            }
        }

        /// <summary>
        /// Clears the show list before cleanup; CleanUpRepository with its default clearAll = true
        /// also calls QBProxy.ReleaseHPD.
        /// </summary>
        public void CoFileClose()
        {
            CarouselModel.CarouselShowList.Clear();
            CleanUpRepository();
        }

        /// <summary>
        /// Runs once, from Instance. The lookup tables and RealDataAccess are set up before the
        /// models are created, and any exception jumps to the final catch, leaving the remaining
        /// steps, including model creation, undone.
        /// </summary>
        public void InitOnce()
        {
            try
            {
                TraceMessage.Info($"InsightsRepository::Initonce called ... ");
                DateTime start = DateTime.Now;
                // Formats the date as yyyy-MM-dd and swaps the dashes for slashes, giving the
                // yyyy/MM/dd form that CheckTodayChange parses.
                Today = DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "/");
                CarouselControlAutoScroll = _proxyToQb.ReadConfigFlag("AutoScroll");

                RealDataAccess = DataAccessFactory.GetDataAccessObj(DataAccessType.real);

                PopulatefilterList();
                PopulateCarousalUserControlList();
                PopulateBizHealthDateComparisonfilterList();
                PopulateDurationGroupByFilterList();
                IncomeTrackerModel = new IncomeTrackerModel();
                ExpenseTrackerModel = new ExpenseTrackerModel();
                IncomeExpenseTrendModel = new IncomeExpenseTrendModel();
                BusinessGrowthModelInstance = new BusinessGrowthModel();
                NetProfitMarginModelInstance = new NetProfitMarginModel();
                PAndLModel = new PAndLModel();
                CompanyLogoAndNameModel = new CompanyLogoAndNameModel();
                TopCustomersBySalesModel = new TopCustomersBySalesModel();
                PYIncomeCompareModel = new PYIncomeCompareModel();
                PYExpenseCompareModel = new PYExpenseCompareModel();
                SharedModel = new SharedModel();

                // Marks every unobserved task exception as observed and handled, logging only its
                // type, so faults in tasks whose results nobody reads do not escalate. The event
                // is process-wide and static, so adding the handler a second time would log each
                // exception twice.
                TaskScheduler.UnobservedTaskException += (sender, eventArgs) =>
                {
                    eventArgs.SetObserved();
                    eventArgs.Exception.Handle(ex =>
                    {
                        TraceMessage.Error($"Inside UnobservedTaskException: Type is {ex.GetType()}");
                        // Handle the exception.
                        return true;
                    });
                };

                DateTime end = DateTime.Now;
                int                           indMilli = 0;      //Indivisual Milliseconds
                int                           indSec = 0;        //Indivisual Seconds

                // Elapsed time is logged in two cases only: within the same second it reports
                // milliseconds, e.g. start at millisecond 200 and end at 450 gives 250; within the
                // same minute it reports whole seconds, e.g. second 5 to second 7 gives 2. Any
                // other span logs both as 0.
                if (end.Second == start.Second)
                {
                    indMilli = end.Millisecond - start.Millisecond;
                }
                else if (end.Minute == start.Minute)
                {
                    if (end.Second > start.Second)
                    {
                        indSec = end.Second - start.Second;
                    }
                    else
                    {
                        indSec = end.Second + 60 - start.Second;
                    }
                }
                TraceMessage.Info($"Time taken by InitOnce = Millisecond= {indMilli} Seconds= {indSec}");

            }
            catch (Exception ex)
            {
                TraceMessage.Error($"Exception in InitOnce: {ex}");
            }
        }

        /// <summary>
        /// Notifies only on an actual change; copied from hasInsightsPermission by
        /// InitializeRepository and forced back to true by CleanUpRepository.
        /// </summary>
        public bool HasViewPermissions
        {
            get
            {
                return _hasViewPermissions;
            }
            set
            {
                if (value != _hasViewPermissions)
                {
                    _hasViewPermissions = value;
                    NotifyPropertyChanged(nameof(HasViewPermissions));
                }
            }
        }

        public string HomepageInsightsIpdHttpPostData
        {
            get
            {
                return _urlHomepageInsightsIpd;
            }
            set
            {
                if (value != _urlHomepageInsightsIpd)
                {
                    _urlHomepageInsightsIpd = value;
                    NotifyPropertyChanged("UrlHomepageInsightsIpd");
                }
            }
        }

        /// <summary>
        /// The setter notifies even when the value is unchanged; SetLeftNavStatus and
        /// CleanUpRepository drive it.
        /// </summary>
        public Visibility IsIPDVisible
        {
            get
            {
                return _isIPDVisible;
            }
            set
            {
                _isIPDVisible = value;
                NotifyPropertyChanged(nameof(IsIPDVisible));
            }
        }

        /// <summary>
        /// Only stores the flag; it takes effect on the next InitializeRepository or
        /// RefreshDirtyWidgets call.
        /// </summary>
        public static void SetPermissionsFlag(bool permValue) => hasInsightsPermission = permValue;

        /// <summary>
        /// Entry point for a load or reload: the logo model is reset on every call, while the data
        /// reload runs only when NeedsRefresh is set and permission is granted. Without permission
        /// the widgets are put into zero state instead. Any exception is logged and the rest of the
        /// method is skipped.
        /// </summary>
        public void InitializeRepository()
        {
            try
            {
                HasViewPermissions = hasInsightsPermission;

                Today = QBProxy.GetCurrentDate();

                CompanyLogoAndNameModel.CleanUp();
                CompanyLogoAndNameModel.Initialize();
                
                if (NeedsRefresh && hasInsightsPermission)
                {
                    // Passes clearAll = false to the models that accept it and skips ReleaseHPD;
                    // it also sets NeedsRefresh and hasInsightsPermission to true, which is why
                    // this branch ends by setting NeedsRefresh back to false.
                    CleanUpRepository(false);
                    // Must run before LoadDataAsync, which reads the models' FilterSelection
                    // values through SetContinuationTask.
                    InitializeModels();

                    //InitalizeRepository initally (at app load or company file change) always loads only a single Profit and Loss report
                    LoadDataAsync(QueryItemsForFirstRun);
                    NumOfCarouselControls = CarouselModel.GetNumberOfCarouselControlsFromDb();
                    NeedsRefresh = false;
                }
                else if(!hasInsightsPermission)
                {
                    //Set the Zero State Flag
                    _ = QueryItems;
                    // The discarded QueryItems read above runs only for the customization
                    // filtering inside its getter. The expense and income trackers are then set to
                    // their zero state, and the carousel count is fixed at 5 instead of being read
                    // from the database.
                    ExpenseTrackerModel.ExpenseTrackerData.setZeroStateValues();
                    NumOfCarouselControls = 5;
                    IncomeTrackerModel.CleanUp();
                }
                // Joins the company name and file GUID with an underscore and turns spaces and
                // commas into dashes, e.g. a name "North Side, East" gives "North-Side--East_"
                // followed by the GUID.
                if (string.IsNullOrEmpty(TrackingUniqueId))
                    TrackingUniqueId = (QBProxy.GetCurrentCompanyName() + "_" + QBProxy.GetCompanyFileGuid()).Replace(' ', '-').Replace(',', '-');
            }
            catch(Exception ex)
            {
                TraceMessage.Error($"Exception in Initialize Repository: {ex}");
            }

        }

        /// <summary>
        /// Re-reads the date, initializes every model in turn and copies the connection string from
        /// the proxy. A failure stops the remaining initializations and is only logged.
        /// </summary>
        private void InitializeModels()
        {
            try
            {
                Today = QBProxy.GetCurrentDate();
                CompanyLogoAndNameModel.Initialize();
                ExpenseTrackerModel.Initialize();
                PAndLModel.Initialize();
                IncomeExpenseTrendModel.Initialize();
                TopCustomersBySalesModel.Initialize();
                BusinessGrowthModelInstance.Initialize();
                NetProfitMarginModelInstance.Initialize();
                PYIncomeCompareModel.Initialize();
                PYExpenseCompareModel.Initialize();
                IncomeTrackerModel.Initialize();
                DbConnectionString = string.Copy(_proxyToQb.GetDbConnectionString());
                CarouselModel.GetNumberOfCarouselControlsFromDb();
            }
            catch (Exception ex)
            {
                TraceMessage.Error($"Exception inside InitializeModels: {ex}");
            }
        }

        /// <summary>
        /// Resets the flags so the next InitializeRepository reloads, clears every model, then
        /// cancels pending work. clearAll is forwarded to the models that accept it and
        /// additionally triggers QBProxy.ReleaseHPD.
        /// </summary>
        public void CleanUpRepository(bool clearAll = true) 
        {
            try
            {
                QueryTimeLogged = false;
                NeedsRefresh = true;
                hasInsightsPermission = true;
                HasViewPermissions = true;
                IsIPDVisible = Visibility.Collapsed;
                TrackingUniqueId = string.Empty;

                IncomeTrackerModel.CleanUp();
                ExpenseTrackerModel.CleanUp(clearAll);
                PAndLModel.CleanUp(clearAll);
                IncomeExpenseTrendModel.CleanUp(clearAll);
                BusinessGrowthModelInstance.CleanUp(clearAll);
                NetProfitMarginModelInstance.CleanUp(clearAll);
                
                TopCustomersBySalesModel.CleanUp();
                PYIncomeCompareModel.CleanUp();
                PYExpenseCompareModel.CleanUp();


                if (clearAll)
                {
                    QBProxy.ReleaseHPD();
                }
                // For each query the fetch source at index 0 is canceled unless its task ran to
                // completion, and likewise the continuation source at index 1; a continuation
                // canceled before it starts does not run its handler. Errors for one query are
                // logged and the loop moves on; all three dictionaries are emptied afterwards.
                foreach (var queryWithTokenSource in TokenSourceDictionary)
                {
                    try
                    {
                        if (QueryDictionary.ContainsKey(queryWithTokenSource.Key))
                            if (QueryDictionary[queryWithTokenSource.Key].Status != TaskStatus.RanToCompletion)
                                queryWithTokenSource.Value[0].Cancel();
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error($"InsightsRepository::CleanUpRepository - MainTask.Cancel - {ex.InnerException}");
                    }
                    try
                    {
                        if (ContinuationTaskDictionary.ContainsKey(queryWithTokenSource.Key))
                            if (ContinuationTaskDictionary[queryWithTokenSource.Key].Status != TaskStatus.RanToCompletion)
                                queryWithTokenSource.Value[1].Cancel();
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error($"InsightsRepository::CleanUpRepository - ContinuationTask.Cancel - {ex.InnerException}");
                    }
                }
                TokenSourceDictionary.Clear();
                QueryDictionary.Clear();
                ContinuationTaskDictionary.Clear();
            }
            catch (Exception ex)
            {
                TraceMessage.Error($"InsightsRepository::CleanUpRepository - {ex.InnerException}");
            }
        }

        /// <summary>
        /// Casts the raw id; values outside the known cases are ignored. AllCarouselWidgets marks
        /// the seven carousel models but not the income and expense trackers; AllWidgets marks all
        /// nine and also updates the company name when the current one is non-empty and differs.
        /// </summary>
        public void MarkWidgetDirty(int widgetId)
        {
            InsightsWidgetId insightsWidgetId = (InsightsWidgetId)widgetId;

            switch (insightsWidgetId)
            {
                case InsightsWidgetId.IncomeTracker: IncomeTrackerModel.IsDirtyWidget = true; break;
                case InsightsWidgetId.ExpenseTracker: ExpenseTrackerModel.IsDirtyWidget = true; break;
                case InsightsWidgetId.PAndL: PAndLModel.IsDirtyWidget = true; break;
                case InsightsWidgetId.IETrend: IncomeExpenseTrendModel.IsDirtyWidget = true; break;
                case InsightsWidgetId.TopCustomers: TopCustomersBySalesModel.IsDirtyWidget = true; break;
                case InsightsWidgetId.BusinessGrowth: BusinessGrowthModelInstance.IsDirtyWidget = true; break;
                case InsightsWidgetId.NetProfitMargin: NetProfitMarginModelInstance.IsDirtyWidget = true; break;
                case InsightsWidgetId.PYIncome: PYIncomeCompareModel.IsDirtyWidget = true; break;
                case InsightsWidgetId.PYExpenseComparison: PYExpenseCompareModel.IsDirtyWidget = true; break;
                case InsightsWidgetId.AllCarouselWidgets:
                    PAndLModel.IsDirtyWidget = true;
                    IncomeExpenseTrendModel.IsDirtyWidget = true;
                    TopCustomersBySalesModel.IsDirtyWidget = true;
                    BusinessGrowthModelInstance.IsDirtyWidget = true;
                    NetProfitMarginModelInstance.IsDirtyWidget = true;
                    PYIncomeCompareModel.IsDirtyWidget = true;
                    PYExpenseCompareModel.IsDirtyWidget = true;
                    break;
                case InsightsWidgetId.AllWidgets:
                    IncomeTrackerModel.IsDirtyWidget = true;
                    ExpenseTrackerModel.IsDirtyWidget = true;
                    PAndLModel.IsDirtyWidget = true;
                    IncomeExpenseTrendModel.IsDirtyWidget = true;                    
                    TopCustomersBySalesModel.IsDirtyWidget = true;
                    BusinessGrowthModelInstance.IsDirtyWidget = true;
                    NetProfitMarginModelInstance.IsDirtyWidget = true;
                    PYIncomeCompareModel.IsDirtyWidget = true;
                    PYExpenseCompareModel.IsDirtyWidget = true;
                    var companyName = QBProxy.GetCurrentCompanyName();
                    if (!string.IsNullOrEmpty(companyName) && companyName != CompanyLogoAndNameModel.CompanyName)
                    {
                        CompanyLogoAndNameModel.CompanyName = companyName;
                    }
                    break;
                default: return;
            }
        }

        /// <summary>
        /// Starts from the customization-filtered QueryItems and removes the queries of every clean
        /// widget. For a dirty widget the model is cleared and its current filter copied into the
        /// query; if that query was filtered out, the dirty flag is cleared instead, so
        /// IsAnyWidgetDirty does not stay true for a widget that cannot load. On an exception the
        /// list is returned as trimmed so far.
        /// </summary>
        private List<QueryItem> GetDirtyWidgetQueryItems()
        {
            var queryItems = QueryItems;
            try
            {
                // The income tracker owns three queries; when dirty they stay in the list with no
                // cleanup or parameters set here.
                if (!IncomeTrackerModel.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsOpenInvoice);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                    item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsOverdueinvoice);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                    item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPaid);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }

                if (!ExpenseTrackerModel.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsExpenseDonutStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    ExpenseTrackerModel.CleanUp(clearAll:false);

                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsExpenseDonutStoredProc);
                    if (item != null)
                    {
                        item.SetQueryParams(ExpenseTrackerModel.FilterSelection);
                    }
                    else
                    {
                        ExpenseTrackerModel.IsDirtyWidget = false;
                    }
                }

                if (!PAndLModel.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPnLStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    PAndLModel.CleanUp(clearAll: false);
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPnLStoredProc);
                    if (item != null)
                    {
                        item.SetQueryParams(PAndLModel.FilterSelection);
                    }
                    else
                    {
                        PAndLModel.IsDirtyWidget = false;
                    }
                }
                

                if (!IncomeExpenseTrendModel.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsIncomeExpenseStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    IncomeExpenseTrendModel.CleanUp(clearAll: false);
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsIncomeExpenseStoredProc);
                    if (item != null)
                    {
                        item.SetQueryParams(IncomeExpenseTrendModel.FilterSelection);
                    }
                    else
                    {
                        IncomeExpenseTrendModel.IsDirtyWidget = false;
                    }
                }

                if (!TopCustomersBySalesModel.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsTopCustomerStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    TopCustomersBySalesModel.CleanUp();
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsTopCustomerStoredProc);
                    if (item != null)
                    {
                        item.SetQueryParams(TopCustomersBySalesModel.FilterSelection);
                    }
                    else
                    {
                        TopCustomersBySalesModel.IsDirtyWidget = false;
                    }
                }

                if (!BusinessGrowthModelInstance.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    BusinessGrowthModelInstance.CleanUp(clearAll: false);
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc);
                    if (item != null)
                    {
                        item.SetQueryParams(BusinessGrowthModelInstance.FilterSelection);
                    }
                    else
                    {
                        BusinessGrowthModelInstance.IsDirtyWidget = false;
                    }
                }


                if (!NetProfitMarginModelInstance.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    NetProfitMarginModelInstance.CleanUp(clearAll: false);
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc);
                    if (item != null)
                    {
                        item.SetQueryParams(NetProfitMarginModelInstance.FilterSelection);
                    }
                    else
                    {
                        NetProfitMarginModelInstance.IsDirtyWidget = false;
                    }
                }


                if (!PYIncomeCompareModel.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPYIncomeCompareStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                    item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPYIncomeFilter);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    // The previous-year models stay dirty only if their filter query is present;
                    // the compare query is kept without parameters, since SetContinuationTask
                    // fills them later.
                    if (queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPYIncomeFilter) == null)
                        PYIncomeCompareModel.IsDirtyWidget = false;
                }

                if (!PYExpenseCompareModel.IsDirtyWidget)
                {
                    var item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPYExpenseComparisonStoredProc);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                    item = queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPYExpenseFilter);
                    if (item != null)
                    {
                        queryItems.Remove(item);
                    }
                }
                else
                {
                    if (queryItems.FirstOrDefault(query => query.QueryView == InsightsQueryView.InsightsPYExpenseFilter) == null)
                        PYExpenseCompareModel.IsDirtyWidget = false;
                }

            }
            catch (Exception ex)
            {
                TraceMessage.Error($"InsightsRepository::GetDirtyWidgetQueryItems - Exception in GetDirtyWidgetQueryItems: {ex}");
            }
            return queryItems;
        }

        /// <summary>
        /// Set true by RefreshDirtyWidgets and RefreshAllWidgets and cleared by OnAllTaskCompletion
        /// once every recorded continuation has run to completion.
        /// </summary>
        public bool IsRefreshInProgress
        {
            get
            {
                return _isRefreshInProgress;
            }
            set
            {
                if (value != _isRefreshInProgress)
                {
                    _isRefreshInProgress = value;
                    NotifyPropertyChanged(nameof(IsRefreshInProgress));
                }
            }
        }

        /// <summary>
        /// True if any of the nine data models is dirty; CompanyLogoAndNameModel and SharedModel
        /// have no dirty flag checked here.
        /// </summary>
        public bool IsAnyWidgetDirty()
        {
            if (IncomeTrackerModel.IsDirtyWidget || ExpenseTrackerModel.IsDirtyWidget || PAndLModel.IsDirtyWidget ||
                IncomeExpenseTrendModel.IsDirtyWidget || BusinessGrowthModelInstance.IsDirtyWidget ||
                NetProfitMarginModelInstance.IsDirtyWidget || TopCustomersBySalesModel.IsDirtyWidget ||
                PYIncomeCompareModel.IsDirtyWidget || PYExpenseCompareModel.IsDirtyWidget)
            {
                return true;
            }
            return false;
        }
        

        /// <summary>
        /// Does nothing without permission or when nothing is dirty. If every dirty widget's
        /// queries were filtered out, the list is empty and IsRefreshInProgress is left unchanged.
        /// </summary>
        public void RefreshDirtyWidgets()
        {
            if (hasInsightsPermission && IsAnyWidgetDirty())
            {
                var queryItems = GetDirtyWidgetQueryItems();
                if (queryItems.Any())
                {
                    IsRefreshInProgress = true;
                    LoadDataAsync(queryItems);
                }
            }           
        }

        /// <summary>
        /// Skips the request while a fetch task is still unfinished unless force is set. Setting
        /// NeedsRefresh first makes InitializeRepository take its reload branch when permission is
        /// granted.
        /// </summary>
        public void RefreshAllWidgets(bool force)
        {
            if(force || !DoesRefreshInProgress())
            {
                IsRefreshInProgress = true;

                NeedsRefresh = true;
                InitializeRepository();
            }
        }

        /// <summary>
        /// Function to add Continuation task to be executed after each Task is completed.
        /// InsightsRepository::ExecuteTasks() function is being called after the Task is completed
        /// </summary>
        public void LoadDataAsync(List<QueryItem> queryList)
        {
            if (!QueryTimeLogged)
            {
                sw.Reset();
                sw.Start();
            }

            // If an earlier call threw while the field held -1, the saved index is restored first
            // so -1 is not saved as the old value.
            if (_carouselControlIndex == -1)
            {
                _carouselControlIndex = _oldCarouselControlIndex;
            }
            _oldCarouselControlIndex = _carouselControlIndex;
            _carouselControlIndex = -1;
            NotifyPropertyChanged(nameof(CarouselControlIndex));

            PopulateTasks(queryList);
            InjectTasks();
            ExecuteTasks();
            _carouselControlIndex = _oldCarouselControlIndex;
            NotifyPropertyChanged(nameof(CarouselControlIndex));
        }

        /// <summary>
        /// Reading t.Exception marks the fault as observed, so UnobservedTaskException is not
        /// raised for it. Logs the inner exception's type and the whole aggregate, or a fixed
        /// message when there is no inner exception.
        /// </summary>
        private void OnFaultedTask(Task t)
        {
            try
            {
              if(t.Exception != null && t.Exception.InnerException != null)
              TraceMessage.Error(
                        $"Task OnFaulted: {t.Exception.InnerException.GetType().Name}"
                        + $" have observed an Exception: {t.Exception}");
                    else
              TraceMessage.Error(
                        $"Task OnFaulted: Exception is null.");
            }
            catch(Exception ex)
            {
                TraceMessage.Error($"InsightsRepository::OnFaultedTask - Task OnFaulted Exception: {ex}");
            }
        }

        /// <summary>
        /// Runs after each continuation and clears IsRefreshInProgress only when every continuation
        /// in the dictionary has RanToCompletion; an empty dictionary also passes. A canceled or
        /// faulted continuation keeps the flag set until its entry is replaced or cleared. ToList
        /// enumerates a snapshot of the entries.
        /// </summary>
        private void OnAllTaskCompletion()
        {
            try
            {
                if (ContinuationTaskDictionary.ToList().All(query => query.Value.Status == TaskStatus.RanToCompletion))
                {
                    IsRefreshInProgress = false;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error($"InsightsRepository::OnAllTaskCompletion - Exception in OnCompletionTask: {ex}");
            }
        }

        /// <summary>
        /// Chains action after task and records the result. The first link runs OnFaultedTask only
        /// when task faults; the second link uses TaskContinuationOptions.None, so action runs
        /// whether the fetch succeeded, faulted or was canceled, and is skipped only if
        /// completionSource is canceled before it starts. A third link calls OnAllTaskCompletion.
        /// </summary>
        public Task RegisterSucceededHandler(QueryItem key, Task task, Action action)
        {
            CancellationTokenSource completionSource = new CancellationTokenSource();
            // The new source is stored only when the key's list holds just the fetch source, so it
            // lands at index 1, where PopulateTasks and CleanUpRepository expect it.
            if (TokenSourceDictionary.ContainsKey(key))
            {
                var list = TokenSourceDictionary[key];
                if (list.Count() == 1)
                    list.Add(completionSource);
            }


            if(UnitTestMode)
            {

                var task2 = task.ContinueWith(t => OnFaultedTask(t), TaskContinuationOptions.OnlyOnFaulted)
                                .ContinueWith(_ => action(), completionSource.Token, TaskContinuationOptions.None,
                                    TaskScheduler.Current);

                task2.ContinueWith(t => OnAllTaskCompletion());
                if (!ContinuationTaskDictionary.ContainsKey(key))
                    ContinuationTaskDictionary.Add(key, task2);
                else
                    ContinuationTaskDictionary[key] = task2;
                return task2;
            }
            Task taskToReturn;
            // FromCurrentSynchronizationContext throws InvalidOperationException when the calling
            // thread has no synchronization context; the handler then falls back to
            // TaskScheduler.Current and may run off the UI thread.
            try
            {
                taskToReturn = task.ContinueWith(t => OnFaultedTask(t), TaskContinuationOptions.OnlyOnFaulted)
                                  .ContinueWith(_ => action(), completionSource.Token, TaskContinuationOptions.None,
                                                TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch(Exception ex)
            {
                TraceMessage.Error($"InsightsRepository::RegisterSucceededHandler - Exception in registering continuation task with synchronization context: {ex}");
                taskToReturn = task.ContinueWith(t => OnFaultedTask(t), TaskContinuationOptions.OnlyOnFaulted)
                                  .ContinueWith(_ => action(), completionSource.Token, TaskContinuationOptions.None,
                                                TaskScheduler.Current);
            }
            // The returned task replaces any earlier continuation stored for this key.
            taskToReturn.ContinueWith(t => OnAllTaskCompletion());
            if (!ContinuationTaskDictionary.ContainsKey(key))
                ContinuationTaskDictionary.Add(key, taskToReturn);
            else
                ContinuationTaskDictionary[key] = taskToReturn;
            return taskToReturn;
            
        }

        /// <summary>
        /// Launch accrual help
        /// </summary>
        public ICommand LaunchAccrualHapIdCommand
        {
            // Returns a new command object on every read, unlike InvokeUploadLogo.
            get
            {
                return new DelegateCommand<object>(OnAccrualBasisCommandExecuded);
            }
        }

        /// <summary>
        /// Builds a help command string from fixed parts and runs it through a new proxy instance
        /// rather than _proxyToQb; no tracking event is sent.
        /// </summary>
        private void OnAccrualBasisCommandExecuded(object parameter)
        {
            //call HAP protocol to open accrual basics PDF
            string hapid = "HAP_INSIGHTS_ACCRUAL";
            string cmd = "qbw:qbhelp?action=show&hapid=";
            cmd += hapid;
            cmd += "&scope=topic&mode=default";
            var proxyToQb = new ProxyToQb();
            proxyToQb.ExecQBCommand(cmd);
        }

        
        /// <summary>
        /// Compares the stored date text with the current one and only on a change updates Today
        /// and the header label. The parse requires Today in yyyy/MM/dd form, otherwise ParseExact
        /// throws FormatException; the label shows the full weekday name, full month name,
        /// two-digit day and four-digit year.
        /// </summary>
        internal void CheckTodayChange()
        {
            if (Today != QBProxy.GetCurrentDate())
            {
                Today = QBProxy.GetCurrentDate();
                DateTime date = DateTime.ParseExact(Instance.Today, "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                CompanyLogoAndNameModel.CurrentDateLabelText = date.ToString("dddd, MMMM dd yyyy");
            }
        }
        #endregion
    }
}
