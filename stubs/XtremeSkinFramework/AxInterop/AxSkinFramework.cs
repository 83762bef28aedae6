// Stands in for the Codejock skin ActiveX control (Windows-only): a plain stand-in that keeps the skin named and paints
// nothing, so the forms keep their own look.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxXtremeSkinFramework
{
    public class AxSkinFramework : Control, ISupportInitialize
    {
        public AxSkinFramework()
        {
            Visible = false;
        }

        public string SkinPath { get; private set; }
        public string SkinIni { get; private set; }
        public bool AutoApplyNewThreads { get; set; }
        public bool AutoApplyNewWindows { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void LoadSkin(string path, string ini)
        {
            SkinPath = path;
            SkinIni = ini;
        }

        public void ApplyWindow(int hwnd)
        {
        }
    }
}
