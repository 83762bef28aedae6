/*
 * Starts the desktop file manager. It logs the configured culture and the thread's current
 * cultures, applies the configured culture to this thread, and checks that a supported FenriVex
 * version is installed. A named mutex then lets only the first running instance open the UI, and a
 * later instance tries to raise the other process's window instead. LaunchFileManager may show a
 * welcome dialog and save the user's choice to skip it, then runs the main form until it closes.
 * Argument, IO, application, access and Qfm exceptions that escape startup are logged, and the
 * process then ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using FenriVexFileManager.Properties;
using Exception = System.Exception;
using QfmCommon.Exceptions;
using QfmCommon.Utilities;
using QfmController;
using QfmController.FileOperations;
using QfmModel;

namespace FenriVexFileManager
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            // The Mutex constructor overwrites this through its out parameter before it is read.
            var createdNew = true;
            QfmLogger.LogMessage("App.Config culture : " + Settings.Default.Culture);
            QfmLogger.LogMessage("Before Thread culture : " + Thread.CurrentThread.CurrentCulture);
            QfmLogger.LogMessage("Before thread UI culture : " + Thread.CurrentThread.CurrentUICulture);

            #region Set culture and UI culture

            // Both cultures come from one setting and are set before any form or resource lookup,
            // so MessageResource text and number or date formatting follow the configured culture.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(Settings.Default.Culture);
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(Settings.Default.Culture);

            QfmLogger.LogMessage("After Thread culture : " + Thread.CurrentThread.CurrentCulture);
            QfmLogger.LogMessage("After thread UI culture : " + Thread.CurrentThread.CurrentUICulture);

            #endregion

            QfmLogger.LogMessage("64 bit Process : " + Environment.Is64BitProcess);
            try
            {
                QfmLogger.LogEmptyLines(3);
                QfmLogger.LogMessage( "********* STARTING FENRIVEX FILE MANAGER *********");

                // This check runs before the mutex is taken, so a second instance also checks and
                // can show this message.
                if (!QBLauncher.IsValidVersionOfFenriVexInstalled())
                {
                    MessageBox.Show(MessageResource.MinimumSupportedFenriVexVersionMissing);
                    return;
                }

                //there is only one instance of this application allowed to execute at one time
                using (var mutex = new Mutex(true, "FenriVexFileManager", out createdNew))
                {
                    // createdNew is true only for the process that created the mutex. The using
                    // block spans LaunchFileManager, so the mutex stays held until the main form
                    // closes.
                    if (createdNew)
                    {
                        // These calls must come before any window is created, which includes the
                        // welcome form.
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);

                        LaunchFileManager();
                    }
                    else
                    {
                        BringFormToFront("FenriVexFileManager");
                    }
                }
            }
            catch (ArgumentException ex)
            {
                QfmLogger.LogException(ex);
            }
            catch (IOException ex)
            {
                QfmLogger.LogException(ex);
            }
            catch (ApplicationException ex)
            {
                QfmLogger.LogException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                QfmLogger.LogException(ex);
            }
            catch (QfmException ex)
            {
                QfmLogger.LogException(ex);
            }
        }

        private static void LaunchFileManager()
        {
            #region Welcome Page

            if (!Settings.Default.SkipWelcomeScreen)
            {
                using (var form = new WelcomeForm())
                {
                    var welcomeFormResult = form.ShowDialog();
                    // The skip flag is saved only when the dialog returns OK with DoNotShow set.
                    // Any other result still goes on to the main form.
                    if (welcomeFormResult == DialogResult.OK && form.DoNotShow)
                    {
                        try
                        {
                            Settings.Default.SkipWelcomeScreen = true;
                            Settings.Default.Save();
                        }
                        catch (System.PlatformNotSupportedException ex)
                        {
                            QfmLogger.LogException(ex);
                            QfmMessages.DisplayErrorMessage(ex.Message, ErrorMessages.CaptionPlatformNotSupported);
                            // If the setting cannot be saved, the main form is never opened.
                            return;
                        }
                    }
                }
            }

            #endregion
            try
            {
                Application.Run(new FileManagerMain());
            }
            catch (System.Exception ex)
            {
                // Exceptions from the message loop are only logged, so the process exits quietly
                // after them.
                QfmLogger.LogMessage("shutdown: " + ex);
            }
        }

        private static void BringFormToFront(string processName)
        {
            try
            {
                QfmLogger.LogMessage(string.Format("Bringing process :{0} to the front", processName));
                // The process name matches the mutex name. Filtering by Id excludes this process,
                // and the first other match is used.
                var retval = Array.FindAll(Process.GetProcessesByName(processName), p => p.Id != Process.GetCurrentProcess().Id);
                if (retval.Length > 0)
                {
                    // MainWindowHandle can be zero if the other process has no main window yet.
                    var pid = retval[0].MainWindowHandle;
                    NativeMethods.ShowWindow(pid, 1);
                    NativeMethods.SetForegroundWindow(pid);
                }
                else
                {
                    QfmLogger.LogErrorMessage(string.Format("Unable to locate process:{0}, instances:{1}", processName, retval.Length));
                }
            }
            catch (System.Exception ex)
            {
                // Any failure here is wrapped in a QfmException, which Main catches and logs.
                throw new QfmException(string.Format(ErrorMessages.MessageWindowFrontError, processName), ex);
            }
        }
    }
}
