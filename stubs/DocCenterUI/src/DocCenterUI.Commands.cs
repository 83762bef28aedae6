// Stands in for the Doc Center screens (DocCenterUI) (namespace DocCenterUI.Commands): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the arguments of the commands the Doc Center windows hand the host.
using System;
using System.Collections.Generic;
using DocCenterUI.ViewModel;

namespace DocCenterUI.Commands
{
    /// <summary>
    /// A command used in a Doc Center window (full, mini or attach dialog): its name and the
    /// documents it acts on (empty for window commands). One type for the UI and the document
    /// commands, as the bridge handles both in one OnCommandExecuted.
    /// </summary>
    public class DocCenterCommandEventArgs : EventArgs
    {
        public DocCenterCommandEventArgs(string commandName, IList<DocItem> docItems)
        {
            CommandName = commandName;
            DocItems = docItems ?? new List<DocItem>();
        }

        public string CommandName { get; private set; }

        public IList<DocItem> DocItems { get; private set; }
    }
}
