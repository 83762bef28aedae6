/*
 * Bridges native callers to managed code: static helpers take raw pointers and null-terminated
 * strings, copy them into .NET strings, and forward them to managed singletons, WPF dialogs and
 * helper libraries, then hand results back as native pointers or through out-pointers. Managed
 * objects are reached from native memory through GCHandle values kept in the first 8 bytes of
 * native structs; event handles follow a fixed order of AllocEventHandle, then
 * SetEventHandleTarget, then FreeEventHandle. Many wrappers catch exceptions, log them through
 * TraceMessage and return a fixed fallback value. The remaining helpers do address arithmetic over
 * native arrays with fixed element strides, or byte and character buffer sizing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Controls;
using System.Windows.Interop;
using ATL;
using CFSearch;
using DocCenterUI.ViewModel;
using DTMAwareness;
using IIFImportSelector.View;
using InetClntWrapper;
using Intuit.FenriVex.EventUploader.Helper;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using MergeVendors.ViewModel;
using MMS.UI;
using QBCFOptimizer;
using RealmMgmtManaged.UserManagement;
using RealmMgmtManaged.window;
using SetUp.Utils;
using std;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal partial class Module1
{
	/// <summary>
	/// The pointer e is read as a 64-bit value naming a RecommendationHandle, whose own first 8
	/// bytes hold a GCHandle; GetDocRecommendationFromHandle resolves that to the managed
	/// DocRecommendation. The native null-terminated UTF-16 text is copied into a new managed
	/// string, so the native buffer may be released once the call returns.
	/// </summary>
	internal static unsafe void SetRAction(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RAction = new string(value);
	}

	/// <summary>
	/// Uses the same two-step lookup as the setter and passes the managed property value to gss for
	/// the native caller; each Set/Get pair down to GetRUsageStatisticsSd repeats this pattern for
	/// one property.
	/// </summary>
	internal static unsafe char* GetRAction(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RAction);
	}

	internal static unsafe void SetRButtonText(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RButtonText = new string(value);
	}

	internal static unsafe char* GetRButtonText(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RButtonText);
	}

	internal static unsafe void SetRButtonLabelText(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RButtonLabelText = new string(value);
	}

	internal static unsafe char* GetRButtonLabelText(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RButtonLabelText);
	}

	internal static unsafe void SetATitleAction(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ATitleAction = new string(value);
	}

	internal static unsafe char* GetATitleAction(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ATitleAction);
	}

	internal static unsafe void SetATitle(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ATitle = new string(value);
	}

	internal static unsafe char* GetATitle(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ATitle);
	}

	internal static unsafe void SetABulletText1(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ABulletText1 = new string(value);
	}

	internal static unsafe char* GetABulletText1(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ABulletText1);
	}

	internal static unsafe void SetABulletText2(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ABulletText2 = new string(value);
	}

	internal static unsafe char* GetABulletText2(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ABulletText2);
	}

	internal static unsafe void SetABulletText3(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ABulletText3 = new string(value);
	}

	internal static unsafe char* GetABulletText3(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).ABulletText3);
	}

	internal static unsafe void SetAAction(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).AAction = new string(value);
	}

	internal static unsafe char* GetAAction(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).AAction);
	}

	internal static unsafe void SetAButtonText(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).AButtonText = new string(value);
	}

	internal static unsafe char* GetAButtonText(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).AButtonText);
	}

	internal static unsafe void SetAButtonLabelText(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).AButtonLabelText = new string(value);
	}

	internal static unsafe char* GetAButtonLabelText(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).AButtonLabelText);
	}

	/// <summary>
	/// The usage statistics accessors map to properties with an underscore suffix
	/// (RUsageStatistics_OD and RUsageStatistics_SD); the method names drop it.
	/// </summary>
	internal static unsafe void SetRUsageStatisticsOd(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RUsageStatistics_OD = new string(value);
	}

	internal static unsafe char* GetRUsageStatisticsOd(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RUsageStatistics_OD);
	}

	internal static unsafe void SetRUsageStatisticsSd(DocRecommendation* e, char* value)
	{
		GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RUsageStatistics_SD = new string(value);
	}

	internal static unsafe char* GetRUsageStatisticsSd(DocRecommendation* e)
	{
		return gss(GetDocRecommendationFromHandle((RecommendationHandle*)(*(long*)e)).RUsageStatistics_SD);
	}

	/// <summary>
	/// Turns the GCHandle value stored at offset 0 of the handle struct back into the
	/// DocRecommendation it keeps alive. Every accessor above goes through this, so the handle must
	/// still be allocated when any of them runs.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe DocCenterUI.ViewModel.DocRecommendation GetDocRecommendationFromHandle(RecommendationHandle* e)
	{
		// The slot is read as a 64-bit integer, so the handle value must have been stored as a
		// full 8-byte pointer.
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		// The cast throws InvalidCastException if the handle targets another type; a null target
		// returns null, and the caller's property access then throws NullReferenceException.
		return (DocCenterUI.ViewModel.DocRecommendation)gCHandle.Target;
	}

	/// <summary>
	/// Assignment helpers of this shape return the destination without reading source, so they give
	/// a chained-assignment result and copy no state.
	/// </summary>
	internal static unsafe DTMAwarenessInterop* AssignDtmAwarenessInterop(DTMAwarenessInterop* e, DTMAwarenessInterop* source)
	{
		return e;
	}

	internal static unsafe DTMAwarenessInterop* AssignDtmAwarenessInteropRef(DTMAwarenessInterop* e, DTMAwarenessInterop* source)
	{
		return e;
	}

	internal static unsafe DTMAwarenessInterop* GetDtmAwarenessInteropPointer(DTMAwarenessInterop* e)
	{
		return e;
	}

	/// <summary>
	/// Each DTM wrapper fetches DTMInterface.Instance and does nothing when it is null, so calling
	/// one before the singleton exists has no effect.
	/// </summary>
	internal static void InitDtmInterface()
	{
		DTMInterface instance = DTMInterface.Instance;
		if (instance != null)
		{
			instance.InitDTM();
		}
	}

	internal static void DestroyDtmInterface()
	{
		DTMInterface instance = DTMInterface.Instance;
		if (instance != null)
		{
			instance.DestroyDTM();
		}
	}

	internal static void NotifyDtmAction(int FormID, int ActionID)
	{
		DTMInterface instance = DTMInterface.Instance;
		if (instance != null)
		{
			instance.NotifyAction(FormID, ActionID);
		}
	}

	/// <summary>
	/// state is marshalled as a one-byte bool (U1), matching a native bool rather than a four-byte
	/// BOOL.
	/// </summary>
	internal static void SwitchOffDtm([MarshalAs(UnmanagedType.U1)] bool state)
	{
		DTMInterface instance = DTMInterface.Instance;
		if (instance != null)
		{
			instance.SwitchOffDTM(state);
		}
	}

	internal static unsafe EasyUpgraderInterop* AssignEasyUpgraderInterop(EasyUpgraderInterop* e, EasyUpgraderInterop* source)
	{
		return e;
	}

	internal static unsafe EasyUpgraderInterop* AssignEasyUpgraderInteropRef(EasyUpgraderInterop* e, EasyUpgraderInterop* source)
	{
		return e;
	}

	internal static unsafe EasyUpgraderInterop* GetEasyUpgraderInteropPointer(EasyUpgraderInterop* e)
	{
		return e;
	}

	/// <summary>
	/// The menu text is copied to a managed string before InvokeLauncher; there is no exception
	/// handling here, so failures propagate to the native caller.
	/// </summary>
	internal static unsafe void LaunchQbUpgraderMenu(char* menu)
	{
		QBUpgrader.ManagedClass.InvokeLauncher(new string(menu));
	}

	internal static unsafe EventUploader* AssignEventUploader(EventUploader* e, EventUploader* source)
	{
		return e;
	}

	internal static unsafe EventUploader* GetEventUploaderPointer(EventUploader* e)
	{
		return e;
	}

	internal static unsafe void ReleaseEventUploader(EventUploader* e)
	{
	}

	/// <summary>
	/// Any exception from the helper is logged with its full text and swallowed, so a failed
	/// refresh is not reported back to native code.
	/// </summary>
	internal static void RefreshCustomFieldMetaDataSafe()
	{
		try
		{
			EventUploaderAPI.RefreshCFMetaData();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("FeaturesInterop EventUploader.cpp: Exception occurs during" + "RefreshCFMetaData of EventUploader.Helper.dll " + ex.ToString());
		}
	}

	internal static void CleanCustomFieldMetaDataSafe()
	{
		try
		{
			EventUploaderAPI.CleanCFMetaData();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("FeaturesInterop EventUploader.cpp: Exception occurs during" + "CleanCFMetaData of EventUploader.Helper.dll " + ex.ToString());
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsQbnEnabledSafe()
	{
		// Defaults to true, so if IsQBNEnabled throws the feature is reported as enabled.
		bool result = true;
		try
		{
			result = EventUploaderAPI.IsQBNEnabled();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("FeaturesInterop EventUploader.cpp: Exception occurs during" + "IsQBNEnabled of EventUploader.Helper.dll " + ex.ToString());
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNextGenTrackingEnabledSafe()
	{
		// Unlike IsQbnEnabledSafe, a failure here reports false.
		bool result = false;
		try
		{
			result = EventUploaderAPI.IsNextGenTrackingEnabled();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("FeaturesInterop EventUploader.cpp: Exception occurs during" + "IsNextGenTrackingEnabled of EventUploader.Helper.dll " + ex.ToString());
		}
		return result;
	}

	/// <summary>
	/// An HRESULT with its high bit set is negative as an int and means failure; zero and positive
	/// success codes such as S_FALSE pass through without raising.
	/// </summary>
	internal static void ThrowIfComError(int hr)
	{
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
	}

	[SpecialName]
	internal static unsafe _variant_t* CopyVariant(_variant_t* e, _variant_t* varSrc)
	{
		// VariantInit puts the destination into an empty state first, because VariantCopy clears
		// the destination before copying and would otherwise act on uninitialized memory.
		VariantInit((tagVARIANT*)e);
		int num = VariantCopy((tagVARIANT*)e, (tagVARIANT*)varSrc);
		if (num < 0)
		{
			_com_issue_error(num);
		}
		return e;
	}

	internal static unsafe InetClntInterop* AssignInetClntInterop(InetClntInterop* e, InetClntInterop* source)
	{
		return e;
	}

	internal static unsafe InetClntInterop* AssignInetClntInteropRef(InetClntInterop* e, InetClntInterop* source)
	{
		return e;
	}

	internal static unsafe InetClntInterop* GetInetClntInteropPointer(InetClntInterop* e)
	{
		return e;
	}

	/// <summary>
	/// Returns false both when the manager reports no connection and when it throws; e is not used.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetInternetConnectedState(InetClntInterop* e)
	{
		try
		{
			bool flag = false;
			flag = InetClntManager.CallICGetInternetConnectedState();
			return flag;
		}
		catch (Exception ex)
		{
			TraceMessage.Error("FeaturesInterop ::Exception occurred in InetClntInterop::GetInternetConnectedStateInterop function: " + ex.Message);
		}
		return false;
	}

	/// <summary>
	/// url is a null-terminated 8-bit string that new string(sbyte*) widens before CallICOpenUrl
	/// gets it. Failures are logged with the exception message only, not the stack trace.
	/// </summary>
	internal static unsafe void OpenUrlViaInetClnt(InetClntInterop* e, sbyte* url)
	{
		try
		{
			InetClntManager.CallICOpenUrl(new string(url));
		}
		catch (Exception ex)
		{
			TraceMessage.Error("FeaturesInterop ::Exception occurred in InetClntInterop::CallICOpenUrlInterop function: " + ex.Message);
		}
	}

	internal static unsafe IQBIIFImport* AssignIifImport(IQBIIFImport* e, IQBIIFImport* source)
	{
		return e;
	}

	internal static unsafe IQBIIFImport* GetIifImportPointer(IQBIIFImport* e)
	{
		return e;
	}

	internal static unsafe void ReleaseIifImport(IQBIIFImport* e)
	{
	}

	/// <summary>
	/// Shows the IIF import window modally, owned by the native parent window so that it stays
	/// above that window while open.
	/// </summary>
	internal static unsafe HWND__* ShowIifImportSelector(HWND__* parent, int x, int y, int width, int height)
	{
		IIFImportView iIFImportView = new IIFImportView();
		// WindowInteropHelper lets a native HWND become the owner of a WPF window, which the
		// Window.Owner property cannot take.
		WindowInteropHelper windowInteropHelper = new WindowInteropHelper(iIFImportView);
		IntPtr intPtr = new IntPtr(parent);
		windowInteropHelper.Owner = intPtr;
		// Centering happens only for a positive rectangle; a zero or negative width or height puts
		// the window at the top-left corner of the screen.
		if (width > 0 && height > 0)
		{
			double width2 = width;
			double left;
			if (width2 > iIFImportView.Width)
			{
				// Example: width 800, view width 400 and x 100 give left = (800 - 400) * 0.5 + 100
				// = 300, which centers the view. A view at least as wide as the area is aligned to
				// x instead of being pushed left of it.
				left = (width2 - iIFImportView.Width) * 0.5 + (double)x;
			}
			else
			{
				left = x;
			}
			iIFImportView.Left = left;
			double height2 = height;
			double top;
			if (height2 > iIFImportView.Height)
			{
				// Same rule vertically: height 600, view height 300 and y 50 give top = 150 + 50 =
				// 200.
				top = (height2 - iIFImportView.Height) * 0.5 + (double)y;
			}
			else
			{
				top = y;
			}
			iIFImportView.Top = top;
		}
		else
		{
			iIFImportView.Left = 0.0;
			iIFImportView.Top = 0.0;
		}
		// ShowDialog blocks until the window closes; the parent handle is then returned unchanged.
		iIFImportView.ShowDialog();
		return parent;
	}

	internal static unsafe FileUtility* AssignFileUtility(FileUtility* e, FileUtility* source)
	{
		return e;
	}

	internal static unsafe FileUtility* AssignFileUtilityRef(FileUtility* e, FileUtility* source)
	{
		return e;
	}

	/// <summary>
	/// Returns 0 without searching unless text and text2 pass the null check; str3 is passed on
	/// without one. The helper's int result is reinterpreted as uint.
	/// </summary>
	internal static unsafe uint IsStringPresentInPdf(char* pdffilepath, char* str1, char* str2)
	{
		uint num = 0u;
		string text = new string(pdffilepath);
		string text2 = new string(str1);
		string str3 = new string(str2);
		if (text != null && text2 != null)
		{
			num = (uint)Helper.IsStringPresentInPDF(text, text2, str3);
		}
		return num;
	}

	/// <summary>
	/// Same pattern as IsStringPresentInPdf with a single search string; the result is 0 unless
	/// both path and SIN pass the check.
	/// </summary>
	internal static unsafe uint IsSinPresentInPdfForT4(char* pdffilepath, char* employeeSIN)
	{
		uint num = 0u;
		string text = new string(pdffilepath);
		string text2 = new string(employeeSIN);
		if (text != null && text2 != null)
		{
			num = (uint)Helper.IsSINStringPresentInPDFForT4(text, text2);
		}
		return num;
	}

	internal static unsafe CFSearchUtility* AssignCfSearchUtility(CFSearchUtility* e, CFSearchUtility* source)
	{
		return e;
	}

	internal static unsafe CFSearchUtility* GetCfSearchUtilityPointer(CFSearchUtility* e)
	{
		return e;
	}

	internal static unsafe void ReleaseCfSearchUtility(CFSearchUtility* e)
	{
	}

	/// <summary>
	/// Positions the company file finder the same way ShowIifImportSelector does: owned by hWnd,
	/// centered within left/top/width/height when both sizes are positive, otherwise at 0,0.
	/// </summary>
	internal static unsafe char* ShowFindCompanyFileDialog(HWND__* hWnd, int left, int top, int width, int height, int* fileOpenMode, [MarshalAs(UnmanagedType.U1)] bool isAccountant)
	{
		FindCompanyFile findCompanyFile = new FindCompanyFile(isAccountant);
		WindowInteropHelper windowInteropHelper = new WindowInteropHelper(findCompanyFile);
		IntPtr intPtr = new IntPtr(hWnd);
		windowInteropHelper.Owner = intPtr;
		if (width > 0 && height > 0)
		{
			double width2 = width;
			double left2;
			if (width2 > findCompanyFile.Width)
			{
				left2 = (width2 - findCompanyFile.Width) * 0.5 + (double)left;
			}
			else
			{
				left2 = left;
			}
			findCompanyFile.Left = left2;
			double height2 = height;
			double top2;
			if (height2 > findCompanyFile.Height)
			{
				top2 = (height2 - findCompanyFile.Height) * 0.5 + (double)top;
			}
			else
			{
				top2 = top;
			}
			findCompanyFile.Top = top2;
		}
		else
		{
			findCompanyFile.Left = 0.0;
			findCompanyFile.Top = 0.0;
		}
		findCompanyFile.ShowDialog();
		// The results are read after ShowDialog returns: the path goes back through gss and the
		// open mode is written through fileOpenMode, which must point to writable memory.
		char* result = gss(findCompanyFile.GetSelectedCompanyFilePath());
		*fileOpenMode = (int)findCompanyFile.GetFileOpenMode();
		((System.Windows.Window)findCompanyFile).Close();
		return result;
	}

	internal static unsafe LEDLogUploader* AssignLedLogUploader(LEDLogUploader* e, LEDLogUploader* source)
	{
		return e;
	}

	internal static unsafe LEDLogUploader* GetLedLogUploaderPointer(LEDLogUploader* e)
	{
		return e;
	}

	internal static unsafe void ReleaseLedLogUploader(LEDLogUploader* e)
	{ }

	/// <summary>
	/// Level and OS-info flag go to the DotNetLEDSplunker singleton. Exceptions are caught and
	/// discarded without logging, so if SetSendOSInfoStatus throws, the new level stays applied
	/// while the flag does not.
	/// </summary>
	internal static void ConfigureLedSplunker(int level, [MarshalAs(UnmanagedType.U1)] bool isSendOSInfoEnabled)
	{
		try
		{
			DotNetLEDSplunker instance = DotNetLEDSplunker.GetInstance();
			instance.SetLogLevel(level);
			instance.SetSendOSInfoStatus(isSendOSInfoEnabled);
		}
		catch (Exception)
		{

		}
	}

	internal static unsafe ComputeMD5Hash* AssignComputeMd5Hash(ComputeMD5Hash* e, ComputeMD5Hash* source)
	{
		return e;
	}

	internal static unsafe ComputeMD5Hash* AssignComputeMd5HashRef(ComputeMD5Hash* e, ComputeMD5Hash* source)
	{
		return e;
	}

	internal static unsafe ComputeMD5Hash* GetComputeMd5HashPointer(ComputeMD5Hash* e)
	{
		return e;
	}

	/// <summary>
	/// A new managed hasher is created on each call and e is not used; the file path is copied to a
	/// managed string and the returned hash string is handed to gss.
	/// </summary>
	internal static unsafe char* ComputeFileMd5ForS3Upload(ComputeMD5Hash* e, char* strFileToHash)
	{
		ManagedCommon.Utils.ComputeMD5Hash computeMD5Hash = new ManagedCommon.Utils.ComputeMD5Hash();
		return gss(computeMD5Hash.GetFileContentMD5HashForAwsS3Upload(new string(strFileToHash)));
	}

	internal static unsafe CryptoHash* AssignCryptoHash(CryptoHash* e, CryptoHash* source)
	{
		return e;
	}

	internal static unsafe CryptoHash* AssignCryptoHashRef(CryptoHash* e, CryptoHash* source)
	{
		return e;
	}

	internal static unsafe CryptoHash* GetCryptoHashPointer(CryptoHash* e)
	{
		return e;
	}

	/// <summary>
	/// Text and algorithm name are copied to managed strings and passed to the static
	/// ComputeHashNoSalt; the hash string goes back through gss.
	/// </summary>
	internal static unsafe char* ComputeHashNoSaltText(CryptoHash* e, char* strRawText, char* hashAlgorithm)
	{
		new SimpleHash();
		return gss(SimpleHash.ComputeHashNoSalt(new string(strRawText), new string(hashAlgorithm)));
	}

	internal static unsafe MergeVendorsViewModel* AssignMergeVendorsViewModel(MergeVendorsViewModel* e, MergeVendorsViewModel* source)
	{
		return e;
	}

	/// <summary>
	/// The first 8 bytes of e hold a pointer to the view-model event wrapper. When that pointer is
	/// non-null, its GCHandle is freed first and its 8-byte block is deleted afterwards; a null
	/// pointer makes the call a no-op.
	/// </summary>
	internal static unsafe void DeleteMergeVendorsEventWrapper(MergeVendorsModelEventWrapper* e)
	{
		MergeVendorsViewModelEventWrapper* ptr = (MergeVendorsViewModelEventWrapper*)(*(long*)e);
		if (ptr != null)
		{
			FreeEventHandle((MergeVendorsEventHandle*)ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Follows the scalar deleting destructor convention: the GCHandle is always freed, and bit 0
	/// of flags decides whether the 8-byte storage is deleted too. With flags 1 both are released;
	/// with flags 0 only the handle is freed.
	/// </summary>
	internal static unsafe void* ScalarDeleteMergeVendorsEvent(MergeVendorsViewModelEventWrapper* e, uint flags)
	{
		FreeEventHandle((MergeVendorsEventHandle*)e);
		if ((flags & 1) != 0)
		{
			delete(e, 8uL);
		}
		return e;
	}

	/// <summary>
	/// Frees only the handle; the wrapper memory stays with whoever owns it.
	/// </summary>
	internal static unsafe void DisposeMergeVendorsEvent(MergeVendorsViewModelEventWrapper* e)
	{
		FreeEventHandle((MergeVendorsEventHandle*)e);
	}

	/// <summary>
	/// The vendor XML reaches the view model only through the shared Instance property, so it must
	/// be set before AddUpdateDeleteVendorName runs; operation is passed through unchanged.
	/// </summary>
	internal static unsafe void AddUpdateDeleteVendor(MergeVendorsViewModel* e, char* vendorName, int operation)
	{
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.AddUpdateDeleteVendorXml = new string(vendorName);
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.AddUpdateDeleteVendorName(operation);
	}

	/// <summary>
	/// UpdateBalanceXML must be set before UpdateBalance runs, because the balance data travels
	/// only through that property.
	/// </summary>
	internal static unsafe void UpdateVendorBalance(MergeVendorsViewModel* e, char* balanceStr)
	{
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.UpdateBalanceXML = new string(balanceStr);
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.UpdateBalance();
	}

	internal static unsafe MergeVendorsViewModel* GetMergeVendorsViewModelPointer(MergeVendorsViewModel* e)
	{
		return e;
	}

	internal static unsafe void ReleaseMergeVendorsViewModel(MergeVendorsViewModel* e)
	{
	}

	/// <summary>
	/// These setters only store XML on the singleton; none of them calls a refresh or update
	/// method.
	/// </summary>
	internal static unsafe void SetAllVendorNamesXml(MergeVendorsViewModel* e, char* allVendorNameXml)
	{
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.AllVendorNameXML = new string(allVendorNameXml);
	}

	internal static unsafe void SetAllVendorTypesXml(MergeVendorsViewModel* e, char* allVendorTypesXml)
	{
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.AllVendorTypesXML = new string(allVendorTypesXml);
	}

	internal static unsafe void SetSelectedVendorTxnDetailsXml(MergeVendorsViewModel* e, char* selectedVendorTxnDetailsXml)
	{
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.SelectedVendorTxnDetailsXml = new string(selectedVendorTxnDetailsXml);
	}

	/// <summary>
	/// Marshal.StringToBSTR allocates a new BSTR copy of the managed string, and its pointer is
	/// handed to gtp together with the CComBSTR target.
	/// </summary>
	internal static unsafe void GetSelectedVendorDetailsBstr(MergeVendorsViewModel* e, CComBSTR* selectedVendorDetailsXml)
	{
		IntPtr intPtr = Marshal.StringToBSTR(MergeVendors.ViewModel.MergeVendorsViewModel.Instance.SelectedVendorDetails);
		gtp(selectedVendorDetailsXml, (char*)intPtr.ToPointer());
	}

	internal static unsafe void GetMasterVendorDetailsBstr(MergeVendorsViewModel* e, CComBSTR* masterVendorDetails)
	{
		IntPtr intPtr = Marshal.StringToBSTR(MergeVendors.ViewModel.MergeVendorsViewModel.Instance.MasterVendorDetailsXml);
		gtp(masterVendorDetails, (char*)intPtr.ToPointer());
	}

	internal static unsafe void SetSelectedVendorReadOnlyDetailsXml(MergeVendorsViewModel* e, char* selectedVendorReadOnlyDetails)
	{
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.SelectedVendorReadOnlyDetailsXml = new string(selectedVendorReadOnlyDetails);
	}

	internal static unsafe void PushRefreshMasterVendorEditableInfo(MergeVendorsViewModel* e, char* RefreshMasterVendorEditableInfoXml)
	{
		MergeVendors.ViewModel.MergeVendorsViewModel.Instance.RefreshMasterVendorEditableInfoXml = new string(RefreshMasterVendorEditableInfoXml);
	}

	/// <summary>
	/// Points an existing GCHandle, whose value sits in the first 8 bytes of e, at the managed
	/// event object. AllocEventHandle must have run first, or the conversion from the slot has no
	/// valid handle to work on.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe MergeVendorsEventHandle* SetEventHandleTarget(MergeVendorsEventHandle* e, MergeVendorsViewModelEvent t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return e;
	}

	/// <summary>
	/// Frees the GCHandle and then zeroes the slot, so the native struct no longer holds the
	/// released handle value. A second call on the same slot converts zero and throws instead of
	/// freeing twice.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeEventHandle(MergeVendorsEventHandle* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)e = 0L;
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its value in the slot.
	/// SetEventHandleTarget fills in the target later, and FreeEventHandle must eventually release
	/// it, or the handle table entry stays in use.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe MergeVendorsEventHandle* AllocEventHandle(MergeVendorsEventHandle* e)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)e = (long)intPtr.ToPointer();
		return e;
	}

	internal static unsafe CMonitorQBIM* AssignCMonitorQbim(CMonitorQBIM* e, CMonitorQBIM* source)
	{
		return e;
	}

	internal static unsafe CMonitorQBIM* GetCMonitorQbimPointer(CMonitorQBIM* e)
	{
		return e;
	}

	internal static unsafe void ReleaseCMonitorQbim(CMonitorQBIM* e)
	{
	}

	/// <summary>
	/// Subscribes QBMExited to the exit of the process with id pid. GetProcessById throws when no
	/// such process exists.
	/// </summary>
	internal static unsafe void WatchProcessExit(CMonitorQBIM* e, uint pid)
	{
		try
		{
			Process process = new Process();
			process = Process.GetProcessById((int)pid);
			// Exited is raised only when EnableRaisingEvents is true, so this has to be set for
			// the subscription below to fire.
			process.EnableRaisingEvents = true;
			process.Exited += QBMExited;
		}
		catch (Exception ex)
		{
			new ApplicationException(ex.Message.ToString());
		}
	}

	internal static unsafe MultiMonitorWindow* AssignMultiMonitorWindow(MultiMonitorWindow* e, MultiMonitorWindow* source)
	{
		return e;
	}

	internal static unsafe MultiMonitorWindow* AssignMultiMonitorWindowRef(MultiMonitorWindow* e, MultiMonitorWindow* source)
	{
		return e;
	}

	/// <summary>
	/// Keeps the low 32 bits: 0x1_0000_0005 becomes 5, and 0xFFFFFFFF becomes -1.
	/// </summary>
	internal static int ToInt32Truncate(ulong data)
	{
		return (int)data;
	}

	/// <summary>
	/// Reads 64 bits at data and keeps the low 32, just as ToInt32Truncate does.
	/// </summary>
	internal static unsafe int ReadInt32FromPointer(ulong* data)
	{
		return (int)(*(long*)data);
	}

	/// <summary>
	/// monitorinfo is widened from 8-bit text; if the selection window throws, the full exception
	/// is logged and false is returned.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LaunchMultiMonitorSelection(sbyte* monitorinfo)
	{
		try
		{
			return LaunchMonitorSelection.LaunchMultiMonitorSelectionWindow(new string(monitorinfo));
		}
		catch (Exception ex)
		{
			TraceMessage.Error("Exception in LaunchMultiMonitorSelectionWindow" + ex.ToString());
		}
		return false;
	}

	/// <summary>
	/// Unlike the launchers around it, this has no exception handling, so failures reach the
	/// caller.
	/// </summary>
	internal static int GetMonitorCanvasSize()
	{
		return LaunchMonitorSelection.GetCanvasSize();
	}

	/// <summary>
	/// Same log-and-return-false shape as LaunchMultiMonitorSelection.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShowBlindSpotWindowSafe()
	{
		try
		{
			return BlindSpotUI.ShowBlindSpotWindow();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("Exception in ShowBlindSpotWindow" + ex.ToString());
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InstallWpfHookSafe()
	{
		try
		{
			return WindowManager.InstallWpfHook();
		}
		catch (Exception ex)
		{
			TraceMessage.Error("Exception in InstallWpfHook" + ex.ToString());
		}
		return false;
	}

	internal static unsafe QBCFOptimizerInterop* AssignQbcfOptimizerInterop(QBCFOptimizerInterop* e, QBCFOptimizerInterop* source)
	{
		return e;
	}

	internal static unsafe QBCFOptimizerInterop* AssignQbcfOptimizerInteropRef(QBCFOptimizerInterop* e, QBCFOptimizerInterop* source)
	{
		return e;
	}

	/// <summary>
	/// Returns the UTF-16 buffer length, terminator included, needed to convert _count bytes at
	/// _str.
	/// </summary>
	internal static unsafe ulong GetUtf8ToWideCharCount(sbyte* _str, ulong _count)
	{
		// MultiByteToWideChar takes an int length, so counts above int.MaxValue are rejected
		// before the cast.
		if (_count > 2147483647uL)
		{
			throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
		}
		// A null output buffer with size 0 makes MultiByteToWideChar return only the number of
		// UTF-16 units it would write.
		ulong num = (ulong)MultiByteToWideChar(3u, 0u, _str, (int)_count, null, 0);
		// Zero from non-empty input means the conversion failed; zero from empty input is a valid
		// result.
		if (num == 0 && _count != 0)
		{
			throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
		}
		// One slot is added for the terminator: a result of 5 units returns 6, and empty input
		// returns 1.
		return num + 1;
	}

	internal static unsafe QBCFOptimizerInterop* GetQbcfOptimizerPointer(QBCFOptimizerInterop* e)
	{
		return e;
	}

	/// <summary>
	/// Native bool pointers cannot bind to ref parameters, so locals receive the results and are
	/// copied out after the call; both pointers must be writable. If the launcher throws, neither
	/// one is written.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LaunchQbcfOptimizerWindow(long curCFSize, long expCFSizeReduction, bool* bSwitchToAdvCondense, bool* bCondenseCancelled)
	{
		bool bSwitchToAdvCondense2 = false;
		bool bCondenseCancelled2 = false;
		bool result = LaunchQBCFOptimizerWindow.LaunchQBCFOptimizerWnd(curCFSize, expCFSizeReduction, ref bSwitchToAdvCondense2, ref bCondenseCancelled2);
		*bSwitchToAdvCondense = bSwitchToAdvCondense2;
		*bCondenseCancelled = bCondenseCancelled2;
		return result;
	}

	/// <summary>
	/// The first 8 bytes of the buffer struct hold the block address.
	/// </summary>
	internal static unsafe char* GetStringBufferPointer(msclr.interop.details.CharBuffer* e)
	{
		return (char*)(*(long*)e);
	}

	/// <summary>
	/// Releases the block whose address the buffer holds; the slot is not cleared afterwards, so
	/// the buffer must not be freed again.
	/// </summary>
	internal static unsafe void FreeStringBuffer(msclr.interop.details.CharBuffer* e)
	{
		DeallocateBlock((void*)(*(long*)e));
	}

	internal static unsafe msclr.interop.details.CharBuffer* AllocStringBuffer(msclr.interop.details.CharBuffer* e, ulong _size)
	{
		// _size counts chars and the block is sized in bytes, so it is doubled: 10 chars ask for
		// 20 bytes. Sizes above long.MaxValue would wrap when doubled, so they become
		// ulong.MaxValue instead.
		ulong size = ((_size > 9223372036854775807uL) ? ulong.MaxValue : (_size * 2));
		*(long*)e = (long)AllocateBlock(size);
		return e;
	}

	internal static unsafe QBMailInterop* AssignQbMailInterop(QBMailInterop* e, QBMailInterop* source)
	{
		return e;
	}

	/// <summary>
	/// Passes the stored node pointer to gpe with count 1 and element size 48; DeallocateIc and
	/// DeallocateIcNode use the same arguments.
	/// </summary>
	internal static unsafe void DeallocateIl(NativeListHolder* e)
	{
		gpe((void*)(*(long*)e), 1uL, 48uL);
	}

	internal static unsafe void DeallocateIc(NativeIteratorSource* e)
	{
		gpe((void*)(*(long*)e), 1uL, 48uL);
	}

	internal static unsafe void DestroyHx(NativeTreeHolder* e)
	{
		hpe(e);
	}

	internal static unsafe void DeallocateIcNode(NativeIteratorSource* e, NativeValueHandle* _Pnode)
	{
		gpe(_Pnode, 1uL, 48uL);
	}

	internal static unsafe void ReleaseIiNodePointer(NativeIteratorHandle* e, NativeValueHandle** _Ptr)
	{
	}

	internal static unsafe void ReleaseIkAllocatorPointer(NativeVectorHandle* _Al, NativeValueHandle** _Ptr)
	{
	}

	internal static unsafe void ReleaseIkNodePointer(NativeVectorHandle* e, NativeValueHandle** _Ptr)
	{
	}

	/// <summary>
	/// _Count is in chars and memmove takes bytes, so it is doubled; memmove allows the two ranges
	/// to overlap.
	/// </summary>
	internal static unsafe char* MoveCharRange(char* _First1, char* _First2, ulong _Count)
	{
		// A zero count returns the destination without calling memmove.
		if (_Count == 0)
		{
			return _First1;
		}
		return (char*)memmove(_First1, _First2, _Count * 2uL);
	}

	/// <summary>
	/// Copies one 16-bit UTF-16 unit.
	/// </summary>
	internal static unsafe void CopyChar(char* _Left, char* _Right)
	{
		*(short*)_Left = *(short*)_Right;
	}

	internal static unsafe void ResetContainerBase(_Container_base0* e)
	{
	}

	internal static unsafe void SwapContainerBase(_Container_base0* e, _Container_base0* source)
	{
	}

	/// <summary>
	/// Passes the address of hpu to _atexit_m so that hpu runs at module exit.
	/// </summary>
	internal static unsafe void RegisterExitHandler()
	{
		_atexit_m(&hpu);
	}

	internal static unsafe RealmMgmtManagedCPP* AssignRealmMgmtManagedCpp(RealmMgmtManagedCPP* e, RealmMgmtManagedCPP* source)
	{
		return e;
	}

	internal static unsafe RealmMgmtManagedCPP* AssignRealmMgmtManagedCppRef(RealmMgmtManagedCPP* e, RealmMgmtManagedCPP* source)
	{
		return e;
	}

	[SpecialName]
	internal static unsafe NativeAssignable* CopyStdLh(NativeAssignable* e, NativeAssignable* source)
	{
		return e;
	}

	/// <summary>
	/// This and the realm helpers below forward directly with no exception handling, so failures
	/// reach the native caller.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool LaunchRfaWorkflowFromCfOpen()
	{
		return RequestForAccessExecutor.LaunchRFAWorkflowFromCFOpen();
	}

	internal static void TrackUserManagementAddlUsage()
	{
		PREROAROAWindow.UserMgmtAddlTracking(RoaStatus.ROAExecuted);
	}

	internal static void TriggerRealmCleanUpNow()
	{
		RealmCleanUp.TriggerRealmCleanUp();
	}

	internal static void SendRealmDataToUms()
	{
		RealmCleanUp.sendRealmDataToUMS();
	}

	internal static unsafe void ReleaseLiBuffer(RealmRoleVector* e)
	{
		hrm(e);
	}

	/// <summary>
	/// Iterators are compared by the element address kept in their first 8 bytes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqualIterator(AlertNameIterator* e, AlertNameIterator* _Right)
	{
		return *(long*)e != *(long*)_Right;
	}

	/// <summary>
	/// Advances by 32 bytes, one element of the AlertName array that GetIteratorTarget reads.
	/// </summary>
	internal static unsafe AlertNameIterator* IncrementIterator32(AlertNameIterator* e)
	{
		*(long*)e = *(long*)e + 32;
		return e;
	}

	/// <summary>
	/// Returns the current element address without any range check.
	/// </summary>
	internal static unsafe AlertName* GetIteratorTarget(AlertNameIterator* e)
	{
		return (AlertName*)(*(long*)e);
	}

	/// <summary>
	/// Copies the stored pointer from e into h and returns h.
	/// </summary>
	internal static unsafe BufferHandle* CopyLjToLk(BufferSource* e, BufferHandle* h)
	{
		*(long*)h = *(long*)e;
		return h;
	}

	internal static unsafe void ReleaseLj(BufferSource* e)
	{
		hsd(e);
	}

	/// <summary>
	/// Element stride is 32 bytes, so position 3 is base + 96. Nothing checks _Pos, so it must be
	/// below the element count.
	/// </summary>
	internal static unsafe SybaseRole* GetSybaseRoleAt(SybaseRoleVector* e, ulong _Pos)
	{
		return (SybaseRole*)((long)(_Pos * 32) + *(long*)e);
	}

	/// <summary>
	/// Stride is 8 bytes, so position 3 is base + 24.
	/// </summary>
	internal static unsafe SybasePermission* GetSybasePermissionAt(SybasePermissionVector* e, ulong _Pos)
	{
		return (SybasePermission*)((long)(_Pos * 8) + *(long*)e);
	}

	internal static unsafe AlertName* AssignBzRange(AlertName* e, AlertName* _Right)
	{
		// Self-assignment is skipped; otherwise gqo gets offset 0 and count ulong.MaxValue.
		if (e != _Right)
		{
			gqo(e, _Right, 0uL, ulong.MaxValue);
		}
		return e;
	}

	/// <summary>
	/// Passes _Ptr, _Count and element size 160 bytes to gpe.
	/// </summary>
	internal static unsafe void DeallocateRealmRoles(RealmRoleAllocator* e, realmUserOfferingRole* _Ptr, ulong _Count)
	{
		gpe(_Ptr, _Count, 160uL);
	}

	/// <summary>
	/// This and the three casts below return the same storage address under another pointer type;
	/// nothing is read.
	/// </summary>
	internal static unsafe realmUserOfferingRole** CastToRoleHandles(RealmRoleStorage* e)
	{
		return (realmUserOfferingRole**)e;
	}

	internal static unsafe realmUserOfferingRole** CastToRoleHandlesRef(RealmRoleStorage* e)
	{
		return (realmUserOfferingRole**)e;
	}

	internal static unsafe RealmRoleAllocator* CastToRoleContainer(RealmRoleStorage* e)
	{
		return (RealmRoleAllocator*)e;
	}

	internal static unsafe RealmRoleAllocator* CastToRoleContainerRef(RealmRoleStorage* e)
	{
		return (RealmRoleAllocator*)e;
	}

	internal static unsafe void ReleaseRoleHandleContainer(RealmRoleStorage* e)
	{
	}

	internal static unsafe void ResetRoleHandleContainer(RealmRoleStorage* e, RealmRoleAllocator* _Al)
	{
	}

	internal static unsafe void ConstructLiElements(RealmRoleVector* e, realmUserOfferingRole* first, realmUserOfferingRole* last)
	{
	}

	/// <summary>
	/// Counterpart of NotEqualIterator, comparing the same stored addresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualIterator(AlertNameIterator* e, AlertNameIterator* _Right)
	{
		return *(long*)e == *(long*)_Right;
	}

	/// <summary>
	/// Stores the element address in the handle; _Pvector is not used.
	/// </summary>
	internal static unsafe BufferHandle* InitLkFromBz(BufferHandle* e, AlertName* _Parg, _Container_base0* _Pvector)
	{
		*(long*)e = (long)_Parg;
		return e;
	}

	/// <summary>
	/// Like CastToRoleHandles, these reinterpret the same address and read nothing.
	/// </summary>
	internal static unsafe AlertName** CastLrToBzHandles(AlertNameStorage* e)
	{
		return (AlertName**)e;
	}

	internal static unsafe AlertNameContainer* CastLrToLs(AlertNameStorage* e)
	{
		return (AlertNameContainer*)e;
	}
}
