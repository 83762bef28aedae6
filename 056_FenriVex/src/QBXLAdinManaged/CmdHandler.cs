using System.Diagnostics;

namespace QBXLAdinManaged
{
    /// <summary>
    /// One menu entry the add-in puts on the host's menus: picking it opens its workbook. Like a VB class
    /// initializer it takes no arguments: it takes the entry from Procedures.tempVisibleName, tempQBCommand and
    /// fileToLaunch, which the caller sets just before.
    /// </summary>
    public class CmdHandler : FenriVex.ICommandCallback
    {
        public readonly string visibleName;
        public readonly string qbCommand;
        public readonly string fileToLaunch;
        public int menuItemRef = -1;

        public CmdHandler()
        {
            visibleName = Procedures.tempVisibleName;
            qbCommand = Procedures.tempQBCommand;
            fileToLaunch = Procedures.fileToLaunch;
        }

        public void Execute()
        {
            string logThis = "CmdHandler " + qbCommand + " opens " + fileToLaunch;
            XLAddin.logThisAction(ref logThis);
            Process.Start(new ProcessStartInfo(fileToLaunch) { UseShellExecute = true });
        }
    }
}
