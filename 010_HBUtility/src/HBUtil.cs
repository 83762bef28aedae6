/*
 * Static helpers for a WPF host: modal dialogs for app cards and billing details, checks for
 * administrator rights and sample company files that can show a message box, and INI lookups
 * through Win32 GetPrivateProfileString. Admin status and the data folder come from native
 * FeaturesBridge exports, and the class holds only constants, so calls can be made in any order.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

using System.IO;
using HBServiceEngine;
using ManagedCommon.Model;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
namespace HBUtility
{
    public class HBUtil
    {
        #region Imports

        internal class FEATURESBRIDGE
        {
            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsAdminUser")]
            public static extern bool IsAdminUser();

            [DllImport("FeaturesBridge.dll", EntryPoint = "GetQBMainWindow")]
            public static extern IntPtr GetQBMainWindow();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetQBDataFolder", CallingConvention = CallingConvention.Cdecl)]
            public static extern string GetQBDataFolder();
        }

        [DllImport("Kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public const string MSGERR_ADMIN_TITLE1 = "My Account";
        public const string MSGERR_ADMIN_BODYTEXT1 = "Sorry, only the FenriVex Administrator can see this information.\nPlease ask your Admin to sign in for you.";

        public const string MSGERR_ADMIN_TITLE2 = "Feature Activation";
        public const string MSGERR_ADMIN_BODYTEXT2 = "This feature is not available in a sample company file";

        #endregion

        /// <summary>
        /// ShowDialog blocks until the card closes and its result is ignored, so true is returned
        /// every time.
        /// </summary>
        static public bool ShowAppCard(string sURL, IAppCardHandler appcardHandler)
        {
            AppCard appCard = new AppCard(sURL, appcardHandler);

            appCard.ShowDialog();
            return true;
        }

        /// <summary>
        /// The buy control for subtypeId is hosted in a modal dialog; a null dialog result counts
        /// as false, so only an explicit true from the dialog returns true.
        /// </summary>
        static public bool ShowBillingDetails(IQBService qbsrv, string subtypeId)
        {
            bool ret = false;

            BillingDetails ctrl = new BillingDetails(qbsrv.GetBuyUserControl(subtypeId), null);

            var lret = ctrl.ShowDialog();
            if (lret.HasValue)
                ret = lret.Value;

            return ret;
        }

        /// <summary>
        /// The path is resolved against the process's current directory; a missing section, key or
        /// file leaves the empty default, and values longer than 254 characters are cut.
        /// </summary>
        public static string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            string INIfilePath = System.IO.Path.GetFullPath(@"HomeBase\Common\camps.ini");
            GetPrivateProfileString(Section, Key, "", temp, 255, INIfilePath);
            return temp.ToString();
        }

        /// <summary>
        /// Returns the native admin flag; any exception from the native call is shown raw in a
        /// MessageBox and the method returns false.
        /// </summary>
        static public bool IsAdmin(bool showerrorMessage,string msgtitle = MSGERR_ADMIN_TITLE1, string msgBody = MSGERR_ADMIN_BODYTEXT1)
        {
            bool ret = false;
            try
            {
                ret = FEATURESBRIDGE.IsAdminUser();

                if ((ret == false) & showerrorMessage)
                {
                    CustomMessageBox.Show(msgBody, msgtitle);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }

            return ret;
        }		

		/// <summary>
		/// The message appears when the file is a sample, the opposite of IsAdmin; exceptions are
		/// traced rather than shown, and false is returned.
		/// </summary>
		static public bool IsSampleCoFile(bool showerrorMessage,string msgtitle = MSGERR_ADMIN_TITLE2, string msgBody = MSGERR_ADMIN_BODYTEXT2)
        {
            bool ret = false;
			try
			{
				ProxyToQb proxy = new ProxyToQb();
				ret = proxy.IsSampleCoFile();
				if (ret && showerrorMessage)
           		{
            		CustomMessageBox.Show(msgBody, msgtitle);
				}
			}
			catch (Exception ex)
			{
				if(ex != null)	
					TraceMessage.Error("Homebase :: HBUtil IsSampleCoFile threw an exception " + ex.ToString());
				
			}

            return ret;
        }

        public static string GetValueFromINI(string sectionKey, string paramKey)
        {
            string value = string.Empty;
            StringBuilder temp = new StringBuilder(255);
            // This call sits outside the try, so its failures reach the caller; the folder text is
            // joined directly to qbw.ini, so it must end with a path separator.
            string datapath = FEATURESBRIDGE.GetQBDataFolder();
            string p = datapath;
            p += "qbw.ini";
            try
            {
               
                // A return of zero means nothing was copied, so value stays empty.
                if (GetPrivateProfileString(sectionKey, paramKey, "", temp, 255, p) > 0)
                {
                    value = temp.ToString();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("UserManagement.GetValueFromINI Error: Message = " + ex.ToString());
            }

            return value;
        }
    }
}
