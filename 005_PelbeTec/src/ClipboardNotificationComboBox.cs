/*
 * A ComboBox that raises TextSelected when its edit text goes from no selection to some selection,
 * and TextUnSelected on the way back. It raises PastableComponentEnter when it gains focus and
 * PastableComponentLeave when it loses focus. bTextIsSelected remembers the last reported state,
 * so each transition is reported once. The check runs on focus gained, key-up, mouse-up and text
 * updates. Losing focus raises TextUnSelected whenever a handler is attached, whatever the
 * remembered state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace PelbeTec
{
    public class ClipboardNotificationComboBox : ComboBox
    {        
        /// <summary>
        /// Last selection state reported to listeners; it starts false and changes only when a
        /// matching handler was actually invoked.
        /// </summary>
        protected System.Boolean bTextIsSelected;    
        private System.ComponentModel.IContainer components;


        public event PelbeTec.TextSelectedHandler TextSelected;
        public event PelbeTec.TextUnSelectedHandler TextUnSelected;
        public event PelbeTec.PastableComponentEnterHandler PastableComponentEnter;
        public event PelbeTec.PastableComponentLeaveHandler PastableComponentLeave;

        public ClipboardNotificationComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers with the container so that disposing the container disposes this box; a null
        /// container throws before initialisation.
        /// </summary>
        public ClipboardNotificationComboBox(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }


        /// <summary>
        /// The selection is checked before Enter is raised, so listeners learn the selection state
        /// first.
        /// </summary>
        protected override void OnGotFocus(System.EventArgs e)
        {
            NotifyTextSelectionChange();
            
            if (this.PastableComponentEnter != null)
                PastableComponentEnter();
            
            base.OnGotFocus(e);
        }


        /// <summary>
        /// Raises TextUnSelected even if nothing was selected, then clears the flag; with no
        /// handler attached, the flag keeps its old value.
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

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            NotifyTextSelectionChange();
            base.OnMouseUp(e);
        }

        protected override void OnTextUpdate(System.EventArgs e)
        {
            NotifyTextSelectionChange();
            base.OnTextUpdate(e);
        }

        
        /// <summary>
        /// Worked trace: selecting 3 characters with the flag false raises TextSelected and sets
        /// the flag. Further key-ups while the length stays above 0 raise nothing. Collapsing to
        /// length 0 raises TextUnSelected and clears the flag. If no TextSelected handler is
        /// attached, the flag stays false, so a listener added later still receives the first
        /// transition.
        /// </summary>
        protected void NotifyTextSelectionChange()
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
