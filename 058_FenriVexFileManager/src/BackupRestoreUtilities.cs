namespace FenriVexFileManager
{
  #region Using Directives
  using System;
  using System.Globalization;
  using System.IO;
  using QfmCommon.Utilities;
  using QfmCommon.Exceptions;
  using FenriVexFileManager.Properties;
  using QfmController.ControllerInterface;
  using FenriVexFileManager.Forms;
  using System.Windows.Forms;


  #endregion

  /// <summary>
  /// Runs the backup and restore dialogs in sequence and hands the location and credentials they
  /// collect to the controller.
  /// </summary>
  public class BackupRestoreUtilities
  {
    #region Data Members

    private const string _backupExtension = ".QBFM";

    private IController _controller = null;
    private string _exportFolder = null;
    private bool _hasLogin = false;

    #endregion

    #region Properties

    public string ExportFolder
    {
      get { return _exportFolder; }
      set { _exportFolder = value; }
    }

    #endregion

    #region Constructors

    public BackupRestoreUtilities(IController controller, string exportFolder)
    {
      if (controller == null)
      {
        throw new QfmArgumentException(string.Format(CultureInfo.CurrentCulture, QfmCommon.Properties.CommonErrorMessage.NullArgument, "controller"));
      }
      _controller = controller;
      // A null export folder becomes empty, so the location dialog is never given null.
      _exportFolder = (!string.IsNullOrEmpty(exportFolder)) ? exportFolder : string.Empty;
      // Login state is read once, so a login created later is not seen by this instance.
      _hasLogin = _controller.HasLogin();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initiates backup process
    /// </summary>
    public void CreateFileManagerBackup()
    {
      // With no login the backup goes straight to the location dialog. Otherwise the user must
      // pass the login challenge first.
      if (!_hasLogin || LoginToQfmForBackup())
      {
        this.CreateFileManagerBackupLocation(_exportFolder, string.Empty);
      }
    }

    /// <summary>
    /// Initiates restore process
    /// </summary>
    public bool RestoreFileManagerBackup()
    {
      // A restore always starts with empty file, key and name fields.
      bool result = RestoreBackupFromLocation(string.Empty, string.Empty, string.Empty);
      return result;
    }

    #endregion

    #region Backup methods

    /// <summary>
    /// Gets the backup file location from user
    /// </summary>
    private void CreateFileManagerBackupLocation(string folder, string file)
    {
      DialogResult result = DialogResult.None;
      using (CreateBackupLocationForm form = new CreateBackupLocationForm())
      {
        form.DefaultExtension = _backupExtension;
        form.FileName = file;
        form.FolderLocation = folder;
        result = form.ShowDialog();
        // The user's entries are read back before the form is disposed, so a later Retry can
        // reopen with them.
        folder = form.FolderLocation;
        file = form.FileName;
      }
      if (result == DialogResult.OK)
      {
        CreateFileManagerBackupFile(folder, file);
      }
    }

    /// <summary>
    /// Gets the user name and password used for backup
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="file"></param>
    private void CreateFileManagerBackupFile(string folder, string file)
    {
      DialogResult result = DialogResult.None;
      string useName = string.Empty;
      string password = string.Empty;

      using (CreateBackupRestorationForm form = new CreateBackupRestorationForm())
      {
        form.HasLogin = _hasLogin;
        result = form.ShowDialog();
        useName = form.UserName;
        password = form.UserPassword;
      }
      if (result == DialogResult.OK)
      {
        // The folder is remembered as soon as credentials are accepted, even if the backup below
        // then fails.
        _exportFolder = folder;

        try
        {
          // An invalid folder or file name can throw ArgumentException here, which the second
          // catch reports.
          string backupFileLocation = Path.Combine(folder, file);
          _controller.CreateBackup(backupFileLocation, useName, password);

          using (CreateBackupCompleteForm form = new CreateBackupCompleteForm())
          {
            form.FileName = file;
            form.FolderLocation = folder;
            form.ShowDialog();
          }
        }
        catch (QfmException qe)
        {
          QfmLogger.LogException(qe);
          QfmMessages.DisplayErrorMessage(qe.Message, ErrorMessages.CaptionError);
        }
        catch (ArgumentException e)
        {
          QfmLogger.LogException(e);
          QfmMessages.DisplayErrorMessage(String.Format(CultureInfo.CurrentCulture, ErrorMessages.MessageCreateBackupError, e.Message), ErrorMessages.CaptionError);
        }

      }
      else if (result == DialogResult.Retry)
      {
        // Retry reopens the location dialog with the current entries. Each Retry nests one more
        // call.
        CreateFileManagerBackupLocation(folder, file);
      }
    }

    /// <summary>
    /// Collects Fenrivex Vault login information
    /// </summary>
    /// <returns>true if login information is available, else false</returns>
    private bool LoginToQfmForBackup()
    {
      LoginUtilities login = new LoginUtilities();
      bool loggedInformation = login.CreateOrChallengeForBackup(_controller);
      return loggedInformation;
    }

    #endregion

    #region Restore methods

    /// <summary>
    /// Called from RestoreBackupFromLocation() when a QfmCryptoException is caught.
    /// Lets user try to fix the problem and try restore again.
    /// </summary>
    /// <param name="restoreFile">The file the user has selected for restoration.</param>
    /// <param name="restoreKey">The key the user has entered for restoretion.</param>
    /// <param name="restoreName">the user's name</param>
    /// <returns></returns>
    private bool RestoreBackupError(string restoreFile, string restoreKey, string restoreName)
    {
      using (RestoreBackupErrorForm form = new RestoreBackupErrorForm())
      {
        form.ShowDialog();
      }
      // Reopens the login form with the previous file, key and name so the user can correct them.
      // This repeats until success, cancel or a non-crypto error.
      return RestoreBackupFromLocation(restoreFile, restoreKey, restoreName);
    }

    /// <summary>
    /// Gets the user name and password used for backup in Fenrivex Vault
    /// </summary>
    /// <param name="restoreFile">The file to restore from.</param>
    /// <param name="restoreKey">The key used for restoration.</param>
    /// <param name="restoreName">the user's name</param>
    /// <returns></returns>
    private bool RestoreBackupFromLocation(string restoreFile, string restoreKey, string restoreName)
    {
      bool result = false;
      bool userCancelled = false;
      DialogResult dr = DialogResult.None;
      using (RestoreBackupLoginForm form = new RestoreBackupLoginForm())
      {
        form.RestoreFile = restoreFile;
        form.RestoreKey = restoreKey;
        form.RestoreName = restoreName;
        dr = form.ShowDialog();
        restoreFile = form.RestoreFile;
        restoreKey = form.RestoreKey;
        restoreName = form.RestoreName;
      }
      if (dr == DialogResult.OK)
      {
        try
        {
          // The argument order is file, name, key, which differs from this method's parameter
          // order.
          result = _controller.RestoreBackup(restoreFile, restoreName, restoreKey);
          if (result)
          {
            using (RestoreBackupCompleteForm form = new RestoreBackupCompleteForm())
            {
              form.ShowDialog();
            }
            LoginUtilities login = new LoginUtilities();
            // The restore login is changed only after a successful restore.
            login.ChangeRestoreLogin(_controller);
          }
        }
        catch (QfmCryptoException cryptoEx)
        {
          //didn't restore--show message that says they need to try again because of key problems
          QfmLogger.LogException(cryptoEx);
          // The result comes from the retried attempt, not from this one.
          result = RestoreBackupError(restoreFile, restoreKey, restoreName);
        }
        catch (QfmException qe)
        {
          QfmLogger.LogException(qe);
          // Other errors are reported once and return false without another attempt.
          QfmMessages.DisplayErrorMessage(qe.Message, MessageResource.ErrorCaption);
        }
      }
      else
      {
        // Only leaving the login form without OK counts as cancelling. A failed restore does not
        // show the cancelled form.
        userCancelled = true;
      }

      /* If the user left the form without 
       * restoring a backup, show the cancelled
       * form. */
      if (userCancelled)
      {
        using (RestoreBackupCancelledForm form = new RestoreBackupCancelledForm())
        {
          form.ShowDialog();
        }
      }
      // False when cancelled, when an error was caught, or when the controller reports no restore.
      return result;
    }

    #endregion
  }
}
