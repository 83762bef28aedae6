/*
 * Switches which email group is active in the editor. Process runs a fixed sequence of hooks that
 * ActiveItemChange implements. The outgoing item's editor contents are saved only if it has
 * transactions to send. If it differs from the new item, it is deselected and its name turns
 * black. The new item is then selected, its name turns white, and its settings are loaded into the
 * shared QBMailEdit.msg editor message. Each save or restore builds a fresh
 * EmailGroupEditorInterface over the same model.
 */
using QBMoneyBar.Items;
using System.Windows.Media;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using ManagedCommon.Utils;
using WpfQBMailEdit;
using ManagedCommon.Utils.Tracing;

namespace QBMoneyBar.Utils
{
    internal abstract class IEmailCActiveItemChangeBase
    {
        protected abstract void ApplyBrush(EmailGroup EmailGroup, Brush color);
        protected abstract void SaveEmailEditorContents(EmailGroup curEmailGroup);
        protected abstract void RestoreEmailEditorContents(EmailGroup curItem);
        protected abstract void SelectItem(EmailGroup EmailGroup);
        protected abstract void DeSelectItem(EmailGroup EmailGroup);
        protected abstract bool MeetsCriteria(EmailGroup EmailGroup);

        /// <summary>
        /// curItem is passed by ref so the caller's field ends up pointing at newItem. The save
        /// must run before the restore, or the old item's edits would be overwritten. Example: A (3
        /// to send) → B saves A, blackens A, then selects B, whitens B and loads B. Passing the
        /// same item again still saves it and then reloads it, but leaves its selection and colour
        /// alone until the select step.
        /// </summary>
        internal void Process(ref EmailGroup curItem, EmailGroup newItem)
        {
            if (curItem != null)
            {
                // A group with zero TransactionsToSend is never saved back, so edits made to it
                // while it is active are dropped when switching away.
                if (MeetsCriteria(curItem))
                {
                    SaveEmailEditorContents(curItem);
                }

                if (curItem != newItem)
                {
                    DeSelectItem(curItem);
                    ApplyBrush(curItem, Brushes.Black);
                }
            }
            // The ref field is updated before the selection hooks run, so the caller already sees
            // the new item while it is being selected.
            curItem = newItem;
            SelectItem(curItem);
            ApplyBrush(curItem, Brushes.White);
            RestoreEmailEditorContents(curItem);
        }
    }

    internal class ActiveItemChange : IEmailCActiveItemChangeBase
    {
        private QBMoneyBar.Model.EmailCModelXml Model { get; set; }

        public ActiveItemChange(QBMoneyBar.Model.EmailCModelXml model)
        {
            this.Model = model;
        }

        protected override void ApplyBrush(EmailGroup EmailGroup, Brush color)
        {
            EmailGroup.NameBrush = color;
        }
        protected override void SaveEmailEditorContents(EmailGroup curEmailGroup)
        {
            // The interface holds nothing but the model, so creating one per call carries no state
            // between saves and restores.
            EmailGroupEditorInterface EmailGroupEditor = new EmailGroupEditorInterface(Model);
            EmailGroupEditor.GetEmailSettingsFromEditor(curEmailGroup, QBMailEdit.msg);
        }
        protected override void RestoreEmailEditorContents(EmailGroup curEmailGroup)
        {
            EmailGroupEditorInterface EmailGroupEditor = new EmailGroupEditorInterface(Model);
            EmailGroupEditor.SetEmailSettingsIntoEditor(curEmailGroup, QBMailEdit.msg);
        }
        protected override void SelectItem(EmailGroup EmailGroup)
        {
            SetSelection(EmailGroup, true);
        }
        protected override void DeSelectItem(EmailGroup EmailGroup)
        {
            SetSelection(EmailGroup, false);
        }
        /// <summary>
        /// This is the save rule used by Process: only a positive count qualifies, so 0 or a
        /// negative value skips the save.
        /// </summary>
        protected override bool MeetsCriteria(EmailGroup EmailGroup)
        {
            return EmailGroup.TransactionsToSend > 0;
        }

        static void SetSelection(EmailGroup EmailGroup, bool SelectionStatus)
        {
            EmailGroup.EmailGroupSelected = SelectionStatus;
        }
    }
}
