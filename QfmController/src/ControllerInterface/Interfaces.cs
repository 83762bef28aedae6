/*
 * Declares the controller contracts the UI calls: client management and backup, login and vault
 * checks, source-folder dialogs, file upgrade and file icons. The binding lists are handed in so a
 * controller can fill the UI's lists in place.
 */
using System.Collections.Generic;
using System.Drawing;
using QfmModel;

namespace QfmController.ControllerInterface
{
    /// <summary>
    /// The main controller: the client list and the backup of the File Manager's data.
    /// </summary>
    public interface IController
    {
        ClientCollection Clients { get; }
        void AddClient(string name, IEnumerable<string> sources);
        void UpdateClient(string name, IEnumerable<string> sources);
        void RemoveClient(string name);
        bool HasLogin();
        void CreateBackup(string backupFile, string userName, string password);
        /// <summary>
        /// Unlike CreateBackup, it reports an outcome as a bool, and it takes the same name and
        /// password.
        /// </summary>
        bool RestoreBackup(string backupFile, string userName, string password);
    }

    public interface ILoginController
    {
        string UserName { get; }
        string QuestionOne { get; }
        string QuestionTwo { get; }
        string AnswerOne { get; }
        string AnswerTwo { get; }
        bool IsValidChallenge(string question);
        bool AreValidChallenges(string first, string second);
        bool IsValidAnswer(string answer);
        /// <summary>
        /// Takes the password and its confirmation, separately from the complexity check.
        /// </summary>
        bool IsValidPassword(string password, string confirm);
        bool IsComplexPassword(string password);
        bool IsValidUserName(string userName);
        bool IsValidLogin(string userName, string password);
        bool IsValidNewLogin(string userName, string password);
        void ClearVault();
        /// <summary>
        /// The challenges arrive as the bound pair list from the login screen.
        /// </summary>
        void UpdateVaultLogin(string userName, string password, StringPairBindingList challenges);
    }

    public interface IDialogController
    {
        /// <summary>
        /// Adds to the given bound list instead of returning a new one.
        /// </summary>
        void AddSource(string source, StringItemBindingList sources);
        void AddSources(string[] sources, StringItemBindingList list);
        void AddClientAndSource(string client, string folder, StringPairBindingList clients);
        bool HasClients(string folder);
        void AddClientsFromSource(string folder, StringPairBindingList clients);
        void OpenSourceApplication();
    }

    public interface IUpgradeController
    {
        /// <summary>
        /// Receives the earlier selection so the result can be built from it.
        /// </summary>
        ClientFileCollection ListCheckedFiles(ClientCollection clients, ClientFileCollection initialFiles);
        string UpgradeFile(ClientFile file, string clientName);
    }

    public interface IFileImageController
    {
        Image IconForFileType(ClientFile file);
    }
}
