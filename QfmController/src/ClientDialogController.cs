/*
 * Turns the folders and files the user picks into the client dialogs' bound lists. Sources are
 * kept once each. A folder whose top level holds no company file but which has subfolders is split
 * into one client per subfolder with a company file anywhere below it. Company files are
 * recognised only by extension, through ExternalFileInfo.
 */
using System.Diagnostics;
using System.IO;
using QfmController.ControllerInterface;
using QfmExternalCommunication;

namespace QfmController
{
    /// <summary>
    /// Fills the add/edit client dialogs' lists.
    /// </summary>
    public class ClientDialogController : IDialogController
    {
        public void AddSource(string source, StringItemBindingList sources)
        {
            // Null or empty sources and ones already listed are skipped, so picking the same
            // source twice leaves one entry.
            if (!string.IsNullOrEmpty(source) && !sources.Contains(source))
            {
                sources.Add(new StringItem(source));
            }
        }

        public void AddSources(string[] sources, StringItemBindingList list)
        {
            foreach (var source in sources)
            {
                AddSource(source, list);
            }
        }

        public void AddClientAndSource(string client, string folder, StringPairBindingList clients)
        {
            foreach (var pair in clients)
            {
                // Duplicates are judged by folder alone, ignoring case: a second client for a
                // listed folder is dropped, while two different folders may share a client name.
                if (string.Equals(pair.SecondValue, folder, System.StringComparison.OrdinalIgnoreCase)) return;
            }
            clients.Add(new StringPair(client, folder));
        }

        /// <summary>
        /// A folder holds several clients when it has no company file of its own but its subfolders have.
        /// </summary>
        public bool HasClients(string folder)
        {
            return !HasCompanyFiles(folder, SearchOption.TopDirectoryOnly)
                   && Directory.GetDirectories(folder).Length > 0;
        }

        public void AddClientsFromSource(string folder, StringPairBindingList clients)
        {
            foreach (var subfolder in Directory.GetDirectories(folder))
            {
                if (HasCompanyFiles(subfolder, SearchOption.AllDirectories))
                {
                    // The client is named after the subfolder's last path segment, so
                    // C:\Data\North becomes "North".
                    AddClientAndSource(Path.GetFileName(subfolder), subfolder, clients);
                }
            }
        }

        /// <summary>
        /// Opens the user's documents in the desktop's file browser, to drag files or folders from.
        /// </summary>
        public void OpenSourceApplication()
        {
            Process.Start(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments));
        }

        private static bool HasCompanyFiles(string folder, SearchOption option)
        {
            foreach (var file in Directory.GetFiles(folder, "*", option))
            {
                // Returns at the first file with a known extension, but GetFiles has already built
                // the full array of paths by then.
                if (ExternalFileInfo.IsKnownExtension(Path.GetExtension(file))) return true;
            }
            return false;
        }
    }
}
