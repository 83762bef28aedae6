/*
 * A TextBox that reports text-selection transitions through TextSelected and TextUnSelected, and
 * focus gained or lost through PastableComponentEnter and PastableComponentLeave. bTextIsSelected
 * holds the last reported state, so a transition is raised once, not on every key or mouse event.
 * The check runs on focus gained, key-up and mouse-up. Unlike the combo-box version, it also runs
 * when code sets SelectedText or SelectionLength, so selection changes made programmatically are
 * reported as well. On focus loss, TextUnSelected is raised whenever a handler exists, whatever
 * the remembered state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace PelbeTec
{
    public class ClipboardNotificationTextBox : TextBox
    {
        /// <summary>
        /// Last selection state sent to listeners; starts false and is changed only after a handler
        /// is invoked.
        /// </summary>
        private System.Boolean bTextIsSelected;
        
        private System.ComponentModel.IContainer components;


        public event PelbeTec.TextSelectedHandler TextSelected;
        public event PelbeTec.TextUnSelectedHandler TextUnSelected;
        public event PelbeTec.PastableComponentEnterHandler PastableComponentEnter;
        public event PelbeTec.PastableComponentLeaveHandler PastableComponentLeave;

        public ClipboardNotificationTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds the box to the container, such as a parent control's components, so it is disposed
        /// with it; a null container throws.
        /// </summary>
        public ClipboardNotificationTextBox(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Checks the selection before raising Enter, so a listener handling Enter already knows
        /// whether text is selected.
        /// </summary>
        protected override void OnGotFocus(System.EventArgs e)
        {
            NotifyTextSelectionChange();
            
            if (this.PastableComponentEnter != null)
                PastableComponentEnter();
            
            base.OnGotFocus(e);
        }


        /// <summary>
        /// Always raises TextUnSelected when a handler exists, even if the flag was already false,
        /// then resets the flag.
        /// </summary>
        protected override void OnLostFocus(System.EventArgs e)
        {
            if (TextUnSelected != null)
            {   //forces check
                TextUnSelected();
                bTextIsSelected = false;
            }

            if (this.PastableComponentLeave != null)
                PastableComponentLeave();
            
            base.OnLostFocus(e);
        }


        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            NotifyTextSelectionChange();
            base.OnKeyUp(e);
        }


        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs mevent)
        {
            NotifyTextSelectionChange();
            base.OnMouseUp(mevent);
        }


        /// <summary>
        /// After the base replaces the selection, the check runs again; if the selection has
        /// collapsed to length 0, listeners receive TextUnSelected.
        /// </summary>
        public override string SelectedText
        {
            get
            {
                return base.SelectedText;
            }

            set
            {
                base.SelectedText = value;
                NotifyTextSelectionChange();
            }
        }


        /// <summary>
        /// Setting 5 while the flag is false raises TextSelected if a handler exists; setting 0
        /// afterwards raises TextUnSelected. NotifyTextSelectionChange reads the length back
        /// through this getter.
        /// </summary>
        public override int SelectionLength
        {
            get
            {
                return base.SelectionLength;
            }

            set
            {
                base.SelectionLength = value;
                NotifyTextSelectionChange();
            }
        }

        
        /// <summary>
        /// Reports only transitions: a length above 0 with the flag false raises TextSelected, and
        /// a length of 0 with the flag true raises TextUnSelected. The flag moves only when the
        /// matching handler was present, so a listener attached later still sees the next real
        /// transition.
        /// </summary>
        private void NotifyTextSelectionChange()
        {
            if (SelectionLength > 0)
            {
                if (!bTextIsSelected && TextSelected != null)
                {
                    TextSelected();
                    bTextIsSelected = true;
                }
            }
            else if (bTextIsSelected)
            {
                if (TextUnSelected != null)
                {
                    TextUnSelected();
                    bTextIsSelected = false;
                }
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }

}
