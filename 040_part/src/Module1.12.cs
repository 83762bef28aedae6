/*
 * Lets native code reach managed objects and singletons through static entry points. Each native
 * object keeps, in its first pointer-sized field, a pointer to an 8-byte wrapper whose only slot
 * holds a GCHandle, and the getters and setters follow that chain to reach the managed object,
 * converting between char* and System.String. The expected order for a handle is: an Allocate
 * method creates it empty, a Set...Target or SetManaged method gives it an object, GetManaged
 * methods read it, and a Release method frees it and zeroes the slot. Calendar, dashboard,
 * identity and nav bar calls forward to managed singletons, and the calendar calls return false
 * when the calendar view model instance is absent. The help-wizard, calendar and dashboard window
 * procedures react to WM_DESTROY by clearing running flags, saving state or dropping a command,
 * and the first two answer a lazily fetched help-id message by copying a help id into the caller's
 * buffer.
 */
#pragma warning disable 
internal partial class Module1
{
	/// <summary>
	/// Hook for the wizard window's messages. Activation, focus, show and key-down messages send
	/// focus back to the wizard controller. WM_DESTROY clears wizardRunning. WM_KILLFOCUS and
	/// WM_SYSCHAR are skipped, and every other message is checked against the help-id message. The
	/// handled flag is never written and the result is always zero.
	/// </summary>
	internal static unsafe System.IntPtr HelpWindowProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
	{
		switch ((WinMsgs)msg)
		{
		case WinMsgs.WM_ACTIVATE:
		case WinMsgs.WM_SETFOCUS:
		case WinMsgs.WM_SHOWWINDOW:
		case WinMsgs.WM_ACTIVATEAPP:
		case WinMsgs.WM_CHILDACTIVATE:
		case WinMsgs.WM_NCACTIVATE:
		case WinMsgs.WM_KEYDOWN:
			{
				// Every message in this group re-focuses the controller, including each key-down.
				// The repository and controller chain is not null-checked, so both must exist for
				// as long as the window receives messages.
				QB1099Wizard.Model.QB1099DataRepository.Instance.QBWizardController.SetFocus();
				break;
			}
		case WinMsgs.WM_DESTROY:
		{
			// Clears the shared flag, so later reads of wizardRunning no longer report a wizard
			// window.
			wizardRunning = false;
			break;
		}
		case WinMsgs.WM_KILLFOCUS:
		// These two cases are listed explicitly so that they bypass the help-id check in the
		// default branch.
		case WinMsgs.WM_SYSCHAR:
			break;
		default:
		{
			// A cached value of zero means the registered message number has not been fetched yet.
			// It is looked up once and stored in the static field, and later messages compare
			// against the cached number.
			if (wizardHelpIdMessage == 0)
			{
				wizardHelpIdMessage = Get1099WindowsHapIdMsg();
			}
			if (wizardHelpIdMessage == msg)
			{
				string help_id = QB1099Wizard.Model.QB1099DataRepository.Instance.QBWizardController.GetHelpID();
				// A null or empty id leaves the buffer at lParam untouched.
				if (help_id != null && help_id.Length > 0)
				{
					// lParam is used as a caller-supplied UTF-16 buffer. Exactly help_id.Length
					// characters are written and no terminating zero, so an id of "abc" writes 3
					// chars (6 bytes). The caller's buffer has to hold at least that many
					// characters.
					System.Runtime.InteropServices.Marshal.Copy(help_id.ToCharArray(), 0, lParam, help_id.Length);
				}
			}
			break;
		}
		}
		return System.IntPtr.Zero;
	}
	/// <summary>
	/// Returns the wrapper pointer kept in the first field of the native bank account, which is
	/// null when no wrapper has been attached.
	/// </summary>
	internal static unsafe QBBankAccountWrapper* ReadBankAccountHandle(QBBankAccount* this_)
	{
		return *(QBBankAccountWrapper**)this_;
	}
	/// <summary>
	/// Stores the wrapper pointer without releasing one that is already stored, so callers release
	/// the old wrapper first if one is present. Returns this_ for chaining.
	/// </summary>
	internal static unsafe QBBankAccount* WriteBankAccountHandle(QBBankAccount* this_, QBBankAccountWrapper* pQBBankAccount)
	{
		*(QBBankAccountWrapper**)this_ = pQBBankAccount;
		return this_;
	}
	/// <summary>
	/// Releases the GCHandle inside the wrapper, then frees the 8-byte wrapper block. If the
	/// wrapper slot is null, the call does nothing.
	/// </summary>
	internal static unsafe void ReleaseBankAccount(QBBankAccount* this_)
	{
		if (*(QBBankAccountWrapper**)this_ != null)
		{
			// The wrapper pointer doubles as a handle pointer, because the wrapper's only slot is
			// the GCHandle value.
			ReleaseBankAccountHandle((BankAccountHandle*)(*(QBBankAccountWrapper**)this_));
			delete(*(void**)this_, 8ul);
		}
	}
	/// <summary>
	/// Releases the handle held by the wrapper, and bit 0 of flags decides whether the wrapper
	/// block is deleted as well. For example, flags 1 frees the block and flags 0 leaves it
	/// allocated. this_ is returned either way.
	/// </summary>
	internal static unsafe void* DisposeBankAccountWrapper(QBBankAccountWrapper* this_, uint flags)
	{
		ReleaseBankAccountHandle((BankAccountHandle*)this_);
		if ((flags & 1) != 0)
		{
			delete(this_, 8ul);
		}
		return this_;
	}
	/// <summary>
	/// Releases only the handle; the wrapper block stays allocated.
	/// </summary>
	internal static unsafe void FreeBankAccountWrapper(QBBankAccountWrapper* this_)
	{
		ReleaseBankAccountHandle((BankAccountHandle*)this_);
	}
	/// <summary>
	/// Builds a managed copy of the zero-terminated native string and stores it on the managed bank
	/// account, reached through the wrapper slot and then the GCHandle. Neither the slot nor the
	/// handle target is checked, so a wrapper must be attached and given a target before any setter
	/// or getter runs.
	/// </summary>
	internal static unsafe void SetBankName(QBBankAccount* this_, char* value)
	{
		GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).BankName = new System.String(value);
	}
	/// <summary>
	/// Reads the managed property and hands it back through ToNativeString.
	/// </summary>
	internal static unsafe char* GetBankName(QBBankAccount* this_)
	{
		return ToNativeString(GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).BankName);
	}
	/// <summary>
	/// Follows the same slot, handle and property chain as SetBankName.
	/// </summary>
	internal static unsafe void SetAccountNumber(QBBankAccount* this_, char* value)
	{
		GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).AccountNumber = new System.String(value);
	}
	internal static unsafe char* GetAccountNumber(QBBankAccount* this_)
	{
		return ToNativeString(GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).AccountNumber);
	}
	internal static unsafe void SetRoutingNumber(QBBankAccount* this_, char* value)
	{
		GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).RoutingNumber = new System.String(value);
	}
	internal static unsafe char* GetRoutingNumber(QBBankAccount* this_)
	{
		return ToNativeString(GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).RoutingNumber);
	}
	/// <summary>
	/// OLB is written and read through the same chain as the other bank account strings.
	/// </summary>
	internal static unsafe void SetOlb(QBBankAccount* this_, char* value)
	{
		GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).OLB = new System.String(value);
	}
	internal static unsafe char* GetOlb(QBBankAccount* this_)
	{
		return ToNativeString(GetManagedBankAccount((BankAccountHandle*)(*(QBBankAccountWrapper**)this_)).OLB);
	}
	[System.Security.SecuritySafeCritical]
	internal static unsafe ReceivePaymentActPaaf.Model.QBBankAccount GetManagedBankAccount(BankAccountHandle* this_)
	{
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		return (ReceivePaymentActPaaf.Model.QBBankAccount)_this.Target;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe BankAccountHandle* SetManagedBankAccount(BankAccountHandle* this_, ReceivePaymentActPaaf.Model.QBBankAccount t)
	{
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Target = t;
		return this_;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void ReleaseBankAccountHandle(BankAccountHandle* this_)
	{
		// Frees the handle, then zeroes the slot so that its old value cannot be read back as a
		// live handle.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Free();
		*(void**)this_ = default;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe BankAccountHandle* AllocateBankAccountHandle(BankAccountHandle* this_)
	{
		// Alloc with a null object creates a normal, strong handle with no target. The object is
		// attached later by SetManagedBankAccount, and until then GetManagedBankAccount returns
		// null.
		System.IntPtr h = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(default);
		*(void**)this_ = h.ToPointer();
		return this_;
	}
	/// <summary>
	/// Returns the pointer unchanged; no state is read or written.
	/// </summary>
	internal static unsafe QBCalendarViewModel* ReturnCalendarViewModel(QBCalendarViewModel* this_)
	{
		return this_;
	}
	/// <summary>
	/// Empty body: nothing is released for the calendar view model.
	/// </summary>
	internal static unsafe void ReleaseCalendarViewModel(QBCalendarViewModel* this_)
	{
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AddEnteredTransaction(QBCalendarViewModel* this_, QBTransaction* pQBTransaction)
	{
		bool rv = false;

		// this_ is not used; the call goes to the singleton calendar view model. With no instance,
		// false is returned and the transaction is not touched.
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel != null)
		{
			// The native transaction's first field is its wrapper pointer, and the wrapper's slot
			// holds the GCHandle to the managed transaction.
			QBTransactionWrapper* txn = *(QBTransactionWrapper**)pQBTransaction;
			QBCalendar.Model.QBTransaction qbtxn = GetManagedTransaction((TransactionHandle*)txn);
			// The managed call's boolean result is passed straight back to the native caller.
			rv = cvmodel.AddEnteredTxn(qbtxn);
		}
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AddDueTransaction(QBCalendarViewModel* this_, QBTransaction* pQBTransaction)
	{
		bool rv = false;
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel != null)
		{
			QBTransactionWrapper* txn = *(QBTransactionWrapper**)pQBTransaction;
			QBCalendar.Model.QBTransaction qbtxn = GetManagedTransaction((TransactionHandle*)txn);
			// Same path as AddEnteredTransaction, but the transaction goes to AddDueTxn.
			rv = cvmodel.AddDueTxn(qbtxn);
		}
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool RaiseCalendarDataLoaded(QBCalendarViewModel* this_)
	{
		// Returns true whenever the instance exists; nothing from the managed raise call changes
		// the result.
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}
		cvmodel.RaiseLoadCalendarDataCompleted();
		return true;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool RaiseCalendarDataDuringNavigate(QBCalendarViewModel* this_, char* month)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}
		// month is copied from a zero-terminated native string and passed on without any parsing
		// or format check.
		cvmodel.RaiseLoadCalendarDataDuringNavigateCompleted(new System.String(month));
		return true;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool RaiseCalendarDataForMonthsDuringNavigate(QBCalendarViewModel* this_, char* sMonth, char* eMonth)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}
		// Both months are copied in argument order, sMonth first.
		cvmodel.RaiseLoadCalendarDataForMonthsDuringNavigateCompleted(new System.String(sMonth), new System.String(eMonth));
		return true;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool NotifyTransactionAdded(QBCalendarViewModel* this_, QBTransaction* pQBTransaction)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		QBTransactionWrapper* txn = *(QBTransactionWrapper**)pQBTransaction;
		QBCalendar.Model.QBTransaction qbtxn = GetManagedTransaction((TransactionHandle*)txn);
		cvmodel.NotifyTransactionAdded(qbtxn);
		return true;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool NotifyTransactionModified(QBCalendarViewModel* this_, QBTransaction* pQBTransaction)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		QBTransactionWrapper* txn = *(QBTransactionWrapper**)pQBTransaction;
		QBCalendar.Model.QBTransaction qbtxn = GetManagedTransaction((TransactionHandle*)txn);
		cvmodel.NotifyTransactionModified(qbtxn);
		return true;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool NotifyTransactionDeleted(QBCalendarViewModel* this_, QBTransaction* pQBTransaction)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		QBTransactionWrapper* txn = *(QBTransactionWrapper**)pQBTransaction;
		QBCalendar.Model.QBTransaction qbtxn = GetManagedTransaction((TransactionHandle*)txn);
		cvmodel.NotifyTransactionDeleted(qbtxn);
		return true;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetCalendarSystemDate(QBCalendarViewModel* this_, char* date)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		// The managed call's result becomes the return value. False can therefore mean either that
		// no view model exists or that the managed setter returned false.
		bool rv = cvmodel.SetCalenderSystemDate(new System.String(date));
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetCalendarView(QBCalendarViewModel* this_, short viewPref, short lastSavedView)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		// viewPref and lastSavedView are passed through as raw shorts; their meaning and range are
		// decided by the managed view model.
		bool rv = cvmodel.SetCalendarView(viewPref, lastSavedView);
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetDaysInWeek(QBCalendarViewModel* this_, short daysInWeek)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		bool rv = cvmodel.SetDaysinWeek(daysInWeek);
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetCalendarPanelState(QBCalendarViewModel* this_, short panelPref, short lastSavedPanelState)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		bool rv = cvmodel.SetPanelState(panelPref, lastSavedPanelState);
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFilterSelected(QBCalendarViewModel* this_, short FilterPref)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		bool rv = cvmodel.SetFilterSelected(FilterPref);
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetUpcomingRange(QBCalendarViewModel* this_, short UpcomingPref)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		bool rv = cvmodel.SetUpcomingRange(UpcomingPref);
		return rv;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetPastDueRange(QBCalendarViewModel* this_, short PastDuePref)
	{
		QBCalendar.ViewModel.CalendarViewModel cvmodel = QBCalendar.ViewModel.CalendarViewModel.Instance;
		if (cvmodel == null)
		{
			return false;
		}

		bool rv = cvmodel.SetPastDueRange(PastDuePref);
		return rv;
	}
	/// <summary>
	/// The native object's first field points to an events wrapper. When that pointer is present,
	/// the wrapper's handle is released and its 8-byte block is deleted.
	/// </summary>
	internal static unsafe void FreeCalendarEventWrapper(QBCalendarViewModelEventWrapper* this_)
	{
		QBCalendarViewModelEventsWrapper* wrapper = *(QBCalendarViewModelEventsWrapper**)this_;
		if (wrapper != null)
		{
			ReleaseCalendarEventsHandle((CalendarEventsHandle*)wrapper);
			delete(*(void**)this_, 8ul);
		}
	}
	/// <summary>
	/// Releases the events handle and, when bit 0 of flags is set, deletes the wrapper block. this_
	/// is returned either way.
	/// </summary>
	internal static unsafe void* DisposeCalendarEventsWrapper(QBCalendarViewModelEventsWrapper* this_, uint flags)
	{
		ReleaseCalendarEventsHandle((CalendarEventsHandle*)this_);
		if ((flags & 1) != 0)
		{
			delete(this_, 8ul);
		}
		return this_;
	}
	/// <summary>
	/// Releases only the handle; the wrapper block stays allocated.
	/// </summary>
	internal static unsafe void ReleaseCalendarEventsWrapper(QBCalendarViewModelEventsWrapper* this_)
	{
		ReleaseCalendarEventsHandle((CalendarEventsHandle*)this_);
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe CalendarEventsHandle* SetCalendarEventsTarget(CalendarEventsHandle* this_, QBCalendarViewModelEvents t)
	{
		// Makes the events object the handle's target so that native code can reach it through
		// this handle.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Target = t;
		return this_;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void ReleaseCalendarEventsHandle(CalendarEventsHandle* this_)
	{
		// Frees the handle, then zeroes the slot so that its old value is not reused.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Free();
		*(void**)this_ = default;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe CalendarEventsHandle* AllocateCalendarEventsHandle(CalendarEventsHandle* this_)
	{
		// Creates an empty strong handle for SetCalendarEventsTarget to fill.
		System.IntPtr h = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(default);
		*(void**)this_ = h.ToPointer();
		return this_;
	}
	[System.Security.SecuritySafeCritical]
	internal static unsafe QBCalendar.Model.QBTransaction GetManagedTransaction(TransactionHandle* this_)
	{
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		return (QBCalendar.Model.QBTransaction)_this.Target;
	}
	/// <summary>
	/// The calendar window's first field is its HWND.
	/// </summary>
	internal static unsafe HWND__* GetCalendarWindowHandle(QBCalendarWindow* this_)
	{
		return *(HWND__**)this_;
	}
	/// <summary>
	/// Copies only the HWND field from value into this_ and returns this_.
	/// </summary>
	internal static unsafe QBCalendarWindow* CopyCalendarWindowHandle(QBCalendarWindow* this_, QBCalendarWindow* value)
	{
		*(HWND__**)this_ = *(HWND__**)value;
		return this_;
	}
	internal static unsafe QBCalendarWindow* ReturnCalendarWindow(QBCalendarWindow* this_)
	{
		return this_;
	}
	/// <summary>
	/// Writes the shared calendarRunning flag, which IsCalendarRunning reads and CalendarWindowProc
	/// clears on WM_DESTROY.
	/// </summary>
	internal static void SetCalendarRunning([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isRunning)
	{
		calendarRunning = isRunning;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsCalendarRunning()
	{
		return calendarRunning;
	}
	/// <summary>
	/// On WM_DESTROY, the current view and panel preferences are saved before the running flag is
	/// cleared. Every other message is checked against the calendar's help-id message. The result
	/// is always zero and handled is left as passed.
	/// </summary>
	internal static System.IntPtr CalendarWindowProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
	{
		switch ((WinMsgs)msg)
		{
		case WinMsgs.WM_DESTROY:
		{
			QBCalendar.ViewModel.CalendarViewModel cvModel = QBCalendar.ViewModel.CalendarViewModel.Instance;
			// The singleton is used without a null check, so the calendar view model must still
			// exist when the window is destroyed.
			short CalViewPreference = cvModel.GetCalendarViewPreference();
			short CalPanelPreference = cvModel.GetCalendarPanelPreference();
			SaveQBCalendarState(CalViewPreference, CalPanelPreference);
			calendarRunning = false;
			break;
		}
		default:
		{
			// Zero means the message number has not been fetched yet; it is fetched once and then
			// cached.
			if (calendarHelpIdMessage == 0)
			{
				calendarHelpIdMessage = GetCalendarWindowsHapIdMessage();
			}
			if (calendarHelpIdMessage == msg)
			{
				string help_id = QBCalendar.ViewModel.CalendarViewModel.Instance.GetHapID();
				if (help_id != null && help_id.Length > 0)
				{
					// Writes help_id.Length UTF-16 characters into the buffer at lParam, with no
					// terminating zero.
					System.Runtime.InteropServices.Marshal.Copy(help_id.ToCharArray(), 0, lParam, help_id.Length);
				}
			}
			break;
		}
		}
		return System.IntPtr.Zero;
	}
	/// <summary>
	/// Forwards to SaveQBCalendarState, the same store that WM_DESTROY writes to.
	/// </summary>
	internal static void SaveCalendarState(short viewPreference, short panelPreference)
	{
		SaveQBCalendarState(viewPreference, panelPreference);
	}
	/// <summary>
	/// Returns this_; value is not read and nothing is copied.
	/// </summary>
	internal static unsafe QBDiagnosticsDashboardViewModel* AssignDashboardViewModel(QBDiagnosticsDashboardViewModel* this_, QBDiagnosticsDashboardViewModel* value)
	{
		return this_;
	}
	internal static unsafe QBMaintenanceAlertsConfiguration* AssignMaintenanceAlertsConfiguration(QBMaintenanceAlertsConfiguration* this_, QBMaintenanceAlertsConfiguration* value)
	{
		return this_;
	}
	/// <summary>
	/// Returns this_; defaultConfiguration is not read.
	/// </summary>
	internal static unsafe QBMaintenanceAlertsConfiguration* CopyMaintenanceAlertsConfiguration(QBMaintenanceAlertsConfiguration* this_, QBMaintenanceAlertsConfiguration* defaultConfiguration)
	{
		return this_;
	}
	internal static unsafe QBDiagnosticsDashboardViewModel* ReturnDashboardViewModel(QBDiagnosticsDashboardViewModel* this_)
	{
		return this_;
	}
	/// <summary>
	/// Empty body: nothing is released for the dashboard view model.
	/// </summary>
	internal static unsafe void ReleaseDashboardViewModel(QBDiagnosticsDashboardViewModel* this_)
	{
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool HasOnlineBackupError()
	{
		return !System.String.IsNullOrEmpty(QBProActiveView.DashBoard.Model.DashboardModel.GetDashboardModel().GetOnlineBackupError());
	}
	/// <summary>
	/// Makes managed copies of the three native strings and passes them, together with linkAction
	/// and showTabIcon unchanged, to the dashboard model.
	/// </summary>
	internal static unsafe void SetConflictResolutionToolInfo2(char* conflictMessage, char* conflictToolUrl, char* conflictToolText, int linkAction, int showTabIcon)
	{
		QBProActiveView.DashBoard.Model.DashboardModel.GetDashboardModel().SetConflictResolutionToolInfo(new System.String(conflictMessage), new System.String(conflictToolUrl), new System.String(conflictToolText), linkAction, showTabIcon);
	}
	/// <summary>
	/// The visible-alert list is computed once and used for both the one-time setup and the refresh
	/// that runs on every call.
	/// </summary>
	internal static void RefreshDashboardAlerts()
	{
		System.Collections.Generic.List<string> alertsList = GetVisibleAlerts();
		// isFirstDashboardLoad gates setup that happens only once. The initial-load generator
		// produces the view model, the view model is registered with the events singleton, the
		// user control is then built around it, and finally the flag is cleared so that later
		// calls skip this block.
		if (isFirstDashboardLoad)
		{
			QBProActiveView.AlertsEngine.AlertsGenerator alerts = new QBProActiveView.AlertsEngine.AlertsGenerator(QBProActiveView.AlertsEngine.AlertsControl.QBPA_ALERTS_INITIAL_DASHBOARD_LOAD, alertsList);
			QBProActiveView.DashBoard.ViewModel.DashboardViewModel e = alerts.GetDashboardViewModel();
			QBDiagnosticsDashboardViewModelEvents.getInstance().SetDashboardViewModelEvent(e);
			// The control is constructed only for its side effects; this method keeps no reference
			// to it.
			new QBProActiveView.DashBoard.View.DashboardUserControl(e);
			isFirstDashboardLoad = false;
		}
		// Runs on every call, including the first, after any one-time setup.
		QBProActiveView.DashBoard.Model.DashboardModel.GetDashboardModel().RefreshAlertsListAfterQbProactiveProcess(alertsList);
	}
	/// <summary>
	/// When the native object's events wrapper is present, its handle is released and its 8-byte
	/// block is deleted.
	/// </summary>
	internal static unsafe void FreeDashboardEventWrapper(QBDiagnosticsDashboardViewModelEventWrapper* this_)
	{
		QBDiagnosticsDashboardViewModelEventsWrapper* wrapper = *(QBDiagnosticsDashboardViewModelEventsWrapper**)this_;
		if (wrapper != null)
		{
			ReleaseDashboardEventsHandle((DashboardEventsHandle*)wrapper);
			delete(*(void**)this_, 8ul);
		}
	}
	/// <summary>
	/// Releases the handle, and bit 0 of flags decides whether the wrapper block is deleted too.
	/// </summary>
	internal static unsafe void* DisposeDashboardEventsWrapper(QBDiagnosticsDashboardViewModelEventsWrapper* this_, uint flags)
	{
		ReleaseDashboardEventsHandle((DashboardEventsHandle*)this_);
		if ((flags & 1) != 0)
		{
			delete(this_, 8ul);
		}
		return this_;
	}
	/// <summary>
	/// Releases only the handle; the wrapper block stays allocated.
	/// </summary>
	internal static unsafe void ReleaseDashboardEventsWrapper(QBDiagnosticsDashboardViewModelEventsWrapper* this_)
	{
		ReleaseDashboardEventsHandle((DashboardEventsHandle*)this_);
	}
	internal static unsafe void UnRegisterForDismissMaintenanceAlertsCommand()
	{
		// Zeroes the shared command value; DashboardWindowProc calls this on WM_DESTROY.
		g_DismissMaintenanceAlertsCommand = 0L;
	}
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe DashboardEventsHandle* SetDashboardEventsTarget(DashboardEventsHandle* this_, QBDiagnosticsDashboardViewModelEvents t)
	{
		// Makes the events object the target of the already allocated handle.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Target = t;
		return this_;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void ReleaseDashboardEventsHandle(DashboardEventsHandle* this_)
	{
		// Frees the handle, then zeroes the slot.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Free();
		*(void**)this_ = default;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe DashboardEventsHandle* AllocateDashboardEventsHandle(DashboardEventsHandle* this_)
	{
		// Creates an empty strong handle for SetDashboardEventsTarget to fill.
		System.IntPtr h = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(default);
		*(void**)this_ = h.ToPointer();
		return this_;
	}
	/// <summary>
	/// The dashboard window's first field is its HWND.
	/// </summary>
	internal static unsafe HWND__* GetDashboardWindowHandle(QBDiagnosticsDashboardWindow* this_)
	{
		return *(HWND__**)this_;
	}
	/// <summary>
	/// Copies only the HWND field from value into this_.
	/// </summary>
	internal static unsafe QBDiagnosticsDashboardWindow* CopyDashboardWindowHandle(QBDiagnosticsDashboardWindow* this_, QBDiagnosticsDashboardWindow* value)
	{
		*(HWND__**)this_ = *(HWND__**)value;
		return this_;
	}
	internal static unsafe QBDiagnosticsDashboardWindow* ReturnDashboardWindow(QBDiagnosticsDashboardWindow* this_)
	{
		return this_;
	}
	internal static void SetDashboardRunning([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isRunning)
	{
		// Writes the shared dashboardRunning flag that IsDashboardRunning reads.
		dashboardRunning = isRunning;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsDashboardRunning()
	{
		return dashboardRunning;
	}
	/// <summary>
	/// Only WM_DESTROY gets a response, which drops the dismiss-maintenance-alerts command. No
	/// help-id message is answered here, the result is zero, and handled is left as passed.
	/// </summary>
	internal static System.IntPtr DashboardWindowProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
	{
		switch ((WinMsgs)msg)
		{
		case WinMsgs.WM_DESTROY:
		{
			UnRegisterForDismissMaintenanceAlertsCommand();
			break;
		}
		}
		return System.IntPtr.Zero;
	}
	internal static unsafe QBFormNavBarControl* ReturnFormNavBarControl(QBFormNavBarControl* this_)
	{
		return this_;
	}
	internal static void SetMultiMonitorModeEnabled([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool IsMultiMonitorModeEnabled)
	{
		// The value is stored in a static property, so it is shared across the process rather than
		// kept per view model.
		QBFormNavBar.ImageProperty.ImagePropertyOnSuperMaxMode.IsMultiMonitorModeEnabled = IsMultiMonitorModeEnabled;
	}
	internal static unsafe QBFormNavBarViewModel* AssignFormNavBarViewModel(QBFormNavBarViewModel* this_, QBFormNavBarViewModel* value)
	{
		return this_;
	}
	internal static unsafe QBFormNavBarViewModel* ReturnFormNavBarViewModel(QBFormNavBarViewModel* this_)
	{
		return this_;
	}
	internal static unsafe void ReleaseFormNavBarViewModel(QBFormNavBarViewModel* this_)
	{
	}
	/// <summary>
	/// Empty body: the bounds are accepted and ignored.
	/// </summary>
	internal static unsafe void SetFormNavBarBounds(QBFormNavBarViewModel* this_, int sX, int sY, int sW, int sH)
	{
	}
	/// <summary>
	/// When the native object's nav bar events wrapper is present, its handle is released and its
	/// 8-byte block is deleted.
	/// </summary>
	internal static unsafe void FreeFormNavBarEventWrapper(QBFormNavBarViewModelEventWrapper* this_)
	{
		ViewModelEventsQBFormNavBarWrapper* wrapper = *(ViewModelEventsQBFormNavBarWrapper**)this_;
		if (wrapper != null)
		{
			ReleaseFormNavBarEventsHandle((NavBarEventsHandle*)wrapper);
			delete(*(void**)this_, 8ul);
		}
	}
	/// <summary>
	/// Releases the handle, and bit 0 of flags decides whether the wrapper block is deleted too.
	/// </summary>
	internal static unsafe void* DisposeFormNavBarEventsWrapper(ViewModelEventsQBFormNavBarWrapper* this_, uint flags)
	{
		ReleaseFormNavBarEventsHandle((NavBarEventsHandle*)this_);
		if ((flags & 1) != 0)
		{
			delete(this_, 8ul);
		}
		return this_;
	}
	internal static unsafe void ReleaseFormNavBarEventsWrapper(ViewModelEventsQBFormNavBarWrapper* this_)
	{
		ReleaseFormNavBarEventsHandle((NavBarEventsHandle*)this_);
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe NavBarEventsHandle* SetFormNavBarEventsTarget(NavBarEventsHandle* this_, QBFormNavBarViewModelEvents t)
	{
		// Makes the nav bar events object the handle's target.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Target = t;
		return this_;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void ReleaseFormNavBarEventsHandle(NavBarEventsHandle* this_)
	{
		// Frees the handle, then zeroes the slot.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Free();
		*(void**)this_ = default;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe NavBarEventsHandle* AllocateFormNavBarEventsHandle(NavBarEventsHandle* this_)
	{
		// Creates an empty strong handle for SetFormNavBarEventsTarget to fill.
		System.IntPtr h = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(default);
		*(void**)this_ = h.ToPointer();
		return this_;
	}
	internal static unsafe QBIdentityManagerCPPWrapper* AssignIdentityManager(QBIdentityManagerCPPWrapper* this_, QBIdentityManagerCPPWrapper* value)
	{
		return this_;
	}
	internal static unsafe void RemoveIdentityInformation(QBIdentityManagerCPPWrapper* this_)
	{
		// Delegates to the identity manager singleton; this_ is not used.
		SetUp.QIM.QBIdentityManager.Instance.RemoveUserIdentityInformation();
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool HasCurrentIamUser(QBIdentityManagerCPPWrapper* this_)
	{
		// XOR with true negates the check, so the result is true only when the current IAM user
		// string has content.
		return true ^ System.String.IsNullOrEmpty(SetUp.QIM.QBIdentityManager.Instance.GetCurrentIAMUser());
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool StartCompanyFileSync(QBIdentityManagerCPPWrapper* this_)
	{
		// Login, company creation and sync start run in that order, and the method returns false
		// at the first step that fails. Any exception is logged and also yields false.
		try
		{
			// Login is attempted only when no OAuth tokens are held, and the same empty calling
			// context is passed in both string positions.
			if (null == SetUp.QIM.QBIdentityManager.Instance.GetOauthTokens())
			{
				string callingcontext = "";
				if (!SetUp.QIM.QBIdentityManager.Instance.Login(false, false, callingcontext, false, callingcontext))
				{
					return false;
				}
			}
			// Creates the company from the current company name; if that fails, the method returns
			// before any sync parameters are set.
			if (!SetUp.IPPAPIs.IPPOperationMgr.IPPinstance.CreateIPPCompany(DataSyncUtils.QBInformation.GetCurrentCompanyName(), false))
			{
				return false;
			}
			// The realm id is read from the response to the create call just made, so this line
			// has to run after CreateIPPCompany.
			string strRealmId = SetUp.IPPAPIs.IPPOperationMgr.IPPinstance.GetCompResponse().RealmId;
			// Tokens are fetched again here so that tokens obtained by the login above are the
			// ones handed to the sync starter.
			DataSyncUtils.CompanyFileSyncStarter.Instance().SetSyncParameters(SetUp.QIM.QBIdentityManager.Instance.GetOauthTokens(), strRealmId);
			DataSyncUtils.CompanyFileSyncStarter.Instance().StartSetupForCompanyFileNow();
			return true;
		}
		catch (System.Exception ex)
		{
			ManagedCommon.Utils.Tracing.TraceMessage.Error("StartCompanyFileSyncFromQB Failed, Error: " + ex.ToString());
			return false;
		}
	}
	internal static unsafe void LoadUserInfo(QBIdentityManagerCPPWrapper* this_)
	{
		// Delegates to the identity manager singleton, which loads user info from its store; this_
		// is not used.
		SetUp.QIM.QBIdentityManager.Instance.LoadUserInfoFromDB();
	}
	/// <summary>
	/// Returns the wrapper pointer kept in the native invoice's first field.
	/// </summary>
	internal static unsafe QBInvoiceDataWrapper* ReadInvoiceDataHandle(QBInvoiceData* this_)
	{
		return *(QBInvoiceDataWrapper**)this_;
	}
	/// <summary>
	/// Overwrites the wrapper slot without releasing a wrapper already stored there.
	/// </summary>
	internal static unsafe QBInvoiceData* WriteInvoiceDataHandle(QBInvoiceData* this_, QBInvoiceDataWrapper* pQBInvoiceData)
	{
		*(QBInvoiceDataWrapper**)this_ = pQBInvoiceData;
		return this_;
	}
	/// <summary>
	/// When a wrapper is present, its handle is released and its 8-byte block is deleted; a null
	/// slot does nothing.
	/// </summary>
	internal static unsafe void FreeInvoiceDataWrapper(QBInvoiceData* this_)
	{
		if (*(QBInvoiceDataWrapper**)this_ != null)
		{
			ReleaseInvoiceHandle((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_));
			delete(*(void**)this_, 8ul);
		}
	}
	/// <summary>
	/// Releases the handle, and bit 0 of flags decides whether the wrapper block is deleted too.
	/// </summary>
	internal static unsafe void* DisposeInvoiceDataWrapper(QBInvoiceDataWrapper* this_, uint flags)
	{
		ReleaseInvoiceHandle((InvoiceDataHandle*)this_);
		if ((flags & 1) != 0)
		{
			delete(this_, 8ul);
		}
		return this_;
	}
	internal static unsafe void ReleaseInvoiceDataWrapper(QBInvoiceDataWrapper* this_)
	{
		ReleaseInvoiceHandle((InvoiceDataHandle*)this_);
	}
	/// <summary>
	/// Always returns a null pointer; this_ is not read.
	/// </summary>
	internal static unsafe char* GetUnusedInvoiceField(QBInvoiceData* this_)
	{
		return default;
	}
	internal static unsafe char* GetInvoiceObjectConstructed(QBInvoiceData* this_)
	{
		ulong mgd_this__ = (ulong)(*(QBInvoiceDataWrapper**)this_);
		// This is the only invoice getter that checks the wrapper slot. With no wrapper it returns
		// the literal "FALSE" instead of dereferencing null; otherwise it returns the managed
		// ObjectConstructedStr.
		if (mgd_this__ == 0)
		{
			return ToNativeString("FALSE");
		}
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)mgd_this__).ObjectConstructedStr);
	}
	internal static unsafe void SetMasterStr(QBInvoiceData* this_, char* value)
	{
		// This and the other invoice setters and getters below assume that both the wrapper slot
		// and the handle target are set.
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).MasterStr = new System.String(value);
	}
	internal static unsafe char* GetMasterStr(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).MasterStr);
	}
	internal static unsafe void SetInvoiceId(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).InvoiceID = new System.String(value);
	}
	internal static unsafe char* GetInvoiceId(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).InvoiceID);
	}
	internal static unsafe void SetCustomerName(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).CustomerName = new System.String(value);
	}
	internal static unsafe char* GetCustomerName(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).CustomerName);
	}
	internal static unsafe void SetAmountStr(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).AmountStr = new System.String(value);
	}
	internal static unsafe char* GetAmount(QBInvoiceData* this_)
	{
		// Reads Amount rather than AmountStr and formats it with Convert.ToString, so the returned
		// text need not match the string given to SetAmountStr.
		return ToNativeString(System.Convert.ToString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).Amount));
	}
	internal static unsafe void SetDueDateStr(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).DueDateStr = new System.String(value);
	}
	internal static unsafe char* GetDueDateStr(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).DueDateStr);
	}
	internal static unsafe void SetPaidStr(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).PaidStr = new System.String(value);
	}
	internal static unsafe char* GetPaidStr(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).PaidStr);
	}
	internal static unsafe void SetDateStr(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).DateStr = new System.String(value);
	}
	internal static unsafe char* GetDateStr(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).DateStr);
	}
	internal static unsafe void SetVoidStr(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).VoidStr = new System.String(value);
	}
	internal static unsafe char* GetVoidStr(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).VoidStr);
	}
	internal static unsafe void SetPendingStr(QBInvoiceData* this_, char* value)
	{
		GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).PendingStr = new System.String(value);
	}
	internal static unsafe char* GetPendingStr(QBInvoiceData* this_)
	{
		return ToNativeString(GetManagedInvoiceData((InvoiceDataHandle*)(*(QBInvoiceDataWrapper**)this_)).PendingStr);
	}
	[System.Security.SecuritySafeCritical]
	internal static unsafe TransactionLeftPane.Model.QBInvoiceData GetManagedInvoiceData(InvoiceDataHandle* this_)
	{
		// Rebuilds the GCHandle from the slot and casts its target, which is null if no invoice
		// object has been set.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		return (TransactionLeftPane.Model.QBInvoiceData)_this.Target;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe InvoiceDataHandle* SetManagedInvoiceData(InvoiceDataHandle* this_, TransactionLeftPane.Model.QBInvoiceData t)
	{
		// Replaces the handle's target in place while keeping the handle value stored in the slot.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Target = t;
		return this_;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void ReleaseInvoiceHandle(InvoiceDataHandle* this_)
	{
		// Frees the handle, then zeroes the slot.
		System.Runtime.InteropServices.GCHandle _this = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(void**)this_);
		_this.Free();
		*(void**)this_ = default;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe InvoiceDataHandle* AllocateInvoiceHandle(InvoiceDataHandle* this_)
	{
		// Creates an empty strong handle for SetManagedInvoiceData to fill.
		System.IntPtr h = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(default);
		*(void**)this_ = h.ToPointer();
		return this_;
	}
	/// <summary>
	/// Returns this_; value is not read and nothing is copied.
	/// </summary>
	internal static unsafe QBMailEditor* AssignMailEditor(QBMailEditor* this_, QBMailEditor* value)
	{
		return this_;
	}
}
#pragma warning restore
