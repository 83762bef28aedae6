using System;
using System.Collections.ObjectModel;
using System.IO;
using QfmExternalCommunication;

namespace QfmModel
{
    /// <summary>
    /// A client: its name, the folders and files it was added from, and the company files found in them.
    /// </summary>
    public class Client
    {
        public Client(string name)
        {
            Name = name;
            Sources = new Collection<string>();
            ClientFiles = new ClientFileCollection();
        }

        public string Name { get; set; }
        public Collection<string> Sources { get; private set; }
        public ClientFileCollection ClientFiles { get; private set; }

        /// <summary>
        /// Finds the client's files again in its sources: a folder gives every company file in it and below it.
        /// </summary>
        public void RefreshFiles()
        {
            ClientFiles.Clear();
            foreach (var source in Sources)
            {
                if (Directory.Exists(source))
                {
                    foreach (var path in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    {
                        AddFile(path);
                    }
                }
                else if (File.Exists(source))
                {
                    AddFile(source);
                }
            }
        }

        private void AddFile(string path)
        {
            if (ExternalFileInfo.IsKnownExtension(Path.GetExtension(path)) && !ClientFiles.Contains(path))
            {
                ClientFiles.Add(new ClientFile(path));
            }
        }
    }

    public class ClientCollection : KeyedCollection<string, Client>
    {
        public ClientCollection() : base(StringComparer.CurrentCultureIgnoreCase)
        {
        }

        protected override string GetKeyForItem(Client item)
        {
            return item.Name;
        }
    }
}
