/*
 * Hosts an ActiveX skin control in a WinForms window, loading the control by reflection from
 * assemblies in the install folder named by WizardData, and skins this window and later ones with
 * it. The constructor's order matters. ApplyLicense sets the license on a global settings object.
 * LoadSkin then creates the control, hosts it on this form and loads the skin file. ApplySkin
 * needs both that control and this window's handle. Closing the form kills the whole process, and
 * the form stays topmost only while it is active.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using System.Reflection;

namespace QBFD
{
    public partial class Form1 : Form
    {
        object SkinFramework;
        private WizardData wData;
        public Form1(ref WizardData  data )
        {
            // wData is stored before the skin calls below, because GetQBIstallPath reads it.
            wData = data;
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Process.GetCurrentProcess().MainModule.FileName);
            ApplyLicense();
            LoadSkin();
            ApplySkin();
            FormBorderStyle = FormBorderStyle.FixedDialog;
           
        }
        /// <summary>
        /// Drops the last backslash segment of QBInstallPath, so "C:\App\prog.exe" gives "C:\App".
        /// A path with no backslash makes LastIndexOf return -1, and Substring(0, -1) throws.
        /// </summary>
        public string GetQBIstallPath()
        {
            string path = wData.QBInstallPath;
            int end = path.LastIndexOf('\\');
            return path.Substring(0,end);
        }
        
        public void LoadSkin()
        {
            // With throwOnError true, GetType fails at once if the assembly lacks the type.
            Assembly axLibrAssembly = Assembly.LoadFrom(GetQBIstallPath() + @"\AxInterop.XtremeSkinFramework.dll");
            Type axType = axLibrAssembly.GetType("AxXtremeSkinFramework.AxSkinFramework", true);
            // init atl ole control
            SkinFramework = axLibrAssembly.CreateInstance("AxXtremeSkinFramework.AxSkinFramework", false, BindingFlags.CreateInstance, null, null, null, null);
            MethodInfo[] methods = axType.GetMethods();
            // add ctrl to this's controls list - control becomes pseudo real control
            ((System.ComponentModel.ISupportInitialize)(SkinFramework)).BeginInit();
            // Adding the control to Controls inside the BeginInit/EndInit pair hosts it on this
            // form before LoadSkin is invoked on it by reflection.
            this.Controls.Add((Control)SkinFramework);
            ((System.ComponentModel.ISupportInitialize)(SkinFramework)).EndInit();
            // invoke some method
            object[] args = { GetSkinFilePath(), GetSkinName() }; ;
            // The skin is loaded from "qb_skin.ini" in the Components\Skin folder under the
            // install directory.
            SkinFramework.GetType().GetMethod("LoadSkin").Invoke(SkinFramework, args);
        }
        public void ApplyLicense()
        {
            Assembly Interop = Assembly.LoadFrom(GetQBIstallPath() + @"\Interop.XtremeSkinFramework.dll");
            String xtremeSkinF
            = Interop.GetType("XtremeSkinFramework.SkinFrameworkGlobalSettingsClass", true).Namespace;
            // The verbatim string, line breaks included, is passed whole to the License property.
            string KEY = @"Skin Framework Control Copyright (c) 2003-2012 Codejock Software
PRODUCT-ID: Codejock.SkinFramework.ActiveX.v15.3
VALIDATE-CODE: YOUR-VALIDATE-CODE";

            object instance = Interop.CreateInstance("XtremeSkinFramework.SkinFrameworkGlobalSettingsClass");
            instance.GetType().GetProperty("License").SetValue(instance, KEY, null);
        }
        public string GetSkinFilePath()
        {
          
            string path = GetQBIstallPath();
        
            return string.Format(@"{0}\Components\Skin", path);

        }
        public void ApplySkin()
        {
          
         

            // ApplyWindow takes the handle as a 32-bit integer; reading Handle creates the window
            // if it does not exist yet.
            object[] args = { Handle.ToInt32() };
            SkinFramework.GetType().GetMethod("ApplyWindow").Invoke(SkinFramework, args);
            // Together with the next flag, this makes the skin apply to windows and threads
            // created later, not only to this form.
            SkinFramework.GetType().GetProperty("AutoApplyNewThreads").SetValue(SkinFramework, true, null);
            SkinFramework.GetType().GetProperty("AutoApplyNewWindows").SetValue(SkinFramework, true, null);

        }
        public string GetSkinName()
        {
            return "qb_skin.ini";
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Kill ends the entire process, including any other windows and threads, not just this
            // form.
            Process.GetCurrentProcess().Kill();
           
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // Made topmost on load and dropped again on Deactivate, so the form stays in front
            // only while it has focus.
            TopMost = true;
        }
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hwnd);

        private void Form_Deactivate(object sender, EventArgs e)
        {
            TopMost = false;
        }

    }
}
