using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;
using System.Security;
using System.Windows;
using ATL;
using ROAHelper.Model;
using ROAHelper.Utils;
using ManagedCommon.Utils.Tracing;
using std;
using ManagedCommon.UserControls;
internal partial class Module1
{
	// Global Search
	internal static unsafe void StartSearchIndexer(SearchIndex* self, char* companyFileName)
	{
		// The native self pointer is not read; only the path string is converted and handed to the
		// indexer.
		string companyFile;
		companyFile = new string(companyFileName);
		QBSearchIndexer.QBSearchIndexer.StartIndexer(companyFile);
	}

	/// <summary>
	/// Returns self unchanged without reading other.
	/// </summary>
	internal static unsafe RemindersWindow* AssignRemindersWindow(RemindersWindow* self, RemindersWindow* other)
	{
		return self;
	}

	internal static unsafe RemindersWindow* AssignRemindersWindowAlt(RemindersWindow* self, RemindersWindow* other)
	{
		return self;
	}

	internal static unsafe RemindersWindow* ReturnRemindersWindow(RemindersWindow* self)
	{
		return self;
	}

	// Sidebar
	internal static unsafe HWND__* CreateBridgeWindow(HWND__* parent, int x, int y, int width, int height, char* dataStr)
	{
		// The bridge is created as a child of the native parent window at the given position and
		// size, then the expander control built from dataStr is shown inside it. The handle
		// returned to native code is the bridge's host window, not the parent.
		string strValue;
		Intuit.QBWindows.QB2WPFBridge iQB2WPFBridge;
		IntPtr intPtrParent;
		IntPtr intPtrProcessId;
		UIElement controlObj;
		intPtrParent = new IntPtr(parent);
		iQB2WPFBridge = new Intuit.QBWindows.QB2WPFBridge(intPtrParent, x, y, width, height);
		strValue = new string(dataStr);
		// CreateExpanderControl returns an untyped object, so the cast to UIElement throws
		// InvalidCastException if it builds anything else, before any window is shown.
		controlObj = (UIElement)FEATURES.CreateExpanderControl(strValue);
		iQB2WPFBridge.Show(controlObj);
		// Despite its name, intPtrProcessId holds the host window handle, which is converted back
		// to a native HWND pointer for the caller.
		intPtrProcessId = iQB2WPFBridge.GetHostWnd();
		return (HWND__*)intPtrProcessId.ToPointer();
	}

	internal static void HandleBubbleRect(int bubbleId, int rectPtr)
	{
	}

	// Update Expander Header with Missing Reminder Value
	internal static unsafe void SetExpanderHeader(char* dataStr)
	{
		string strValue;
		// The header text is pushed to FEATURES directly, so the update does not depend on which
		// sidebar window created the expander.
		strValue = new string(dataStr);
		FEATURES.UpdateExpanderHeader(strValue);
	}

	internal static unsafe NativeAssignable* PassThroughStdLh(NativeAssignable* self)
	{
		return self;
	}

	internal static unsafe NetworkCalls* AssignNetworkCalls(NetworkCalls* self, NetworkCalls* other)
	{
		return self;
	}

	internal static unsafe NetworkCalls* AssignNetworkCallsAlt(NetworkCalls* self, NetworkCalls* other)
	{
		return self;
	}

	internal static unsafe NetworkCalls* ReturnNetworkCalls(NetworkCalls* self)
	{
		return self;
	}

	// Network Calls API
	internal static unsafe int SendNetworkCommand(NetworkCalls* self, char* webUrl, char* xmlRequest, char* requestHeaders, char* verb, int timeoutSeconds, CComBSTR* response)
	{
		// A fresh NetworkCalls instance is created per request, so NetworkCallStatus read at the
		// end belongs to this request only and no state carries over between calls.
		ManagedCommon.Utils.Network.NetworkCalls iNetworkCalls;
		string responseString;
		iNetworkCalls = new ManagedCommon.Utils.Network.NetworkCalls();
		responseString = iNetworkCalls.SendCommand(new string(webUrl), new string(xmlRequest), new string(requestHeaders), new string(verb), timeoutSeconds);
		// The managed response is converted to a native string and stored into the caller's
		// CComBSTR through AssignBstr, so the caller reads the body from response and the status
		// from the return value.
		AssignBstr(response, ToNativeString(responseString));
		return iNetworkCalls.NetworkCallStatus;
	}

	// Updates the EOC for the next version.
	internal static unsafe int SendNextVersionEoC(NetworkCalls* self, char* webUrl, char* requestHeaders, int timeoutSeconds, char* szOldEOC, CComBSTR* szNewEOC)
	{
		// Same pattern as SendNetworkCommand: the old EOC string goes out with the request and the
		// service's new EOC is written back into szNewEOC, while the call status is returned.
		ManagedCommon.Utils.Network.NetworkCalls iNetworkCalls;
		string newEocString;
		iNetworkCalls = new ManagedCommon.Utils.Network.NetworkCalls();
		newEocString = iNetworkCalls.SendCommandForNextVersionEoC(new string(webUrl), new string(requestHeaders), timeoutSeconds, new string(szOldEOC));
		AssignBstr(szNewEOC, ToNativeString(newEocString));
		return iNetworkCalls.NetworkCallStatus;
	}

	internal static unsafe int UploadFileToS3(NetworkCalls* self, char* strPresignedUrl, char* strFilePath, char* requestHeaders, int timeoutSeconds, CComBSTR* response)
	{
		ManagedCommon.Utils.Network.NetworkCalls iNetworkCalls;
		string responseString;
		iNetworkCalls = new ManagedCommon.Utils.Network.NetworkCalls();
		// The file at strFilePath is uploaded to the pre-signed URL with the given headers and
		// timeout; any response text goes back through response and the status from the same
		// instance is returned.
		responseString = iNetworkCalls.UploadFileToAWSS3UsingPreSignedUrl(new string(strPresignedUrl), new string(strFilePath), new string(requestHeaders), timeoutSeconds);
		AssignBstr(response, ToNativeString(responseString));
		return iNetworkCalls.NetworkCallStatus;
	}

	/// <summary>
	/// Works like SendNetworkCommand but also returns the HTTP status text through a second out
	/// BSTR, so callers get three results: body, status text and call status.
	/// </summary>
	internal static unsafe int SendNetworkCommandWithStatus(NetworkCalls* self, char* webUrl, char* xmlRequest, char* requestHeaders, char* verb, int timeoutSeconds, CComBSTR* response, CComBSTR* httpStatusCode)
	{
		ManagedCommon.Utils.Network.NetworkCalls iNetworkCalls;
		string responseString;
		string statusString;
		iNetworkCalls = new ManagedCommon.Utils.Network.NetworkCalls();
		responseString = iNetworkCalls.SendCommand(new string(webUrl), new string(xmlRequest), new string(requestHeaders), new string(verb), timeoutSeconds);
		AssignBstr(response, ToNativeString(responseString));
		// The status code's string form is upper-cased before it is handed back, so a named value
		// comes back in capitals, while a numeric form such as "404" is unchanged.
		statusString = iNetworkCalls.Statuscode.ToString();
		AssignBstr(httpStatusCode, ToNativeString(statusString.ToUpper()));
		return iNetworkCalls.NetworkCallStatus;
	}

	internal static unsafe std.MapIterator* CopyStdMx(ContainerIteratorPtr* self, std.MapIterator* result, AlertName* _Keyval)
	{
		// The lower-bound lookup writes its iterator into result, and the same pointer is returned
		// so the call can be chained like a returned iterator.
		LowerBoundStdMx(self, result, _Keyval);
		return result;
	}

	internal static unsafe IteratorHolder* ConstructStdMq(ContainerBase* self, IteratorHolder* result, AlertName* _Keyval)
	{
		*(void**)result = FindStdNode(self, _Keyval);
		return result;
	}

	internal static unsafe std.KeyTuple* AssignStdNj(std.KeyTuple* self, AlertName* value)
	{
		*(AlertName**)self = value;
		return self;
	}

	internal static unsafe NativeAssignable* ReturnStdLhCopy(NativeAssignable* self)
	{
		return self;
	}

	[return: MarshalAs (UnmanagedType.U1)]
	internal static unsafe bool IsLessThanStd(ContainerBase* self, AlertName* _Left, AlertName* _Right)
	{
		// The container instance is ignored; the comparison depends only on the two keys, and
		// CompareAlertNames is called with a null receiver.
		return CompareAlertNames(null, _Left, _Right);
	}

	internal static unsafe std.KeyTuple* AssignStdNjFrom(std.KeyTuple* self, AlertName* _This_arg)
	{
		*(AlertName**)self = _This_arg;
		return self;
	}

	internal static unsafe std.piecewise_construct_t* PassThroughPiecewise(std.piecewise_construct_t* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.KeyTuple* PassThroughStdNj(std.KeyTuple* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeAssignable* PassThroughStdLhAlt(NativeAssignable* _Arg)
	{
		return _Arg;
	}

	internal static unsafe StdBufferSource* ZeroStdMi(StdBufferSource* self)
	{
		*(long *)self = 0L;
		return self;
	}

	internal static unsafe NodeBase* ZeroStdMu(NodeBase* self)
	{
		*(long *)self = 0L;
		return self;
	}

	internal static unsafe NativeAssignable* PassThroughStdLhExact(NativeAssignable* self, std._Exact_args_t tag)
	{
		return self;
	}

	internal static unsafe std.KeyForwardTuple* AssignStdNk(std.KeyForwardTuple* self, AlertName* _Arg)
	{
		*(AlertName**)self = _Arg;
		return self;
	}

	internal static unsafe void ConstructStdMp(NodeAllocator* self, BlockPtr* _Ptr, std.piecewise_construct_t* piecewise, std.KeyTuple* keyArgs, NativeAssignable* valueArgs)
	{
		// The node allocator is reinterpreted as a block allocator and the piecewise key and value
		// arguments are forwarded unchanged, so both construct paths end in ConstructStdMw.
		ConstructStdMw((BlockAllocator*)self, _Ptr, piecewise, keyArgs, valueArgs);
	}

	internal static unsafe void ConstructStdMv(BlockAllocator* _Al, BlockPtr* _Ptr, std.piecewise_construct_t* piecewise, std.KeyTuple* keyArgs, NativeAssignable* valueArgs)
	{
		ConstructStdMw(_Al, _Ptr, piecewise, keyArgs, valueArgs);
	}

	internal static unsafe BlockPtr* ConstructStdMwPair(BlockPtr* self, std.piecewise_construct_t tag, std.KeyTuple* _Val1, NativeAssignable* _Val2)
	{
		// The two index sequences carry no data; default values serve only as type tags that pick
		// the overload building the pair from the key tuple and the value arguments.
		std.SecondIndexSequence secondIndices = default(std.SecondIndexSequence);
		std.FirstIndexSequence firstIndices = default(std.FirstIndexSequence);
		ConstructStdMwFromTuples(self, _Val1, _Val2, firstIndices, secondIndices);
		return self;
	}

	internal static unsafe std.KeyTuple* PassThroughStdNjAlt(std.KeyTuple* _Arg)
	{
		return _Arg;
	}

	internal static unsafe AlertName* GetStdBzFromNj(std.KeyTuple* _Tuple)
	{
		// Reads back the AlertName pointer stored in the tuple's first slot by AssignStdNj or
		// AssignStdNjFrom.
		return *(AlertName**)_Tuple;
	}

	internal static unsafe OAuth2HeaderInterop* AssignOAuth2Header(OAuth2HeaderInterop* self, OAuth2HeaderInterop* other)
	{
		return self;
	}

	[return: MarshalAs (UnmanagedType.U1)]
	internal static unsafe bool RefreshOAuth2Header(OAuth2HeaderInterop* self, sbyte* userEmailID)
	{
		string strUserEmail;
		string strInputValue;
		Exception exp;
		bool result;
		// exp is captured in the catch and logged after the try, so a successful refresh returns
		// the helper's result directly and any exception ends in a logged false.
		exp = null;
		strInputValue = null;
		try
		{
			// A null email pointer is turned into an empty string explicitly, so the helper always
			// receives a non-null string.
			if (userEmailID == null)
			{
				strUserEmail = string.Empty;
			}
			else
			{
				strUserEmail = new string(userEmailID);
			}
			strInputValue = strUserEmail;
			result = ROAHelper.Utils.IUSHelper.RefreshOAuth2HeaderInfo(strInputValue);
			return result;
		}
		catch (Exception e)
		{
			exp = e;
		}

		// Logging if Exceptions Happens
		if (exp != null)
		{
			TraceMessage.Error("FeaturesInterop OAuth2: Exception occurs refreshing OAuth2 Header " + exp.ToString());
		}
		// End Logging
		return false;
	}

	[return: MarshalAs (UnmanagedType.U1)]
	internal static unsafe bool ManageOAuthToken(OAuth2HeaderInterop* self, char* strOIIUser, [MarshalAs (UnmanagedType.U1)] bool bIsShowPreMFAFlag, char* strLicense, [MarshalAs (UnmanagedType.U1)] bool isPaymentId)
	{
		bool result;
		// result starts as false so a failure during conversion or inside ManageToken is reported
		// to native code as false after being logged.
		result = false;
		try
		{
			string strOIIEmailID;
			string strLicenseID;
			strOIIEmailID = new string(strOIIUser);
			strLicenseID = new string(strLicense);
			result = ROAHelper.Utils.ManageOAuthToken.ManageToken(strOIIEmailID, bIsShowPreMFAFlag, strLicenseID, isPaymentId);
		}
		catch (Exception e)
		{
			TraceMessage.Error("FeaturesInterop OAuth2: Exception occurs Managing OAuth for Alert/Expiry " + e.ToString());

		}
		return result;
	}

	internal static unsafe void ResetIppLogin(OAuth2HeaderInterop* self, char* emailID)
	{
		try
		{
			// Exceptions from the reset are logged and swallowed; the native caller gets no signal
			// that the reset failed.
			SetUp.Utils.PredictTokenExpiry.ResetIPPLogin(new string(emailID));
		}
		catch (Exception exp)
		{
			TraceMessage.Error("FeaturesInterop OAuth2: Exception occurs during Reset of IPP Setting" + exp.ToString());
		}

	}

	[return: MarshalAs (UnmanagedType.U1)]
	internal static unsafe bool MigrateOAuth1ToOAuth2(OAuth2HeaderInterop* self, char* emailID, [MarshalAs (UnmanagedType.U1)] bool webregFlag, char* prevVersion, int currMajorVersion, [MarshalAs (UnmanagedType.U1)] bool bIsMigrationFlagAvailableInDB, char* nirvanaTokens)
	{
		OAuthCredentials iOAuthCred;
		// iOAuthCred stays null unless migration succeeds under the conditions below, which keeps
		// the save step from running on stale credentials.
		iOAuthCred = null;
		bool bResult;
		bResult = false;
		try
		{
			string strEmailID;
			string strVersion;
			string strNirvanaTokens;
			strEmailID = new string(emailID);
			strVersion = new string(prevVersion);
			strNirvanaTokens = new string(nirvanaTokens);
			bResult = ROAHelper.Utils.MigrateDatFile.Migrate(strEmailID, webregFlag, strVersion, currMajorVersion, bIsMigrationFlagAvailableInDB, strNirvanaTokens);
			// Credentials are saved only when migration returned true, the database has no
			// migration flag and webregFlag is false. For example, Migrate returning true with
			// bIsMigrationFlagAvailableInDB true skips the save but still returns true.
			if (bResult == true && bIsMigrationFlagAvailableInDB == false && webregFlag == false)
			{
				iOAuthCred = ROAHelper.Utils.MigrateDatFile.Instance.OAuthCreds;
				// Saving also requires credentials with a non-empty Email and AuthId. If SaveOAuth
				// throws, the exception is logged, but bResult is already true and true is still
				// returned.
				if (iOAuthCred != null && !(string.IsNullOrEmpty(iOAuthCred.Email)) && !(string.IsNullOrEmpty(iOAuthCred.AuthId)))
				{
					 SetUp.IPPAPIs.IPPOperationMgr.IPPinstance.SaveOAuth(null, iOAuthCred);
				}
			}
		}
		catch (Exception exp)
		{
			TraceMessage.Error("FeaturesInterop OAuth2: Exception occurs during Migration of OAuth1 to OAuth2 using dat file" + exp.ToString());
		}
		return bResult;
	}

	internal static unsafe void SignOutFromTokens(OAuth2HeaderInterop* self, char* offeringID, char* id)
	{
		try
		{
			string strOfferingID;
			string strId;
			strOfferingID = new string(offeringID);
			strId = new string(id);

			// Both IDs are passed through unchanged, and failures are only logged, so the caller
			// cannot tell whether sign-out took place.
			ROAHelper.Utils.IUSHelper.SignOutFromTokens(strOfferingID, strId);
		}
		catch (Exception exp)
		{
			TraceMessage.Error("FeaturesInterop OAuth2: Exception occurs during Signout" + exp.ToString());
		}

	}

	internal static unsafe char* GetEcrSubmissionStatus(OAuth2HeaderInterop* self, char* userName, char* userEmail)
	{
		char* result;
		string resultString;
		string strUserName;
		string strUserEmail;
		// This method has no try/catch, so an exception from GetECRSubmissionStatus propagates to
		// the native caller instead of being logged.
		strUserName = new string(userName);
		strUserEmail = new string(userEmail);
		resultString = ROAHelper.Utils.IUSHelper.GetECRSubmissionStatus(strUserName, strUserEmail);
		result = ToNativeString(resultString);
		return result;
	}

	internal static unsafe int ShowPreMfaExpiryMessage(OAuth2HeaderInterop* self, char* oiiUser, char* URL, [MarshalAs (UnmanagedType.U1)] bool bIsShowPreMfaFlag, int days, char* strLicense)
	{
		int result;
		string strUser;
		string strLicenseID;
		string strURL;
		strUser = new string(oiiUser);
		strURL = new string(URL);
		strLicenseID = new string(strLicense);
		// The helper's integer result is returned as is; this wrapper adds no meaning to its
		// values and catches no exceptions.
		result = ROAHelper.Utils.ShowExpiryMessage.ShowPreMFAScreenForCore(strUser, strURL, bIsShowPreMfaFlag, days, strLicenseID);
		return result;
	}

	// PaymentCenterViewModel Wrapper Start
	internal static unsafe PaymentItemWrapper* GetPaymentItemWrapper(PaymentItem* self)
	{
		// A native PaymentItem holds only a pointer to its wrapper in its first slot, and this
		// returns that pointer.
		return *(PaymentItemWrapper**)self;
	}

	internal static unsafe PaymentItemCollectionWrapper* InitPaymentItemCollectionWrapper(PaymentItemCollectionWrapper* self)
	{
		// The collection wrapper's first slot receives a GCHandle with no target;
		// SetPaymentItemsTarget must attach the managed list before any collection accessor reads
		// it.
		AllocPaymentItemsHandle((PaymentItemsHandle*)self);
		return self;
	}

	internal static unsafe void DisposePaymentCenterViewModel(PaymentCenterViewModel* self)
	{
		PaymentItemCollection* paymentItemCollectionPtr;
		// The view model's first slot points to a native PaymentItemCollection; the collection's
		// own wrapper and handle are released before the collection memory itself.
		paymentItemCollectionPtr = *(PaymentItemCollection**)self;
		if (paymentItemCollectionPtr != null)
		{
			DisposePaymentItemCollection(paymentItemCollectionPtr);
			delete(paymentItemCollectionPtr, 8UL);
		}
	}

	internal static unsafe void* DeletePaymentItemCollection(PaymentItemCollection* self, uint flags)
	{
		DisposePaymentItemCollection(self);
		// Bit 0 of flags decides whether the object's memory is also released; with flags 0 only
		// the managed handle is freed and the caller keeps the storage.
		if ((flags & 1U) != 0U)
		{
			delete(self, 8UL);
		}
		return self;
	}

	internal static unsafe void SetTotalPaymentItems(PaymentCenterViewModel* self, int value)
	{
		// self is ignored here and in the payment center accessors below; every call reads or
		// writes the single shared PaymentCenterViewModel.Instance, so all native wrappers act on
		// one view model.
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.TotalPaymentItems = value;
	}

	internal static unsafe void SetOcdableLink(PaymentCenterViewModel* self, char* displayText, char* url)
	{
		string ocDLinkDisplayText;
		string ocDLinkURL;
		ocDLinkDisplayText = new string(displayText);
		ocDLinkURL = new string(url);
		// Display text and URL are set as a pair, one after the other, on the shared instance.
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.OCDableLinkDisplayText = ocDLinkDisplayText;
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.OCDableLinkURL = ocDLinkURL;
	}

	internal static unsafe void RefreshPaymentCenter(PaymentCenterViewModel* self)
	{
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.DoViewRefresh();
	}

	internal static unsafe void SetBetaId(PaymentCenterViewModel* self, char* value)
	{
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.BetaID = new string(value);
	}

	internal static unsafe void SetEmailTemplates(PaymentCenterViewModel* self, char* fromEmail, char* overdueSubText, char* overdueTextBody, char* almostDueSubText, char* almostDueTextBody)
	{
		string sFromEmail;
		string sOverdueSubText;
		string sOverdueTextBody;
		string sAlmostDueSubText;
		string sAlmostDueTextBody;
		// All five native strings are converted first and then assigned to the shared view model's
		// overdue and almost-due subject and body properties.
		sFromEmail = new string(fromEmail);
		sOverdueSubText = new string(overdueSubText);
		sOverdueTextBody = new string(overdueTextBody);
		sAlmostDueSubText = new string(almostDueSubText);
		sAlmostDueTextBody = new string(almostDueTextBody);
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.EmailFrom = sFromEmail;
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.OverdueEmailSubject = sOverdueSubText;
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.OverdueEmailText = sOverdueTextBody;
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.AlmostOverdueEmailSubject = sAlmostDueSubText;
		PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.AlmostOverdueEmailText = sAlmostDueTextBody;
	}

	internal static unsafe char* GetEmailFrom(PaymentCenterViewModel* self)
	{
		// Each getter converts the current value of the shared instance into a new native string
		// at call time, so native code sees later managed changes on its next call.
		return ToNativeString(PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.EmailFrom);
	}

	internal static unsafe char* GetEmailCc(PaymentCenterViewModel* self)
	{
		return ToNativeString(PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.EmailCc);
	}

	internal static unsafe char* GetEmailBcc(PaymentCenterViewModel* self)
	{
		return ToNativeString(PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.EmailBcc);
	}

	internal static unsafe char* GetOverdueEmailSubject(PaymentCenterViewModel* self)
	{
		return ToNativeString(PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.OverdueEmailSubject);
	}

	internal static unsafe char* GetOverdueEmailText(PaymentCenterViewModel* self)
	{
		return ToNativeString(PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.OverdueEmailText);
	}

	internal static unsafe char* GetAlmostOverdueEmailSubject(PaymentCenterViewModel* self)
	{
		return ToNativeString(PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.AlmostOverdueEmailSubject);
	}

	internal static unsafe char* GetAlmostOverdueEmailText(PaymentCenterViewModel* self)
	{
		return ToNativeString(PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.AlmostOverdueEmailText);
	}

	internal static unsafe void DisposePaymentCenterEvents(PaymentCenterViewModelEventWrapper* self)
	{
		ViewModelEventsWrapper* viewModelEventsWrapperPtr;
		// Same two-step release as the other wrappers: free the GCHandle held in the events
		// wrapper, then release the wrapper memory.
		viewModelEventsWrapperPtr = *(ViewModelEventsWrapper**)self;
		if (viewModelEventsWrapperPtr != null)
		{
			FreeViewModelEventsHandle((ViewModelEventsHandle*)viewModelEventsWrapperPtr);
			delete(viewModelEventsWrapperPtr, 8UL);
		}
	}

	internal static unsafe void* DeleteViewModelEvents(ViewModelEventsWrapper* self, uint flags)
	{
		// Bit 0 of flags controls whether the wrapper memory is released after its handle is
		// freed; with the bit clear only the handle is released.
		FreeViewModelEventsHandle((ViewModelEventsHandle*)self);
		if ((flags & 1U) != 0U)
		{
			delete(self, 8UL);
		}
		return self;
	}

	internal static unsafe void ReleaseViewModelEvents(ViewModelEventsWrapper* self)
	{
		FreeViewModelEventsHandle((ViewModelEventsHandle*)self);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ViewModelEventsHandle* SetViewModelEventsTarget(ViewModelEventsHandle* self, ViewModelEvents t)
	{
		IntPtr handle;
		GCHandle delegateHandle;
		// The slot holds a GCHandle stored as a 64-bit value. Converting it back and setting
		// Target swaps the referenced events object without reallocating, so
		// AllocViewModelEventsHandle must have filled the slot first.
		handle = new IntPtr(*(long*)self);
		delegateHandle = (GCHandle)handle;
		delegateHandle.Target = t;

		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeViewModelEventsHandle(ViewModelEventsHandle* self)
	{
		IntPtr handle;
		GCHandle delegateHandle;
		handle = new IntPtr(*(long*)self);
		delegateHandle = (GCHandle)handle;
		// After Free the slot is zeroed so that it no longer holds a handle value; each handle
		// must be freed exactly once.
		delegateHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ViewModelEventsHandle* AllocViewModelEventsHandle(ViewModelEventsHandle* self)
	{
		IntPtr handle;
		// GCHandle.Alloc with null creates a normal handle with no target, so the native object
		// owns a stable slot that SetViewModelEventsTarget fills later.
		handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)self = handle.ToPointer();

		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe PaymentItemsHandle* SetPaymentItemsTarget(PaymentItemsHandle* self, IList<PaymentCenter.ViewModel.PaymentItem> t)
	{
		IntPtr handle;
		GCHandle delegateHandle;
		// Retargets the collection handle to the managed payment item list; the collection
		// accessors cast Target back to IList of PaymentItem.
		handle = new IntPtr(*(long*)self);
		delegateHandle = (GCHandle)handle;
		delegateHandle.Target = t;

		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreePaymentItemsHandle(PaymentItemsHandle* self)
	{
		IntPtr handle;
		GCHandle gcHandle;
		// Frees the list handle and clears the slot, in the same order as the other Free methods.
		handle = new IntPtr(*(long*)self);
		gcHandle = (GCHandle)handle;
		gcHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe PaymentItemsHandle* AllocPaymentItemsHandle(PaymentItemsHandle* self)
	{
		IntPtr paymentItemCollectionHandle;
		// The handle starts without a target, so GetPaymentItemsFromHandle would return null until
		// SetPaymentItemsTarget runs.
		paymentItemCollectionHandle = (IntPtr)GCHandle.Alloc(null);
		*(void**)self = paymentItemCollectionHandle.ToPointer();

		return self;
	}

	internal static unsafe HWND__* GetHostWindowHandle(PaymentCenterWindow* self)
	{
		// The payment center window's first slot holds its host HWND, which is returned directly.
		return *(HWND__**)self;
	}

	internal static unsafe PaymentCenterWindow* AssignPaymentCenterWindow(PaymentCenterWindow* self, PaymentCenterWindow* other)
	{
		*(long*)self = *(long*)other;
		return self;
	}

	internal static unsafe PaymentCenterWindow* ReturnPaymentCenterWindow(PaymentCenterWindow* self)
	{
		return self;
	}
	//integration of New HAP ID
	internal static void SetIsRunning3([MarshalAs(UnmanagedType.U1)] bool isRunning)
	{
		// isAppRunning is a static flag shared by this setter, its getter and HapIdWindowProc,
		// which clears it when the window is destroyed.
		isAppRunning = isRunning;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetIsRunning2()
	{
		return isAppRunning;
	}

	internal static IntPtr HapIdWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
	{
		// Handles two cases: on WM_DESTROY it saves RPT state and marks the app as stopped; for
		// the registered HAP ID message it writes the current HAP ID into the buffer at lParam. It
		// always returns zero and never sets handled.
		string hapId;

		// WM_DESTROY
		if (msg == 2)
		{
			// State is saved before the flag is cleared, so anything checking isAppRunning during
			// the save still sees the app running.
			SaveRPTState();
			isAppRunning = false;
		}
		else
		{
			// The message ID is fetched lazily and cached in hapIdMessage. A zero result means it
			// is not yet known, so the lookup is retried on each later message until it is
			// nonzero.
			if (0 == hapIdMessage)
			{
				hapIdMessage = GetWindowsHapIdMessage();
			}
			if ((hapIdMessage != 0) && (hapIdMessage == msg))
			{
				hapId = PaymentCenter.ViewModel.PaymentCenterViewModel.Instance.getHapID();
				if ((hapId != null) && (hapId.Length > 0))
				{
					// Only hapId.Length characters are copied and no terminator is written, so the
					// buffer at lParam must already be large enough and terminated. For example,
					// "AB12" copies 4 chars, 8 bytes.
					Marshal.Copy(hapId.ToCharArray(), 0, lParam, hapId.Length);
				}
			}
		}
		return IntPtr.Zero;
	}
	internal static void SaveRptStateNow()
	{
		// Lets native code save RPT state on demand, without waiting for WM_DESTROY.
		SaveRPTState();
	}
	#region PaymentItem Wrapper
	internal static unsafe PaymentItem* SetPaymentItemWrapper(PaymentItem* self, PaymentItemWrapper* pItem)
	{
		*(PaymentItemWrapper**)self = pItem;
		return self;
	}

	internal static unsafe void DisposePaymentItem(PaymentItem* self)
	{
		PaymentItemWrapper* paymentItemWrapperPtr;
		// Frees the managed handle held in the wrapper, then releases the wrapper; a null wrapper
		// pointer means there is nothing to release.
		paymentItemWrapperPtr = *(PaymentItemWrapper**)self;
		if (paymentItemWrapperPtr != null)
		{
			FreePaymentItemHandle((PaymentItemHandle*)paymentItemWrapperPtr);
			delete(paymentItemWrapperPtr, 8UL);
		}
	}

	internal static unsafe void* DeletePaymentItemWrapper(PaymentItemWrapper* self, uint flags)
	{
		// Bit 0 of flags selects whether the wrapper memory is released after the handle is freed.
		FreePaymentItemHandle((PaymentItemHandle*)self);
		if ((flags & 1U) != 0U)
		{
			delete(self, 8UL);
		}
		return self;
	}

	internal static unsafe void ReleasePaymentItemWrapper(PaymentItemWrapper* self)
	{
		FreePaymentItemHandle((PaymentItemHandle*)self);
	}

	internal static unsafe void SetPaymentItemTitle(PaymentItem* self, char* value)
	{
		string scTitle;
		scTitle = new string(value);
		// Two dereferences reach the managed object: the item's first slot gives the wrapper, and
		// the wrapper's first slot holds the GCHandle that GetPaymentItemFromHandle resolves. Each
		// string setter below follows this path.
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Title = scTitle;
	}

	internal static unsafe char* GetPaymentItemTitle(PaymentItem* self)
	{
		// The getters convert the managed property to a new native string on every call.
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Title);
	}

	internal static unsafe void SetPaymentItemGroupTitle(PaymentItem* self, char* value)
	{
		string scGroupTitle;
		scGroupTitle = new string(value);
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).GroupTitle = scGroupTitle;
	}

	internal static unsafe char* GetPaymentItemGroupTitle(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).GroupTitle);
	}

	internal static unsafe void SetPaymentItemSubGroupTitle(PaymentItem* self, char* value)
	{
		string scSubGroupTitle;
		scSubGroupTitle = new string(value);
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).SubGroupTitle = scSubGroupTitle;
	}

	internal static unsafe char* GetPaymentItemSubGroupTitle(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).SubGroupTitle);
	}

	internal static unsafe void SetPaymentItemName(PaymentItem* self, char* value)
	{
		string scName;
		scName = new string(value);
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Name = scName;
	}

	internal static unsafe char* GetPaymentItemName(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Name);
	}

	internal static unsafe void SetPaymentItemPhone(PaymentItem* self, char* value)
	{
		string scPhone;
		scPhone = new string(value);
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Phone = scPhone;
	}

	internal static unsafe char* GetPaymentItemPhone(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Phone);
	}

	internal static unsafe void SetPaymentItemEmail(PaymentItem* self, char* value)
	{
		string scEmail;
		scEmail = new string(value);
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Email = scEmail;
	}

	internal static unsafe char* GetPaymentItemEmail(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).Email);
	}

	internal static unsafe void SetPaymentItemTotalAmount(PaymentItem* self, char* value)
	{
		string scTotalAmount;
		scTotalAmount = new string(value);
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).TotalAmount = scTotalAmount;
	}

	internal static unsafe char* GetPaymentItemTotalAmount(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).TotalAmount);
	}

	internal static unsafe void SetPaymentItemCustRecNum(PaymentItem* self, long value)
	{
		// Numeric fields such as CustRecNum pass through as long values with no string conversion.
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).CustRecNum = value;
	}

	internal static unsafe long GetPaymentItemCustRecNum(PaymentItem* self)
	{
		long result;
		result = GetPaymentItemFromHandle(*(PaymentItemHandle**)self).CustRecNum;
		return result;
	}

	internal static unsafe void SetPaymentItemTxnNotes(PaymentItem* self, char* value)
	{
		string scTxtNotes;
		scTxtNotes = new string(value);
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).TxnNotes = scTxtNotes;
	}

	internal static unsafe char* GetPaymentItemTxnNotes(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).TxnNotes);
	}

	internal static unsafe char* GetPaymentItemEmailArgs(PaymentItem* self)
	{
		// The argument string is built by the managed item itself; this wrapper only converts the
		// result for native code.
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).GetQBCommandSendEmailArgStr());
	}

	internal static unsafe char* GetPaymentItemTextArgs(PaymentItem* self)
	{
		return ToNativeString(GetPaymentItemFromHandle(*(PaymentItemHandle**)self).GetQBCommandSendTextMessageArgStr());
	}

	internal static unsafe void AddPaymentItemInvoice(PaymentItem* self, char* id, char* txnType, char* createDate, char* dueDate, char* aging, char* openBalance, char* strNumber)
	{
		string invoiceId;
		string invoiceTxnType;
		string invoiceCreateDate;
		string invoiceDueDate;
		string invoiceAging;
		string invoiceopenBalance;
		string invoiceNumber;
		invoiceId = new string(id);
		invoiceTxnType = new string(txnType);
		invoiceCreateDate = new string(createDate);
		invoiceDueDate = new string(dueDate);
		invoiceAging = new string(aging);
		invoiceopenBalance = new string(openBalance);
		invoiceNumber = new string(strNumber);
		// All seven invoice fields, including dates, aging and balance, stay as strings; any
		// parsing happens inside AddInvoiceItem.
		GetPaymentItemFromHandle(*(PaymentItemHandle**)self).AddInvoiceItem(invoiceId, invoiceTxnType, invoiceCreateDate, invoiceDueDate, invoiceAging, invoiceopenBalance, invoiceNumber);
	}

	[return: MarshalAs (UnmanagedType.U1)]
	internal static unsafe bool ContainsInvoiceByRecNum(PaymentItem* self, char* recNumStr)
	{
		string inputStr;
		bool result;
		inputStr = new string(recNumStr);
		// The record number is passed as text, and the managed item decides how to match it
		// against its invoices.
		result = GetPaymentItemFromHandle(*(PaymentItemHandle**)self).DoesContainInvoiceItemByRecNum(inputStr);
		return result;
	}

	[SecuritySafeCritical]
	internal static unsafe PaymentCenter.ViewModel.PaymentItem GetPaymentItemFromHandle(PaymentItemHandle* self)
	{
		IntPtr handle;
		GCHandle gcHandle;
		handle = new IntPtr(*(long*)self);
		gcHandle = (GCHandle)handle;
		// A null Target gives null, and a target of another type throws InvalidCastException;
		// callers dereference the result without a null check.
		return (PaymentCenter.ViewModel.PaymentItem)gcHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe PaymentItemHandle* SetPaymentItemHandleTarget(PaymentItemHandle* self, PaymentCenter.ViewModel.PaymentItem t)
	{
		IntPtr handle;
		GCHandle delegateHandle;
		handle = new IntPtr(*(long*)self);
		delegateHandle = (GCHandle)handle;
		// Attaches the managed PaymentItem to a handle created by AllocPaymentItemHandle; until
		// then the accessors see a null target.
		delegateHandle.Target = t;

		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreePaymentItemHandle(PaymentItemHandle* self)
	{
		IntPtr handle;
		GCHandle gcHandle;
		handle = new IntPtr(*(long*)self);
		gcHandle = (GCHandle)handle;
		// Frees the handle and zeroes the slot, so the slot no longer refers to the managed item.
		gcHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe PaymentItemHandle* AllocPaymentItemHandle(PaymentItemHandle* self)
	{
		IntPtr handle;
		// The handle starts without a target and is filled later by SetPaymentItemHandleTarget.
		handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)self = handle.ToPointer();
		return self;
	}
	#endregion //PaymentItem Wrapper

	#region PaymentItemCollection Wrapper

	internal static unsafe void DisposePaymentItemCollection(PaymentItemCollection* self)
	{
		PaymentItemCollectionWrapper* paymentItemCollectionWrapperPtr;
		// The collection's first slot points to its wrapper, whose list handle is freed before the
		// wrapper memory is released.
		paymentItemCollectionWrapperPtr = *(PaymentItemCollectionWrapper**)self;
		if (paymentItemCollectionWrapperPtr != null)
		{
			FreePaymentItemsHandle((PaymentItemsHandle*)paymentItemCollectionWrapperPtr);
			delete(paymentItemCollectionWrapperPtr, 8UL);
		}
	}

	internal static unsafe void* DeletePaymentItemCollectionWrapper(PaymentItemCollectionWrapper* self, uint flags)
	{
		// Bit 0 of flags selects whether the wrapper memory is released after the list handle is
		// freed.
		FreePaymentItemsHandle((PaymentItemsHandle*)self);
		if ((flags & 1U) != 0U)
		{
			delete(self, 8UL);
		}
		return self;
	}

	internal static unsafe void ReleasePaymentItemCollectionWrapper(PaymentItemCollectionWrapper* self)
	{
		FreePaymentItemsHandle((PaymentItemsHandle*)self);
	}

	internal static unsafe void AddPaymentItemToCollection(PaymentItemCollection* self, PaymentItem* pItem)
	{
		PaymentItemWrapper* paymentItemWrapperPointer;
		PaymentCenter.ViewModel.PaymentItem itemObj;
		// The item's wrapper is resolved to its managed PaymentItem, and that same object, not a
		// copy, is added to the managed list.
		paymentItemWrapperPointer = *(PaymentItemWrapper**)pItem;
		itemObj = GetPaymentItemFromKf((PaymentItemHandle*)paymentItemWrapperPointer);
		GetPaymentItemsFromHandle(*(PaymentItemsHandle**)self).Add(itemObj);
	}

	internal static unsafe void RemovePaymentItemFromCollection(PaymentItemCollection* self, PaymentItem* pItem)
	{
		PaymentItemWrapper* paymentItemWrapperPointer;
		PaymentCenter.ViewModel.PaymentItem itemObj;
		paymentItemWrapperPointer = *(PaymentItemWrapper**)pItem;
		// Removal uses the managed object reached through the item's handle, so it removes the
		// same instance that AddPaymentItemToCollection added.
		itemObj = GetPaymentItemFromKf((PaymentItemHandle*)paymentItemWrapperPointer);
		GetPaymentItemsFromHandle(*(PaymentItemsHandle**)self).Remove(itemObj);
	}

	internal static unsafe void RemovePaymentItemAt(PaymentItemCollection* self, int index)
	{
		// Out-of-range indexes are ignored instead of throwing. For example, with Count 3, index 2
		// is removed while 3 or -1 does nothing.
		if (index >= 0 && index < GetPaymentItemsFromHandle(*(PaymentItemsHandle**)self).Count)
		{
			GetPaymentItemsFromHandle(*(PaymentItemsHandle**)self).RemoveAt(index);
		}
	}

	internal static unsafe int GetPaymentItemCount(PaymentItemCollection* self)
	{
		// The count comes from the managed list, so it includes items added from managed code as
		// well as through these wrappers.
		return GetPaymentItemsFromHandle(*(PaymentItemsHandle**)self).Count;
	}

	#endregion //PaymentItemCollection Wrapper

	#region Handle accessors
	/// <summary>
	/// Resolves the view model stored in a payment center handle; this handle type is allocated
	/// with its target already set.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe PaymentCenter.ViewModel.PaymentCenterViewModel GetPaymentCenterViewModelFromHandle(PaymentCenterHandle* self)
	{
		IntPtr handle;
		GCHandle gcHandle;
		handle = new IntPtr(*(long*)self);
		gcHandle = (GCHandle)handle;
		return (PaymentCenter.ViewModel.PaymentCenterViewModel)gcHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreePaymentCenterViewModelHandle(PaymentCenterHandle* self)
	{
		IntPtr handle;
		GCHandle gcHandle;
		handle = new IntPtr(*(long*)self);
		gcHandle = (GCHandle)handle;
		// Frees the view model handle and clears the slot, matching the other Free methods.
		gcHandle.Free();
		*(long*)self = 0L;
	}

	internal static unsafe PaymentCenterHandle* AllocPaymentCenterViewModelHandle(PaymentCenterHandle* self, PaymentCenter.ViewModel.PaymentCenterViewModel t)
	{
		IntPtr handle;
		// Unlike the other Alloc methods, the handle is created with its target already set, so no
		// separate set-target step is needed.
		handle = (IntPtr)GCHandle.Alloc(t);
		*(void**)self = handle.ToPointer();
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe IList<PaymentCenter.ViewModel.PaymentItem> GetPaymentItemsFromHandle(PaymentItemsHandle* self)
	{
		IntPtr handle;
		GCHandle targetHandle;
		handle = new IntPtr(*(long*)self);
		targetHandle = (GCHandle)handle;
		// Casts the list handle's target to IList of PaymentItem; a null target returns null, and
		// a following Count or Add call would then throw.
		return (IList<PaymentCenter.ViewModel.PaymentItem>)targetHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe PaymentCenter.ViewModel.PaymentItem GetPaymentItemFromKf(PaymentItemHandle* self)
	{
		IntPtr handle;
		GCHandle gcHandle;
		handle = new IntPtr(*(long*)self);
		gcHandle = (GCHandle)handle;
		// Performs the same handle-to-PaymentItem conversion as GetPaymentItemFromHandle.
		return (PaymentCenter.ViewModel.PaymentItem)gcHandle.Target;
	}
	#endregion // Handle accessors



	// 1099 Feature: QB1099Account, QB1099Threshold, QB1099Vendor and QBVendor Wrapper Classes

	#region Wrapper

	internal static unsafe QB1099VendorWrapper* GetQb1099VendorWrapper(QB1099Vendor* self)
	{
		// The four 1099 accessors return the wrapper pointer held in the native object's first
		// slot.
		return *(QB1099VendorWrapper**)self;
	}

	internal static unsafe QBVendorWrapper* GetQbVendorWrapper(QBVendor* self)
	{
		return *(QBVendorWrapper**)self;
	}

	internal static unsafe QB1099ThresholdWrapper* GetQb1099ThresholdWrapper(QB1099Threshold* self)
	{
		return *(QB1099ThresholdWrapper**)self;
	}

	internal static unsafe QB1099AccountWrapper* GetQb1099AccountWrapper(QB1099Account* self)
	{
		return *(QB1099AccountWrapper**)self;
	}

	#endregion

	#region QBVendor Wrapper

	internal static unsafe QBVendor* SetQbVendorWrapper(QBVendor* self, QBVendorWrapper* pItem)
	{
		*(QBVendorWrapper**)self = pItem;
		return self;
	}

	internal static unsafe void DisposeQbVendor(QBVendor* self)
	{
		QBVendorWrapper* qbVendorWrapperPtr;
		// Frees the vendor's managed handle through FreeSelectVendorHandle, then releases the
		// wrapper; null means nothing is held.
		qbVendorWrapperPtr = *(QBVendorWrapper**)self;
		if (qbVendorWrapperPtr != null)
		{
			FreeSelectVendorHandle((QbVendorHandle*)qbVendorWrapperPtr);
			delete(qbVendorWrapperPtr, 8UL);
		}
	}

	internal static unsafe void* DeleteQbVendorWrapper(QBVendorWrapper* self, uint flags)
	{
		// Bit 0 of flags selects whether the wrapper memory is released after the handle is freed.
		FreeSelectVendorHandle((QbVendorHandle*)self);
		if ((flags & 1U) != 0U)
		{
			delete(self, 8UL);
		}
		return self;
	}

	internal static unsafe void ReleaseQbVendorWrapper(QBVendorWrapper* self)
	{
		FreeSelectVendorHandle((QbVendorHandle*)self);
	}

	internal static unsafe void SetVendorId(QBVendor* self, int Id)
	{
		// Each vendor field is read or written on the entity reached through the handle stored in
		// the vendor's wrapper slot.
		GetSelectVendorEntity(*(QbVendorHandle**)self).Id = Id;
	}

	internal static unsafe int GetVendorId(QBVendor* self)
	{
		int result;
		result = GetSelectVendorEntity(*(QbVendorHandle**)self).Id;
		return result;
	}

	internal static unsafe void SetVendorName(QBVendor* self, char* value)
	{
		string scName;
		scName = new string(value);
		GetSelectVendorEntity(*(QbVendorHandle**)self).Name = scName;
	}

	internal static unsafe char* GetVendorName(QBVendor* self)
	{
		return ToNativeString(GetSelectVendorEntity(*(QbVendorHandle**)self).Name);
	}

	internal static unsafe void SetVendorIs1099(QBVendor* self, [MarshalAs (UnmanagedType.U1)] bool is1099)
	{
		GetSelectVendorEntity(*(QbVendorHandle**)self).Is1099 = is1099;
	}

	[return: MarshalAs (UnmanagedType.U1)]
	internal static unsafe bool GetVendorIs1099(QBVendor* self)
	{
		bool result;
		result = GetSelectVendorEntity(*(QbVendorHandle**)self).Is1099;
		return result;
	}

	internal static unsafe void SetVendorIsActive(QBVendor* self, [MarshalAs (UnmanagedType.U1)] bool isActive)
	{
		GetSelectVendorEntity(*(QbVendorHandle**)self).IsActive = isActive;
	}

	internal static unsafe void SetVendorIsPaid(QBVendor* self, [MarshalAs (UnmanagedType.U1)] bool isPaid)
	{
		// The native isPaid flag maps to the entity's IsVendorPaid property.
		GetSelectVendorEntity(*(QbVendorHandle**)self).IsVendorPaid = isPaid;
	}

	internal static unsafe void SetVendorAccounts(QBVendor* self, char* value)
	{
		string scAccounts;
		scAccounts = new string(value);
		GetSelectVendorEntity(*(QbVendorHandle**)self).Accounts = scAccounts;
	}

	internal static unsafe char* GetVendorAccounts(QBVendor* self)
	{
		return ToNativeString(GetSelectVendorEntity(*(QbVendorHandle**)self).Accounts);
	}

	internal static unsafe void SetVendorListId(QBVendor* self, char* value)
	{
		string scListId;
		scListId = new string(value);
		// The native list ID string is copied into the entity's ListID.
		GetSelectVendorEntity(*(QbVendorHandle**)self).ListID = scListId;
	}

	#endregion

	#region QB1099Vendor Wrapper

	internal static unsafe QB1099Vendor* SetQb1099VendorWrapper(QB1099Vendor* self, QB1099VendorWrapper* pItem)
	{
		*(QB1099VendorWrapper**)self = pItem;
		return self;
	}

	internal static unsafe void DisposeQb1099Vendor(QB1099Vendor* self)
	{
		QB1099VendorWrapper* qb1099VendorWrapperPtr;
		// Releases the 1099 vendor handle through FreeVendorHandle, then the wrapper; a null
		// wrapper pointer skips both steps.
		qb1099VendorWrapperPtr = *(QB1099VendorWrapper**)self;
		if (qb1099VendorWrapperPtr != null)
		{
			FreeVendorHandle((Qb1099VendorHandle*)qb1099VendorWrapperPtr);
			delete(qb1099VendorWrapperPtr, 8UL);
		}
	}
	#endregion
}
