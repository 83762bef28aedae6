/*
 * Lets window-handle based host code show WPF panels and call managed services through raw
 * pointers. Each Show method wraps the parent handle in a QB2WPFBridge, shows a view in it and
 * returns the bridge's host window handle. Static bool fields (cbf, cbn, ccj) and
 * Globals.m_homebaseview carry state between the Show, Set, Is and refresh calls. Other methods
 * turn char pointers into strings, call hydration, licensing, insights or facts-engine code, and
 * return managed strings through gss. The rest read, copy or swap 8-byte pointer slots in list and
 * allocator structs and pass node blocks to gpd and gpe.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using HBServiceEngine;
using HBUI.View;
using HomePageInsights.Model;
using InProductRegistration;
using InstallMigrationHelper;
using Intuit.QBWindows;
using IPPLogin.Utils.Hydration;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using MergeVendors;
using MergeVendors.Model;
using MergeVendors.View;
using QBExpenseTracker;
using QBExpenseTracker.Model;
using ROAHelper.Utils.HydrationV2;
using WPFTransactionsCommon.DataAccess;

internal partial class Module1
{
	
	/// <summary>
	/// Widens the id to long and forwards it to the shared bill-tracker loader; viewModel is not
	/// read. While the factory has no loader, the call does nothing and does not throw.
	/// </summary>
	internal unsafe static void BillTrackerDeleteTxnEntity(BillTrackerViewModel* viewModel, int txnId)
	{
		if (WPFEntityLoaderFactory.WPFEntityLoaderBT != null)
		{
			WPFEntityLoaderFactory.WPFEntityLoaderBT.DeleteTxnEntity(unchecked((long)txnId));
		}
	}

	
	/// <summary>
	/// Sends the completion signal to the same loader that BillTrackerDeleteTxnEntity uses, and
	/// likewise does nothing while WPFEntityLoaderBT is null.
	/// </summary>
	internal unsafe static void BillTrackerDeleteTxnCompleted(BillTrackerViewModel* viewModel)
	{
		if (WPFEntityLoaderFactory.WPFEntityLoaderBT != null)
		{
			WPFEntityLoaderFactory.WPFEntityLoaderBT.DeleteTxnCompleted();
		}
	}

	
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ExpenseTrackerHandle* AssignExpenseTrackerHandle(ExpenseTrackerHandle* handle, QBExpenseTrackerViewModelEvent target)
	{
		// The struct's first 8 bytes hold the GCHandle value written by InitExpenseTrackerHandle.
		// Converting a zero IntPtr back to a GCHandle throws InvalidOperationException, so the
		// handle must be initialized and not yet freed. Setting Target keeps the same handle, so
		// native code holding the struct reaches the new event target without the struct being
		// rewritten.
		IntPtr ptr = new IntPtr(*(long*)handle);
		GCHandle gchandle = (GCHandle)ptr;
		gchandle.Target = target;
		return handle;
	}

	
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeExpenseTrackerHandle(ExpenseTrackerHandle* handle)
	{
		// Frees the handle first and then zeroes the slot. After that, a second free or a later
		// assign meets the zero value in the GCHandle conversion and throws.
		IntPtr ptr = new IntPtr(*(long*)handle);
		GCHandle gchandle = (GCHandle)ptr;
		gchandle.Free();
		*(long*)handle = 0L;
	}

	
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static ExpenseTrackerHandle* InitExpenseTrackerHandle(ExpenseTrackerHandle* handle)
	{
		// Allocates a normal GCHandle whose target is null and stores its IntPtr as a 64-bit value
		// in the struct. AssignExpenseTrackerHandle fills in the target later, and
		// FreeExpenseTrackerHandle releases the handle.
		IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
		*(long*)handle = (long)ptr.ToPointer();
		return handle;
	}

	
	/// <summary>
	/// None of the three ExpenseTrackerWindow methods writes to the struct or reads other; each
	/// returns self as passed.
	/// </summary>
	internal unsafe static ExpenseTrackerWindow* CopyExpenseTrackerWindow(ExpenseTrackerWindow* self, ExpenseTrackerWindow* other)
	{
		return self;
	}

	
	internal unsafe static ExpenseTrackerWindow* AssignExpenseTrackerWindow(ExpenseTrackerWindow* self, ExpenseTrackerWindow* other)
	{
		return self;
	}

	
	internal unsafe static ExpenseTrackerWindow* InitExpenseTrackerWindow(ExpenseTrackerWindow* self)
	{
		return self;
	}

	
	/// <summary>
	/// Builds a bridge from the parent and the given rectangle, records the parent in the
	/// repository singleton, shows a new tracker view and reports the panel as running. The handle
	/// returned is the bridge's host window, not the parent that was passed in.
	/// </summary>
	internal unsafe static HWND__* ShowExpenseTracker(HWND__* parent, int x, int y, int width, int height)
	{
		IntPtr intPtr = new IntPtr((void*)parent);
		QB2WPFBridge qb2WPFBridge = new QB2WPFBridge(intPtr, x, y, width, height);
		IntPtr intPtr2 = new IntPtr((void*)parent);
		// QBParent is set before the view is created and shown on the next line, so it already
		// holds the parent when QBExpenseTrackerView is constructed.
		QBExpenseTrackerDataRepository.Instance.QBParent = intPtr2;
		qb2WPFBridge.Show(new QBExpenseTrackerView());
		// Only this method and SetExpenseTrackerRunning write cbf, and IsExpenseTrackerRunning
		// returns it. The flag stays true until the host code clears it.
		Module1.cbf = true;
		IntPtr hostWnd = qb2WPFBridge.GetHostWnd();
		return (HWND__*)((void*)hostWnd);
	}

	
	internal unsafe static void SetExpenseTrackerRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
	{
		Module1.cbf = isRunning;
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsExpenseTrackerRunning()
	{
		return Module1.cbf;
	}

	
	internal unsafe static MergeVendorsWindow* CopyMergeVendorsWindow(MergeVendorsWindow* self, MergeVendorsWindow* other)
	{
		return self;
	}

	
	internal unsafe static MergeVendorsWindow* AssignMergeVendorsWindow(MergeVendorsWindow* self, MergeVendorsWindow* other)
	{
		return self;
	}

	
	internal unsafe static MergeVendorsWindow* InitMergeVendorsWindow(MergeVendorsWindow* self)
	{
		return self;
	}

	
	/// <summary>
	/// Any exception from launching the window is caught and dropped, so a failed launch returns
	/// normally and nothing is logged.
	/// </summary>
	internal unsafe static void LaunchMergeVendors()
	{
		try
		{
			LaunchMergeVendorsWindow.LaunchWindow();
		}
		catch (Exception)
		{
		}
	}

	
	/// <summary>
	/// Follows the same steps as ShowExpenseTracker for the merge-vendors wizard. The parent goes
	/// into MergeVendorsDataRepository before the wizard is shown, and cbn is set instead of cbf,
	/// so the two running flags are independent.
	/// </summary>
	internal unsafe static HWND__* ShowMergeVendors(HWND__* parent, int x, int y, int width, int height)
	{
		IntPtr intPtr = new IntPtr((void*)parent);
		QB2WPFBridge qb2WPFBridge = new QB2WPFBridge(intPtr, x, y, width, height);
		IntPtr intPtr2 = new IntPtr((void*)parent);
		MergeVendorsDataRepository.Instance.QBParent = intPtr2;
		qb2WPFBridge.Show(new MergeVendorsUIWizard());
		Module1.cbn = true;
		IntPtr hostWnd = qb2WPFBridge.GetHostWnd();
		return (HWND__*)((void*)hostWnd);
	}

	
	internal unsafe static void SetMergeVendorsRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
	{
		Module1.cbn = isRunning;
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMergeVendorsRunning()
	{
		return Module1.cbn;
	}

	
	/// <summary>
	/// HomeBaseWindow keeps a window handle in its first 8 bytes, and this method returns that
	/// slot. It reads zero after InitHomeBaseWindow until AssignHomeBaseWindow copies in another
	/// struct's value.
	/// </summary>
	internal unsafe static HWND__* GetHomeBaseHandle(HomeBaseWindow* self)
	{
		return (HWND__*)(*(long*)self);
	}

	
	internal unsafe static HomeBaseWindow* AssignHomeBaseWindow(HomeBaseWindow* self, HomeBaseWindow* other)
	{
		*(long*)self = *(long*)other;
		return self;
	}

	
	internal unsafe static HomeBaseWindow* InitHomeBaseWindow(HomeBaseWindow* self)
	{
		*(long*)self = 0L;
		return self;
	}

	
	/// <summary>
	/// The view cleans up first and then the view-model singleton. The stored view is nulled last,
	/// so later refresh and registration calls see null and skip their work. A second call does
	/// nothing.
	/// </summary>
	internal static void CleanupHomeBase()
	{
		if (Globals.m_homebaseview != null)
		{
			Globals.m_homebaseview.Cleanup();
			HBUI.ViewModel.HomeBaseViewModel.Instance.Cleanup();
			Globals.m_homebaseview = null;
		}
	}

	
	/// <summary>
	/// Like the two refresh methods below, this does nothing before ShowHomeBase has stored a view
	/// or after CleanupHomeBase has cleared it.
	/// </summary>
	internal static void SetHomeBaseRegistrationStatus()
	{
		if (Globals.m_homebaseview != null)
		{
			Globals.m_homebaseview.SetRegistrationStatus();
		}
	}

	
	/// <summary>
	/// Unlike the expense and vendor panels, no running flag is set here. The new view is stored in
	/// Globals.m_homebaseview before it is shown, and a later call overwrites the stored reference
	/// with the next view.
	/// </summary>
	internal unsafe static HWND__* ShowHomeBase(HWND__* parent, int x, int y, int width, int height)
	{
		IntPtr intPtr = new IntPtr((void*)parent);
		QB2WPFBridge qb2WPFBridge = new QB2WPFBridge(intPtr, x, y, width, height);
		HomeBaseView homeBaseView = new HomeBaseView();
		Globals.m_homebaseview = homeBaseView;
		qb2WPFBridge.Show(homeBaseView);
		IntPtr hostWnd = qb2WPFBridge.GetHostWnd();
		return (HWND__*)((void*)hostWnd);
	}

	
	/// <summary>
	/// Acts only on the QBServiceManager singleton and leaves Globals.m_homebaseview in place;
	/// CleanupHomeBase handles the view separately.
	/// </summary>
	internal static void UnloadHomeBaseServices()
	{
		QBServiceManager.Instance.UnloadServices();
	}

	
	internal static void RefreshHomeBaseSignInUserName()
	{
		if (Globals.m_homebaseview != null)
		{
			Globals.m_homebaseview.RefreshSignInUserName();
		}
	}

	
	internal static void RefreshHomeBaseMyCompany()
	{
		if (Globals.m_homebaseview != null)
		{
			Globals.m_homebaseview.RefreshMyCompanyUI();
		}
	}

	
	internal unsafe static HWND__* GetHomePageInsightsHandle(HomePageInsightsWindow* self)
	{
		return (HWND__*)(*(long*)self);
	}

	
	internal unsafe static HomePageInsightsWindow* AssignHomePageInsightsWindow(HomePageInsightsWindow* self, HomePageInsightsWindow* other)
	{
		*(long*)self = *(long*)other;
		return self;
	}

	
	internal unsafe static HomePageInsightsWindow* InitHomePageInsightsWindow(HomePageInsightsWindow* self)
	{
		return self;
	}

	
	/// <summary>
	/// Refreshes every insights widget. force is passed straight to RefreshAllWidgets.
	/// </summary>
	internal static void HomePageLoad([MarshalAs(UnmanagedType.U1)] bool force, [MarshalAs(UnmanagedType.U1)] bool permissionFlag)
	{
		try
		{
			// The permissions flag is set on the repository type before the refresh, so the
			// refresh runs with the value passed in this call.
			InsightsRepository.SetPermissionsFlag(permissionFlag);
			HomePageInsights.Model.InsightsRepository.Instance.RefreshAllWidgets(force);
		}
		catch (Exception ex)
		{
			// Logs the full exception text and rethrows, so the caller still sees the failure.
			// RefreshDirtyInsightsWidgets, MarkInsightsWidgetDirty, InsightsCoFileClosed and
			// HomePageResized handle errors the same way.
			TraceMessage.Error("HomePageInsightsWindow::HomePageLoad - Error in loading homepageinsights " + ex.ToString());
			throw;
		}
	}

	
	/// <summary>
	/// When isPDFPrint is true the tab view is printed as PDF; otherwise a preview is opened. The
	/// view is fetched from InsightsViewModelFactory on each call. Failures are only logged, as in
	/// SetInsightsLeftNavStatus and InsightsCoFileOpened.
	/// </summary>
	internal static void PrintInsightsTab([MarshalAs(UnmanagedType.U1)] bool isPDFPrint)
	{
		try
		{
			if (isPDFPrint)
			{
				HomePageInsights.ViewModel.InsightsViewModelFactory.GetInsightsTabView().PrintAsPdf();
			}
			else
			{
				HomePageInsights.ViewModel.InsightsViewModelFactory.GetInsightsTabView().DoPreview();
			}
		}
		catch (Exception ex)
		{
			TraceMessage.Error("HomePageInsightsWindow::PrintInsightsTab - Error in printing homepageinsights " + ex.ToString());
		}
	}

	
	internal static void SetInsightsLeftNavStatus([MarshalAs(UnmanagedType.U1)] bool isVisible)
	{
		try
		{
			InsightsRepository.SetLeftNavStatus(isVisible);
		}
		catch (Exception ex)
		{
			TraceMessage.Error("HomePageInsightsWindow::SetLeftNavStatus " + ex.ToString());
		}
	}

	
	/// <summary>
	/// Uses the same order as HomePageLoad: permissions first, then a refresh of dirty widgets.
	/// MarkInsightsWidgetDirty marks a widget by id for this refresh.
	/// </summary>
	internal static void RefreshDirtyInsightsWidgets([MarshalAs(UnmanagedType.U1)] bool permissionFlag)
	{
		try
		{
			InsightsRepository.SetPermissionsFlag(permissionFlag);
			HomePageInsights.Model.InsightsRepository.Instance.RefreshDirtyWidgets();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("HomePageInsightsWindow::RefreshDirtyWidgets - Error in RefreshDirtyWidgets " + ex.ToString());
			throw;
		}
	}

	
	internal static void MarkInsightsWidgetDirty(int widgetId)
	{
		try
		{
			HomePageInsights.Model.InsightsRepository.Instance.MarkWidgetDirty(widgetId);
		}
		catch (Exception ex)
		{
			TraceMessage.Error("HomePageInsightsWindow::MarkWidgetDirty - Error in MarkWidgetDirty " + ex.ToString());
			throw;
		}
	}

	
	/// <summary>
	/// Opening goes through the repository type and closing through its Instance. A failure on open
	/// is only logged, while a failure on close is rethrown.
	/// </summary>
	internal static void InsightsCoFileOpened()
	{
		try
		{
			InsightsRepository.CoFileOpen();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("HomePageInsightsWindow::CoFileOpened - Error in launching homepageinsights " + ex.ToString());
		}
	}

	
	internal static void InsightsCoFileClosed()
	{
		try
		{
			HomePageInsights.Model.InsightsRepository.Instance.CoFileClose();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("HomePageInsightsWindow::CoFileClosed - Error in CoFileClosed " + ex.ToString());
			throw;
		}
	}

	
	internal static void LogInsightsTabClick(int id)
	{
		SolreTecLogger.LogInsightsTabClickInfo(id);
	}

	
	/// <summary>
	/// ccj is written only here and read only by IsHomePageInsightsRunning; no Show method in this
	/// class sets it.
	/// </summary>
	internal static void SetHomePageInsightsRunning([MarshalAs(UnmanagedType.U1)] bool isRunning)
	{
		Module1.ccj = isRunning;
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsHomePageInsightsRunning()
	{
		return Module1.ccj;
	}

	
	internal static void HomePageResized(int width, int height)
	{
		try
		{
			InsightsRepository.Instance.UpdateWpfDimensions(width, height);
		}
		catch (Exception ex)
		{
			TraceMessage.Error("HomePageInsightsWindow::HomePageResized - Error in launching homepageinsights " + ex.ToString());
			throw;
		}
	}

	
	internal unsafe static IAMHydration* CopyIAMHydration(IAMHydration* self, IAMHydration* other)
	{
		return self;
	}

	
	internal unsafe static IAMHydration* InitIAMHydration(IAMHydration* self)
	{
		return self;
	}

	
	internal unsafe static void DestroyIAMHydration(IAMHydration* self)
	{
	}

	
	/// <summary>
	/// new string copies the null-terminated native text into a managed string. The URL from
	/// Hydration is then handed to gss to be returned as a char pointer. The OAuth2 variant below
	/// differs only in the Hydration method it calls.
	/// </summary>
	internal unsafe static char* GetHydrationUrlFromIAM(char* urlParams)
	{
		return Module1.gss(Hydration.GetHydrationURLFromIAM(new string(urlParams)));
	}

	
	internal unsafe static char* GetHydrationUrlFromIAMOAuth2(char* urlParams)
	{
		return Module1.gss(Hydration.GetHydrationURLFromIAMOAuth2(new string(urlParams)));
	}

	
	internal unsafe static char* GetHydratedUrl(char* userId, char* realmId, char* targetUrl)
	{
		return Module1.gss(Core.GetHydratedURL(new string(userId), new string(realmId), new string(targetUrl)));
	}

	
	/// <summary>
	/// This overload wraps the window handle as an IntPtr and passes it to Core.GetHydratedURL
	/// ahead of the three strings.
	/// </summary>
	internal unsafe static char* GetHydratedUrl(void* windowHandle, char* userId, char* realmId, char* targetUrl)
	{
		IntPtr hWND = new IntPtr(windowHandle);
		return Module1.gss(Core.GetHydratedURL(hWND, new string(userId), new string(realmId), new string(targetUrl)));
	}

	
	/// <summary>
	/// Returns Core's int result directly. The callback function pointer goes through unchanged as
	/// an IntPtr, along with the command name.
	/// </summary>
	internal unsafe static int GetHydratedUrlAsync(char* userId, char* realmId, char* targetUrl, char* commandName, void* callbackFn)
	{
		IntPtr callbackFunc = new IntPtr(callbackFn);
		return Core.GetHydratedURLAsync(new string(userId), new string(realmId), new string(targetUrl), new string(commandName), callbackFunc);
	}

	
	internal unsafe static int GetHydratedUrlAsync(void* windowHandle, char* userId, char* realmId, char* targetUrl, char* commandName, void* callbackFn)
	{
		IntPtr callbackFunc = new IntPtr(callbackFn);
		IntPtr hWND = new IntPtr(windowHandle);
		return Core.GetHydratedURLAsync(hWND, new string(userId), new string(realmId), new string(targetUrl), new string(commandName), callbackFunc);
	}

	
	internal unsafe static IFeaturesSync* CopyFeaturesSync(IFeaturesSync* self, IFeaturesSync* other)
	{
		return self;
	}

	
	internal unsafe static IFeaturesSync* InitFeaturesSync(IFeaturesSync* self)
	{
		return self;
	}

	
	internal unsafe static void DestroyFeaturesSync(IFeaturesSync* self)
	{
	}

	
	/// <summary>
	/// The interval arrives as text and is passed on as a string together with the URL parameters
	/// and post data; nothing is parsed here.
	/// </summary>
	internal unsafe static void SetPayFeaturesSyncParams(char* urlParams, char* postData, char* interval)
	{
		PayFeaturesSync.PayFeaturesSync.SetHttpWebRequestParams(new string(urlParams), new string(postData), new string(interval));
	}

	
	internal static void FreePayFeaturesSyncResources()
	{
		PayFeaturesSync.PayFeaturesSync.FreeAllResources();
	}

	
	internal unsafe static ProductRegistration* CopyProductRegistration(ProductRegistration* self, ProductRegistration* other)
	{
		return self;
	}

	
	internal unsafe static ProductRegistration* AssignProductRegistration(ProductRegistration* self, ProductRegistration* other)
	{
		return self;
	}

	
	internal unsafe static ProductRegistration* InitProductRegistration(ProductRegistration* self)
	{
		return self;
	}

	
	internal unsafe static int ActivateProduct()
	{
		return RegistrationMgr.ActivateProduct();
	}

	
	/// <summary>
	/// Returns 0 when the migration check passes and activation succeeds, 2 when the check passes
	/// but activation fails, and 1 when the check fails. For example, a rejected license/eoc pair
	/// returns 1 and skips activation entirely.
	/// </summary>
	internal unsafe static int ValidateMigrationLicense(char* licenseNumber, char* eoc)
	{
		string text = new string(licenseNumber);
		int result;
		if (ValidationHelper.CanProceedForMigration(text, new string(eoc)))
		{
			// ActivateQB receives the license number but not eoc.
			if (ValidationHelper.ActivateQB(text))
			{
				result = 0;
			}
			else
			{
				result = 2;
			}
		}
		else
		{
			result = 1;
		}
		return result;
	}

	
	internal unsafe static IPDFact* CopyIPDFact(IPDFact* self, IPDFact* other)
	{
		return self;
	}

	
	internal unsafe static IPDFact* InitIPDFact(IPDFact* self)
	{
		return self;
	}

	
	internal unsafe static void DestroyIPDFact(IPDFact* self)
	{
	}

	
	/// <summary>
	/// Calls the test method with no arguments. InvokeFactEngineAPIMethod already logs a missing
	/// assembly and catches its own lookup and invocation errors, so this catch only logs
	/// exceptions that escape it.
	/// </summary>
	internal static void TestFactEngineLoad()
	{
		Exception ex = null;
		try
		{
			Module1.InvokeFactEngineAPIMethod(IPDFactConstants.AssemblyName, IPDFactConstants.TypeName, IPDFactConstants.CmdTestMethodName, null);
		}
		catch (Exception ex2)
		{
			ex = ex2;
			TraceMessage.Error("FeaturesInterop IPDFactInterop.cpp: Exception occurs while loading FactsEngine.API.dll " + ex.ToString());
		}
	}

	
	/// <summary>
	/// Builds a string-to-string map describing the current state, then passes it to the facts
	/// engine's notify method by reflection. Every exception is logged and none reaches the caller.
	/// </summary>
	internal unsafe static void InvokeNotifyQBStatus([MarshalAs(UnmanagedType.U1)] bool optInStatus, [MarshalAs(UnmanagedType.U1)] bool cfOpen, [MarshalAs(UnmanagedType.U1)] bool serverMode, [MarshalAs(UnmanagedType.U1)] bool controlledRelease, [MarshalAs(UnmanagedType.U1)] bool ipdFactsEnabledForMultiUser)
	{
		Exception ex = null;
		try
		{
			// The connection string makes a round trip: GetDbConnectionString returns it through
			// gss as a char pointer, and it is copied back into a managed string here.
			string text2 = new string(Module1.GetDbConnectionString());
			// Multi-user mode comes from ProxyToQb, not from the parameters.
			// ipdFactsEnabledForMultiUser is stored separately under its own key.
			bool flag = Module1.IsMultiUserMode();
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// The API version is written as the string "1", formatted with the invariant culture.
			dictionary.Add(IPDFactConstants.APIVersionString, string.Format(CultureInfo.InvariantCulture, "{0}", 1));
			dictionary.Add(IPDFactConstants.ConnectionString, text2);
			string value;
			// Each flag is stored as the lowercase text "true" or "false", so the map holds only
			// strings. For example, optInStatus false and cfOpen true give "false" and "true"
			// under their two keys.
			if (optInStatus)
			{
				value = "true";
			}
			else
			{
				value = "false";
			}
			dictionary.Add(IPDFactConstants.OptInStatus, value);
			string value2;
			if (cfOpen)
			{
				value2 = "true";
			}
			else
			{
				value2 = "false";
			}
			dictionary.Add(IPDFactConstants.CFOpen, value2);
			string value3;
			if (flag)
			{
				value3 = "true";
			}
			else
			{
				value3 = "false";
			}
			dictionary.Add(IPDFactConstants.MultiUserMode, value3);
			string value4;
			if (serverMode)
			{
				value4 = "true";
			}
			else
			{
				value4 = "false";
			}
			dictionary.Add(IPDFactConstants.ServerMode, value4);
			string value5;
			if (controlledRelease)
			{
				value5 = "true";
			}
			else
			{
				value5 = "false";
			}
			dictionary.Add(IPDFactConstants.ControlledRelease, value5);
			string value6;
			if (ipdFactsEnabledForMultiUser)
			{
				value6 = "true";
			}
			else
			{
				value6 = "false";
			}
			dictionary.Add(IPDFactConstants.IPDFactsEnabledForMultiUser, value6);
			// The whole map is the single argument of the invoked method. A target with a
			// different parameter count makes Invoke throw, and that exception is caught and
			// logged in InvokeFactEngineAPIMethod.
			object[] array = new object[]
			{
				dictionary
			};
			Module1.InvokeFactEngineAPIMethod(IPDFactConstants.AssemblyName, IPDFactConstants.TypeName, IPDFactConstants.MethodName, array);
		}
		catch (Exception ex2)
		{
			ex = ex2;
			TraceMessage.Error("Error in IPDFact::InvokeNotifyQBStatus " + ex.ToString());
		}
	}

	
	/// <summary>
	/// Creates a new ProxyToQb on each call, and IsMultiUserMode below does the same.
	/// </summary>
	internal unsafe static char* GetDbConnectionString()
	{
		return Module1.gss(new ProxyToQb().GetDbConnectionString());
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMultiUserMode()
	{
		return new ProxyToQb().IsMultiUserMode();
	}

	
	/// <summary>
	/// Resolves the assembly file, loads it, finds the type and method by name and invokes the
	/// method as a static method. A missing file is logged as info; any other failure is logged as
	/// an error and not rethrown.
	/// </summary>
	internal static void InvokeFactEngineAPIMethod(string assemblyName, string typeName, string methodName, object[] methodParameters)
	{
		try
		{
			// The file is looked up beside the executing assembly. For example, an assembly in dir
			// with assemblyName X.dll resolves to dir\X.dll.
			string text = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), assemblyName);
			if (!File.Exists(text))
			{
				TraceMessage.Info(string.Format("FeaturesInterop IPDFactInterop.cpp: Unable to find assembly {0} with path:{1}", assemblyName, text));
			}
			else
			{
				// GetType returns null for an unknown type name, and GetMethod returns null for an
				// unknown name or throws when the name is overloaded. The resulting exceptions
				// reach the catch below, as do exceptions from the target method, which arrive
				// wrapped in TargetInvocationException.
				Type type = Assembly.LoadFile(text).GetType(typeName);
				MethodInfo method = type.GetMethod(methodName);
				method.Invoke(null, methodParameters);
			}
		}
		catch (Exception ex)
		{
			// The four entries fill placeholders {0} to {3} in order: type, method, assembly, then
			// exception text.
			object[] array = new object[4];
			array[0] = typeName;
			array[1] = methodName;
			array[2] = assemblyName;
			array[3] = ex.ToString();
			TraceMessage.Error(string.Format("FeaturesInterop IPDFactInterop.cpp: Exception invoking {0}.{1} in assembly {2}; Error:{3}", array));
		}
	}

	
	internal unsafe static std.ContainerIteratorPtr* CopyContainerIteratorPtr(std.ContainerIteratorPtr* self, std.ContainerIteratorPtr* right)
	{
		Module1.ijc((std.ContainerBase*)self, (std.ContainerBase*)right);
		return self;
	}

	
	/// <summary>
	/// Reads the pointer held in the header's first 8 bytes and passes it to gpe with a count of 1
	/// and the same 96 that AllocateNodes passes to gpd.
	/// </summary>
	internal unsafe static void FreeListHeadNode(std.ListHeader* self)
	{
		Module1.gpe((void*)(*(long*)self), 1UL, 96UL);
	}

	
	/// <summary>
	/// The header, allocator, link and iterator views of a ListHeader all share its address; these
	/// accessors only change the pointer type.
	/// </summary>
	internal unsafe static std.ListNodePtr** GetListHeaderNodeSlot(std.ListHeader* self)
	{
		return (std.ListNodePtr**)self;
	}

	
	internal unsafe static std.NodeAllocator* GetListHeaderAllocator(std.ListHeader* self)
	{
		return (std.NodeAllocator*)self;
	}

	
	internal unsafe static void FreeListNode(std.ListHeader* self, std.ListNodePtr* node)
	{
		Module1.gpe((void*)node, 1UL, 96UL);
	}

	
	internal unsafe static std.ListIterator* GetContainerIterator(std.ContainerBase* self, std.ListIterator* iterator)
	{
		return iterator;
	}

	
	/// <summary>
	/// Copies the container's first 8 bytes into the holder, so both end up holding the same
	/// pointer value.
	/// </summary>
	internal unsafe static std.IteratorHolder* GetContainerFirst(std.ContainerBase* self, std.IteratorHolder* holder)
	{
		*(long*)holder = *(long*)self;
		return holder;
	}

	
	internal unsafe static std.ListRoot* GetListBaseRoot(std.ListBase* self)
	{
		return (std.ListRoot*)self;
	}

	
	internal unsafe static std.NodeAllocator* GetListRootAllocator(std.ListRoot* self)
	{
		return (std.NodeAllocator*)self;
	}

	
	/// <summary>
	/// Stores node as the holder's 8-byte value and does not read list. ZeroStdMi and ZeroStdMu do
	/// the same for their own types.
	/// </summary>
	internal unsafe static std.IteratorHolder* InitIteratorHolder(std.IteratorHolder* self, std.ListNodePtr* node, std.ListNodeLink* list)
	{
		*(long*)self = (long)node;
		return self;
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsDiffer(std.StdBufferSource* self, std.StdBufferSource* right)
	{
		// Compares only the first 8 bytes of each struct. Two sources holding the same node
		// pointer are therefore equal whatever the rest of the struct contains.
		return *(long*)self != *(long*)right;
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsEqual(std.StdBufferSource* self, std.StdBufferSource* right)
	{
		return *(long*)self == *(long*)right;
	}

	
	/// <summary>
	/// Mirrors AllocateNodes: the same 96 argument, with the caller's count passed through to gpe.
	/// </summary>
	internal unsafe static void DeallocateNodes(std.NodeAllocator* self, std.ListNodePtr* ptr, ulong count)
	{
		Module1.gpe((void*)ptr, count, 96UL);
	}

	
	internal unsafe static std.ListNodeLink* GetListHeaderLink(std.ListHeader* self)
	{
		return (std.ListNodeLink*)self;
	}

	
	internal unsafe static std.ListIterator* GetListHeaderIterator(std.ListHeader* self)
	{
		return (std.ListIterator*)self;
	}

	
	internal unsafe static std.ListIterator* AsListHeaderIterator(std.ListHeader* self)
	{
		return (std.ListIterator*)self;
	}

	
	internal unsafe static void ExchangeListHeader(std.ListHeader* self, std.ListHeader* right)
	{
	}

	
	/// <summary>
	/// Overwrites the header's first 8 bytes with the value ikm returns for this header.
	/// </summary>
	internal unsafe static void ResetListHeader(std.ListHeader* self)
	{
		*(long*)self = (long)Module1.ikm(self);
	}

	
	internal unsafe static std.ListNodePtr** GetNodeNextSlot(std.ListNodePtr* node)
	{
		return (std.ListNodePtr**)node;
	}

	
	/// <summary>
	/// Dereferences the pointer stored in the container. The slot returned is at offset 0 of the
	/// node it points to; GetContainerNextSlot and GetContainerPrevSlot return offsets 8 and 16.
	/// </summary>
	internal unsafe static std.ListNodePtr** GetContainerHeadSlot(std.ContainerBase* self)
	{
		return (std.ListNodePtr**)(*(long*)self);
	}

	
	internal unsafe static std.ListNodePtr* GetNodeBaseNode(std.NodeBase* self)
	{
		return (std.ListNodePtr*)(*(long*)self);
	}

	
	internal unsafe static std.ListIterator* GetListBaseIterator(std.ListBase* self)
	{
		return (std.ListIterator*)self;
	}

	
	internal unsafe static std.ListIterator* AsListBaseIterator(std.ListBase* self)
	{
		return (std.ListIterator*)self;
	}

	
	internal unsafe static std.ListNodeLink* GetListRootLink(std.ListRoot* self)
	{
		return (std.ListNodeLink*)self;
	}

	
	internal unsafe static std.StdBufferSource* DestroyBufferSource(std.StdBufferSource* self)
	{
		Module1.ikx((std.NodeBase*)self);
		return self;
	}

	
	internal unsafe static std.StdBufferSource* ZeroStdMi(std.StdBufferSource* self, std.ListNodePtr* node, std.ListNodeLink* list)
	{
		*(long*)self = (long)node;
		return self;
	}

	
	internal unsafe static std.ListNodePtr** AsNodeSlot(std.ListNodePtr* node)
	{
		return (std.ListNodePtr**)node;
	}

	
	internal unsafe static void DeallocateBlockNodes(std.BlockAllocator* self, std.ListNodePtr* ptr, ulong count)
	{
		Module1.gpe((void*)ptr, count, 96UL);
	}

	
	internal unsafe static std.ListNodePtr** AsListHeaderNodeSlot(std.ListHeader* self)
	{
		return (std.ListNodePtr**)self;
	}

	
	internal unsafe static std.ListNodePtr** GetContainerNextSlot(std.ContainerBase* self)
	{
		// The offset is added to the stored address as a long. A stored value of 0x1000 gives
		// 0x1008 here and 0x1010 from GetContainerPrevSlot.
		return (std.ListNodePtr**)(*(long*)self + 8L);
	}

	
	internal unsafe static std.ListNodePtr** GetContainerPrevSlot(std.ContainerBase* self)
	{
		return (std.ListNodePtr**)(*(long*)self + 16L);
	}

	
	internal unsafe static std.NodeBase* ZeroStdMu(std.NodeBase* self, std.ListNodePtr* node, std.ListNodeLink* list)
	{
		*(long*)self = (long)node;
		return self;
	}

	
	/// <summary>
	/// Calls gpd with count, 96 and true and reinterprets the result as a node pointer.
	/// DeallocateNodes and DeallocateBlockNodes pass a count back to gpe with the same 96.
	/// </summary>
	internal unsafe static std.ListNodePtr* AllocateNodes(std.NodeAllocator* self, ulong count)
	{
		return (std.ListNodePtr*)Module1.gpd(count, 96UL, true);
	}

	
	internal unsafe static std.ListNodeLink* AsListHeaderLink(std.ListHeader* self)
	{
		return (std.ListNodeLink*)self;
	}

	
	internal unsafe static std.ListRoot* AsListBaseRoot(std.ListBase* self)
	{
		return (std.ListRoot*)self;
	}

	
	internal unsafe static std.ListNodeLink* AsListRootLink(std.ListRoot* self)
	{
		return (std.ListNodeLink*)self;
	}

	
	internal unsafe static std.ListNodePtr* AllocateBlockNodes(std.BlockAllocator* self, ulong count)
	{
		return (std.ListNodePtr*)Module1.gpd(count, 96UL, true);
	}

	
	internal unsafe static std.ContainerIteratorPtr* ForwardContainerIteratorPtr(std.ContainerIteratorPtr* arg)
	{
		return arg;
	}

	
	internal unsafe static std.NodeAllocator* ForwardNodeAllocator(std.NodeAllocator* arg)
	{
		return arg;
	}

	
	internal unsafe static std.ContainerBase* ForwardContainerBase(std.ContainerBase* arg)
	{
		return arg;
	}

	
	/// <summary>
	/// Swaps the two 64-bit values through a temporary. Reading and writing them as long keeps the
	/// exact bit pattern, even above long.MaxValue.
	/// </summary>
	internal unsafe static void SwapValues(ulong* left, ulong* right)
	{
		ulong num = (ulong)(*(long*)left);
		*(long*)left = *(long*)right;
		*(long*)right = (long)num;
	}

	
	internal unsafe static std.ListNodePtr** ForwardNodeSlot(std.ListNodePtr** val)
	{
		return val;
	}

	
	internal unsafe static void DestroyNodeSlot(std.NodeAllocator* self, std.ListNodePtr** ptr)
	{
	}

	
	internal unsafe static void SwapListIterators(std.ListIterator* left, std.ListIterator* right)
	{
	}

	
	internal unsafe static void SwapNodeSlots(std.ListNodePtr** left, std.ListNodePtr** right)
	{
		std.ListNodePtr* ptr = *left;
		*left = *right;
		*right = ptr;
	}

	
	internal unsafe static void SwapBytes(sbyte* left, sbyte* right)
	{
		sbyte b = *left;
		*left = *right;
		*right = b;
	}

	
	internal unsafe static std.BlockPtr* ForwardBlockPtr(std.BlockPtr* val)
	{
		return val;
	}

	
	/// <summary>
	/// DestroyBlock, DestroyBlockWithAllocator and ReleaseBlockWithAllocator all pass the block to
	/// imy with 0 and never read the allocator argument.
	/// </summary>
	internal unsafe static void DestroyBlock(std.NodeAllocator* self, std.BlockPtr* ptr)
	{
		Module1.imy(ptr, 0U);
	}

	
	/// <summary>
	/// A null destination skips the write, and value is then not read at all.
	/// ConstructBlockNodeSlot and InitBlockNodeSlot use the same guard.
	/// </summary>
	internal unsafe static void ConstructNodeSlot(std.NodeAllocator* self, std.ListNodePtr** ptr, std.ListNodePtr** value)
	{
		if (ptr != null)
		{
			*(long*)ptr = *(long*)value;
		}
	}

	
	internal unsafe static void ExchangeListIterators(std.ListIterator* left, std.ListIterator* right)
	{
	}

	
	internal unsafe static void ExchangeNodeSlots(std.ListNodePtr** left, std.ListNodePtr** right)
	{
		std.ListNodePtr* ptr = *left;
		*left = *right;
		*right = ptr;
	}

	
	internal unsafe static std.KeyHolder* ForwardKeyHolder(std.KeyHolder* arg)
	{
		return arg;
	}

	
	internal unsafe static std.NodeAllocator* PassNodeAllocator(std.NodeAllocator* arg)
	{
		return arg;
	}

	
	internal unsafe static ulong* ForwardSize(ulong* arg)
	{
		return arg;
	}

	
	internal unsafe static void DestroyBlockNodeSlot(std.BlockAllocator* allocator, std.ListNodePtr** ptr)
	{
	}

	
	internal unsafe static std.ListIterator* ForwardListIterator(std.ListIterator* arg)
	{
		return arg;
	}

	
	internal unsafe static std._Zero_then_variadic_args_t* ForwardZeroArgs(std._Zero_then_variadic_args_t* arg)
	{
		return arg;
	}

	
	internal unsafe static sbyte* ForwardSByte(sbyte* arg)
	{
		return arg;
	}

	
	internal unsafe static void DestroyBlockWithAllocator(std.BlockAllocator* allocator, std.BlockPtr* ptr)
	{
		Module1.imy(ptr, 0U);
	}

	
	internal unsafe static std.ListNodePtr** PassNodeSlot(std.ListNodePtr** arg)
	{
		return arg;
	}

	
	internal unsafe static void ConstructBlockNodeSlot(std.BlockAllocator* allocator, std.ListNodePtr** ptr, std.ListNodePtr** value)
	{
		if (ptr != null)
		{
			*(long*)ptr = *(long*)value;
		}
	}

	
	internal unsafe static std.NodeAllocator* GetNodeAllocator(std.NodeAllocator* self)
	{
		return self;
	}

	
	internal unsafe static std.BlockAllocator* GetBlockAllocator(std.BlockAllocator* self)
	{
		return self;
	}

	
	internal unsafe static std.ListIterator* PassListIterator(std.ListIterator* arg)
	{
		return arg;
	}

	
	internal unsafe static std.ListNodePtr** KeepNodeSlot(std.ListNodePtr** arg)
	{
		return arg;
	}

	
	internal unsafe static std._One_then_variadic_args_t* ForwardOneArgs(std._One_then_variadic_args_t* arg)
	{
		return arg;
	}

	
	internal unsafe static void DestroyAllocatorNodeSlot(std.BlockAllocator* self, std.ListNodePtr** ptr)
	{
	}

	
	internal unsafe static void ReleaseBlockWithAllocator(std.BlockAllocator* self, std.BlockPtr* ptr)
	{
		Module1.imy(ptr, 0U);
	}

	
	internal unsafe static void InitBlockNodeSlot(std.BlockAllocator* self, std.ListNodePtr** ptr, std.ListNodePtr** value)
	{
		if (ptr != null)
		{
			*(long*)ptr = *(long*)value;
		}
	}

	
	internal unsafe static std.IteratorHolder* ReleaseIteratorHolder(std.IteratorHolder* self)
	{
		Module1.ini((std.NodeBase*)self);
		return self;
	}

	
	internal unsafe static std.NodeAllocator* CopyNodeAllocator(std.NodeAllocator* self, std.NodeAllocator* right)
	{
		return self;
	}

	
	internal unsafe static void ReleaseListNode(std.ListHeader* self, std.ListNodePtr* node)
	{
		Module1.gpe((void*)node, 1UL, 96UL);
	}

	
	/// <summary>
	/// Reinterprets the block pointer as an AlertName at the same address; self is not read.
	/// </summary>
	internal unsafe static std.AlertName* GetAlertName(std.ContainerBase* self, std.BlockPtr* val)
	{
		return (std.AlertName*)val;
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareAlertNames(std.ListIterator* self, std.AlertName* left, std.AlertName* right)
	{
		// Returns true only when iiz gives a negative result. Equal names return false in both
		// orders, so this works as a strict less-than. AlertNameLess below is the same comparison
		// without the unread self.
		return Module1.iiz(left, right) < 0;
	}

	
	internal unsafe static std.StdBufferSource* OrphanBufferSource(std.StdBufferSource* self)
	{
		Module1.ini((std.NodeBase*)self);
		return self;
	}

	
	[SpecialName]
	internal unsafe static std.BlockAllocator* CopyBlockAllocator(std.BlockAllocator* self, std.BlockAllocator* other)
	{
		return self;
	}

	
	/// <summary>
	/// Skips the ioc call when the destination is null, the same guard the node-slot constructors
	/// use.
	/// </summary>
	internal unsafe static void ConstructKeyHolder(std.NodeAllocator* self, std.BlockPtr* ptr, std.KeyHolder* value)
	{
		if (ptr != null)
		{
			Module1.ioc(ptr, value);
		}
	}

	
	internal unsafe static std.BlockPtr* PassBlockPtr(std.BlockPtr* arg)
	{
		return arg;
	}

	
	internal unsafe static std.AlertName* AsAlertName(std.BlockPtr* val)
	{
		return (std.AlertName*)val;
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AlertNameLess(std.AlertName* left, std.AlertName* right)
	{
		return Module1.iiz(left, right) < 0;
	}

	
	/// <summary>
	/// The four max-size methods here return this same constant; change them together so they stay
	/// equal.
	/// </summary>
	internal unsafe static ulong GetContainerMaxSize(std.ContainerBase* self)
	{
		return 192153584101141162UL;
	}

	
	internal unsafe static ulong GetAllocatorMaxSize(std.NodeAllocator* self, std._Nil nil)
	{
		return 192153584101141162UL;
	}

	
	internal unsafe static std.NodeAllocator* AsListHeaderAllocator(std.ListHeader* self)
	{
		return (std.NodeAllocator*)self;
	}

	
	internal unsafe static std.NodeAllocator* AsListRootAllocator(std.ListRoot* self)
	{
		return (std.NodeAllocator*)self;
	}

	
	internal unsafe static ulong GetBlockMaxSize(std.BlockAllocator* allocator)
	{
		return 192153584101141162UL;
	}

	
	internal unsafe static ulong GetBlockAllocatorMaxSize(std.BlockAllocator* self)
	{
		return 192153584101141162UL;
	}

	
	internal unsafe static void ConstructBlockKeyHolder(std.BlockAllocator* allocator, std.BlockPtr* ptr, std.KeyHolder* value)
	{
		if (ptr != null)
		{
			Module1.ioc(ptr, value);
		}
	}

	
	/// <summary>
	/// Returns node unchanged and reads neither self nor the third argument.
	/// </summary>
	internal unsafe static std.ListNodePtr* UnfancyNode(std.ContainerBase* self, std.ListNodePtr* node, std.BlockPtr* unused)
	{
		return node;
	}

	
	internal unsafe static std.IteratorHolder* ForwardIteratorHolder(std.IteratorHolder* arg)
	{
		return arg;
	}

	
	internal unsafe static bool* ForwardBool(bool* arg)
	{
		return arg;
	}

	
	internal unsafe static std.IteratorHolder* PassIteratorHolder(std.IteratorHolder* arg)
	{
		return arg;
	}

	
	internal unsafe static void InitBlockKeyHolder(std.BlockAllocator* self, std.BlockPtr* ptr, std.KeyHolder* value)
	{
		if (ptr != null)
		{
			Module1.ioc(ptr, value);
		}
	}

	
	/// <summary>
	/// IPNReconcileFormWindow has the same layout as HomeBaseWindow: the window handle sits in the
	/// first 8 bytes, read here and copied by the Assign method below.
	/// </summary>
	internal unsafe static HWND__* GetIPNReconcileHandle(IPNReconcileFormWindow* self)
	{
		return (HWND__*)(*(long*)self);
	}

	
	internal unsafe static IPNReconcileFormWindow* AssignIPNReconcileFormWindow(IPNReconcileFormWindow* self, IPNReconcileFormWindow* other)
	{
		*(long*)self = *(long*)other;
		return self;
	}

	
	internal unsafe static IPNReconcileFormWindow* InitIPNReconcileFormWindow(IPNReconcileFormWindow* self)
	{
		return self;
	}
}
