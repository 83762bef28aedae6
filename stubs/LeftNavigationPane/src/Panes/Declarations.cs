// Stands in for LeftNavigationPane: the left pane's sections (balances, shortcuts, alerts, open windows, reports,
// my applications) whose models the features bridge (040) hands on. The items the host sets and reads through the
// bridge (shortcuts, account details, alert transactions, favorite reports, open windows) are kept as given; the pane
// itself (its view models) exists once the host's pane window has called LeftNavPaneBuilder.Build.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LeftNavigationPane.Balances.ViewModel;
using LeftNavigationPane.OpenWindows.Model;

namespace LeftNavigationPane.Balances.Model
{
    /// <summary>
    /// Keeps the left pane's data in memory as plain lists and fields, reached through process-wide
    /// factory singletons: account balances, icon bar shortcuts, alert transactions, favorite
    /// reports, open windows and sign-in state. Icon bar edits go into a pending list, which
    /// RemoveAll empties and the first Add copies from the shown items; ChangeConfirmed makes it
    /// the shown list and ChangeCancelled drops it. Alerts match by reference or by an equal
    /// non-null QBUniqueID, so Add refuses a duplicate and Update and Delete return false when
    /// nothing matches. LeftNavPaneBuilder.Build creates the navigation and balances view models
    /// and the open windows model, and Cleanup sets them back to null; before Build and after
    /// Cleanup their getters return null and Initialize does nothing. Each GetCurrentState call
    /// works out the sign-in state again from the [IUS] User host setting and clears
    /// isRefreshMandatory. Conflict tool launches and IPP commands are only passed to
    /// ScreenCalls.Record.
    /// </summary>
    public class AccountDetails
    {
        public string AccountID { get; set; }

        public string AccountNumber { get; set; }

        public string AccountName { get; set; }

        public string AccountType { get; set; }

        public string AccountBalance { get; set; }
    }

    /// <summary>The accounts shown in the balances section.</summary>
    public class AccountBalancesOperations
    {
        public List<AccountDetails> Accounts { get; } = new List<AccountDetails>();

        public void ClearAll()
        {
            Accounts.Clear();
        }

        public bool IsAccountPresentInBalancesView(AccountDetails account)
        {
            return account != null && Accounts.Any(a => a.AccountID == account.AccountID);
        }
    }

    public static class AccountBalancesFactory
    {
        private static readonly AccountBalancesOperations operations = new AccountBalancesOperations();

        public static AccountBalancesOperations AccountBalancesOperations()
        {
            return operations;
        }
    }
}

namespace LeftNavigationPane.Balances.ViewModel
{
    public class BalancesPaneViewModel
    {
        /// <summary>As the host gives it (SetAccountListSortType).</summary>
        public int AccountListSortType { get; private set; }

        public void SetAccountListSortType(int sortType)
        {
            AccountListSortType = sortType;
        }
    }
}

namespace LeftNavigationPane.QBShortCuts.Model
{
    public class ShortcutItem
    {
        public string Title { get; set; }

        public string QbCommand { get; set; }

        public string Image { get; set; }

        public string Tooltip { get; set; }

        public long BatchCommand { get; set; }
    }

    /// <summary>
    /// The icon bar: RemoveAll and Add edit a pending list that ChangeConfirmed makes the shown one and ChangeCancelled
    /// drops.
    /// </summary>
    public class QBIconBarOperations
    {
        private List<ShortcutItem> pending;

        public List<ShortcutItem> Items { get; private set; } = new List<ShortcutItem>();

        /// <summary>The image path of each icon id the host updated.</summary>
        public Dictionary<int, string> IconImages { get; } = new Dictionary<int, string>();

        public void RemoveAll()
        {
            pending = new List<ShortcutItem>();
        }

        public void Add(ShortcutItem item)
        {
            if (pending == null)
            {
                pending = new List<ShortcutItem>(Items);
            }
            pending.Add(item);
        }

        public void ChangeConfirmed()
        {
            if (pending != null)
            {
                Items = pending;
                pending = null;
            }
        }

        public void ChangeCancelled()
        {
            pending = null;
        }

        public void UpdateIconImage(int iconId, string imagePath)
        {
            IconImages[iconId] = imagePath;
        }
    }

    public static class QBShortcutsFactory
    {
        private static readonly QBIconBarOperations operations = new QBIconBarOperations();

        public static QBIconBarOperations GetQBIconBarOperations()
        {
            return operations;
        }
    }
}

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    /// <summary>A reminder/alert transaction as the host fills it (every field in the host's text form).</summary>
    public class QBTransaction
    {
        public string IsValidStr { get; set; }

        public string ObjectConstructedStr { get; set; }

        public string TxnTypeStr { get; set; }

        public string QBUniqueID { get; set; }

        public string ReferenceNumber { get; set; }

        public string FullName { get; set; }

        public string EntityID { get; set; }

        public string Notes { get; set; }

        public string Amount { get; set; }

        public string BalanceRemaining { get; set; }

        public string Contact { get; set; }

        public string TxnDateStr { get; set; }

        public string DueDateStr { get; set; }

        public string PaidStr { get; set; }

        public string MemoString { get; set; }

        public string QtyBuiltString { get; set; }

        public string AccountName { get; set; }

        public string AccountTo { get; set; }
    }

    /// <summary>The alerts and notifications section: its transactions (by QBUniqueID), today's date and the host's preferences.</summary>
    public class AlertsAndNotificationsOperations
    {
        public List<QBTransaction> Alerts { get; } = new List<QBTransaction>();

        public DateTime Today { get; private set; }

        public string TxListReminderPref { get; private set; }

        public string UndepositedFundCountPref { get; private set; }

        public bool IsDataClosing { get; private set; }

        public string ConflictMessage { get; private set; }

        public string ConflictToolUrl { get; private set; }

        public string ConflictToolText { get; private set; }

        public int ConflictLinkAction { get; private set; }

        public int ConflictShowTabIcon { get; private set; }

        /// <summary>False when the date is not one (the date stays).</summary>
        public bool SetDateToday(string todayDate)
        {
            DateTime date;
            if (!DateTime.TryParse(todayDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return false;
            }
            Today = date.Date;
            return true;
        }

        /// <summary>False for no transaction or one already listed.</summary>
        public bool Add(QBTransaction transaction)
        {
            if (transaction == null || IndexOf(transaction) >= 0)
            {
                return false;
            }
            Alerts.Add(transaction);
            return true;
        }

        public bool Update(QBTransaction transaction)
        {
            int index = transaction == null ? -1 : IndexOf(transaction);
            if (index < 0)
            {
                return false;
            }
            Alerts[index] = transaction;
            return true;
        }

        public bool Delete(QBTransaction transaction)
        {
            int index = transaction == null ? -1 : IndexOf(transaction);
            if (index < 0)
            {
                return false;
            }
            Alerts.RemoveAt(index);
            return true;
        }

        public void RemoveAll()
        {
            Alerts.Clear();
        }

        public void SetConflictResolutionToolInfo(string conflictMessage, string conflictToolUrl, string conflictToolText, int linkAction, int showTabIcon)
        {
            ConflictMessage = conflictMessage;
            ConflictToolUrl = conflictToolUrl;
            ConflictToolText = conflictToolText;
            ConflictLinkAction = linkAction;
            ConflictShowTabIcon = showTabIcon;
        }

        public void FetchTxListReminderCount(string xmlReminderPref)
        {
            TxListReminderPref = xmlReminderPref;
        }

        public void FetchUndepositedFundCount(string xmlUFCountPref)
        {
            UndepositedFundCountPref = xmlUFCountPref;
        }

        public void DataAboutToCloseSystem()
        {
            IsDataClosing = true;
        }

        /// <summary>Opens the conflict resolution tool the host named (recorded in ScreenCalls.log).</summary>
        public void LaunchConflictResolutionToolFromOutside()
        {
            ScreenCalls.Record("LaunchConflictResolutionTool", ConflictToolUrl, ConflictLinkAction);
        }

        private int IndexOf(QBTransaction transaction)
        {
            return Alerts.FindIndex(a => a == transaction || (a.QBUniqueID != null && a.QBUniqueID == transaction.QBUniqueID));
        }
    }

    public static class AlertsAndNotificationsFactory
    {
        private static readonly AlertsAndNotificationsOperations operations = new AlertsAndNotificationsOperations();

        public static AlertsAndNotificationsOperations GetAlertsAndNotificationsOperations()
        {
            return operations;
        }
    }
}

namespace LeftNavigationPane.LeftPaneCommon.ViewModel
{
    public class LeftNavViewModel
    {
        public bool IsInitialized { get; private set; }

        public bool IsWindowExpanded { get; set; }

        public bool IsCollapseButtonEnabled { get; set; }

        public bool IsOpenWindowsPaneSelected { get; private set; }

        public void Initialize()
        {
            IsInitialized = true;
        }

        public void DoSelectOpenWindowsPane()
        {
            IsOpenWindowsPaneSelected = true;
        }
    }

    /// <summary>Builds the pane's view models (the host's pane window calls Build); until then there is no pane.</summary>
    public static class LeftNavPaneBuilder
    {
        private static LeftNavViewModel leftNavViewModel;

        private static BalancesPaneViewModel balancesPaneViewModel;

        public static void Build()
        {
            leftNavViewModel = new LeftNavViewModel();
            balancesPaneViewModel = new BalancesPaneViewModel();
            OpenWindowsModel.Instance = new OpenWindowsModel();
        }

        public static LeftNavViewModel GetLeftNavViewModel()
        {
            return leftNavViewModel;
        }

        public static BalancesPaneViewModel GetBalancesPaneViewModel()
        {
            return balancesPaneViewModel;
        }

        public static void Initialize()
        {
            leftNavViewModel?.Initialize();
        }

        public static void Cleanup()
        {
            leftNavViewModel = null;
            balancesPaneViewModel = null;
            OpenWindowsModel.Instance = null;
        }
    }
}

namespace LeftNavigationPane.MyApplications.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LeftNavigationPane.OpenWindows.Model
{
    public class OpenWindowItem
    {
        public long Window { get; set; }

        public string Label { get; set; }
    }

    /// <summary>The open windows list; present while the pane is built.</summary>
    public class OpenWindowsModel
    {
        public static OpenWindowsModel Instance { get; internal set; }

        public List<OpenWindowItem> Items { get; } = new List<OpenWindowItem>();

        /// <summary>The window last focused, 0 for none.</summary>
        public long FocusedWindow { get; private set; }

        public void AddItemToOWList(long window, string label)
        {
            Items.Add(new OpenWindowItem { Window = window, Label = label });
        }

        public void RemoveItemFromOWList(string label)
        {
            Items.RemoveAll(i => i.Label == label);
        }

        public void RenameItemInOWList(long window, string label)
        {
            foreach (OpenWindowItem item in Items.Where(i => i.Window == window))
            {
                item.Label = label;
            }
        }

        public void FocusItemInOWList(long window)
        {
            if (Items.Any(i => i.Window == window))
            {
                FocusedWindow = window;
            }
        }
    }
}

namespace LeftNavigationPane.Reports.Model
{
    public class ReportItem
    {
        public string ReportId { get; set; }

        public string Title { get; set; }

        public bool IsMemorized { get; set; }

        public bool IsStandard { get; set; }

        public bool IsIndustry { get; set; }
    }

    public class QBFavoriteReportsOperations
    {
        public List<ReportItem> Reports { get; } = new List<ReportItem>();

        public void Add(ReportItem report)
        {
            Reports.Add(report);
        }

        public void RemoveAll()
        {
            Reports.Clear();
        }
    }

    public static class ReportsPanefactory
    {
        private static readonly QBFavoriteReportsOperations operations = new QBFavoriteReportsOperations();

        public static QBFavoriteReportsOperations GetQBFavoriteReportsOperations()
        {
            return operations;
        }
    }
}

namespace LeftNavigationPane.Utils
{
    public enum LoginStates
    {
        SignedOut = 0,
        SignedIn = 1,
    }

    /// <summary>The pane's sign-in state: signed in while the host settings name a user ([IUS] User).</summary>
    public class LoginState
    {
        /// <summary>Set by the host before a refresh it requires; Refresh clears it.</summary>
        public static bool isRefreshMandatory;

        public LoginStates Current { get; private set; } = LoginStates.SignedOut;

        public void Refresh()
        {
            Current = string.IsNullOrEmpty(ManagedCommon.Utils.HostSettings.Read("IUS", "User")) ? LoginStates.SignedOut : LoginStates.SignedIn;
            isRefreshMandatory = false;
        }
    }

    public class LoginContext
    {
        public LoginState State { get; } = new LoginState();
    }

    public class LoginStateManager
    {
        public LoginStates GetCurrentState()
        {
            LoginState state = LoginStateFactory.GetCurrentContext().State;
            state.Refresh();
            return state.Current;
        }
    }

    public static class LoginStateFactory
    {
        private static readonly LoginContext context = new LoginContext();

        private static readonly LoginStateManager stateManager = new LoginStateManager();

        public static LoginContext GetCurrentContext()
        {
            return context;
        }

        public static LoginStateManager GetStateManager()
        {
            return stateManager;
        }
    }

    public static class IPPCommandHelper
    {
        /// <summary>Runs the IPP app command the URL parameters name (recorded in ScreenCalls.log).</summary>
        public static void InvokeIPPAppCommandHandler(string urlParams)
        {
            ScreenCalls.Record("InvokeIPPAppCommandHandler", urlParams);
        }
    }
}
