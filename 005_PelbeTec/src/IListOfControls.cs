using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// Extended tab order: the controls in the order added, each with a flag saying whether
    /// GetNext and GetPrevious may stop on it.
    /// </summary>
    public interface IListOfControls
    {
        void Add(Control ctrl);
        void Add(Control ctrl, bool bTabStop);
        Control GetNext(Control activeControl);
        Control GetPrevious(Control activeControl);
        void SetFirstControl(Control ctrl);
        void SetCurrentControl(Control ctrl);
        Control GetFirstControl();
    }
}
