// Stands in for the company file search service (CFSearch) (namespace CFSearch): a plain stand-in for the product's
// screen/service assembly that the features bridge (040) drives. The find-company-file dialog is an empty WPF window;
// it keeps the file chosen in it and how to open it (nothing chosen: empty path, normal open).
using System.Windows;

namespace CFSearch
{
    /// <summary>How the chosen company file is to be opened.</summary>
    public enum FileOpenMode
    {
        Normal = 0,
        MultiUser = 1,
        SingleUser = 2,
    }

    public class FindCompanyFile : Window
    {
        private readonly bool isAccountant;

        public FindCompanyFile(bool isAccountant)
        {
            this.isAccountant = isAccountant;
            Title = "Find a Company File";
            Width = 600;
            Height = 400;
            SelectedCompanyFilePath = string.Empty;
            OpenMode = FileOpenMode.Normal;
        }

        /// <summary>The company file the user chose.</summary>
        public string SelectedCompanyFilePath { get; set; }

        public FileOpenMode OpenMode { get; set; }

        public string GetSelectedCompanyFilePath()
        {
            return SelectedCompanyFilePath;
        }

        public FileOpenMode GetFileOpenMode()
        {
            return OpenMode;
        }
    }
}
