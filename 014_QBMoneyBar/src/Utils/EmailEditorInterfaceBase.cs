/*
 * Copies email settings between an EmailGroup and an editor EmailMessage in both directions. The
 * base class's two public methods fix the order of steps and check for a null message. For
 * loading, that order is: clear the attachments, set the size limit, then either fill the message
 * or reset it. For reading back, it is: either copy into the group or reset the selected group.
 * EmailGroupEditorInterface supplies the steps, and both of its criteria return true, so its fill
 * and read-back branches are the ones taken. Attachment entries are added to the static
 * QBMailEdit.msg, which is the message ActiveItemChange passes in as settings.
 */
using System;
using System.Linq;
using WpfQBMailEdit;
using QBMoneyBar.ViewModel;
using QBMoneyBar.Items;
using QBMoneyBar.Model;
using ManagedCommon.Utils;
using System.Windows.Controls;
using ManagedCommon.Utils.Tracing;


namespace QBMoneyBar.Utils
{
    internal abstract class EmailEditorInterfaceBase
    {
        /// <summary>
        /// Attachments are cleared first so the previous group's files are not left in the editor.
        /// MaxFileSize is refreshed from QuickBooks on every load, before the group's own fields
        /// are written.
        /// </summary>
        public void SetEmailSettingsIntoEditor(EmailGroup curEmailGroup, EmailMessage settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings", "is null in IEmailCEditorInterfaceBase::SetEmailSettingsIntoEditor");
            }

            ClearAttachments(settings);
            ConfigureEmailEditor(settings);

            if (FullFillCriteriaForUpdatingEditor(curEmailGroup))
            {
                UpdateIntoEmailCEditor(curEmailGroup, settings);
            }
            else
            {
                ResetEmailCEditor(settings);
            }
        }

        /// <summary>
        /// Unlike loading, nothing is cleared here. Attachments and the combined email token list
        /// are not copied back into the group.
        /// </summary>
        public void GetEmailSettingsFromEditor(EmailGroup curEmailGroup, EmailMessage settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings", "is null in IEmailCEditorInterfaceBase::GetEmailSettingsFromEditor");
            }

            if (FullFillCriteriaForReadingEditor(curEmailGroup))
            {
                UpdateFromEmailCEditor(curEmailGroup, settings);
            }
            else
            {
                ResetEmailCInfoContent();
            }
        }

        public abstract void EnableEditor();
        protected abstract void ClearAttachments(EmailMessage settings);
        protected abstract bool FullFillCriteriaForUpdatingEditor(EmailGroup curEmailGroup);
        protected abstract void UpdateIntoEmailCEditor(EmailGroup curEmailGroup, EmailMessage settings);
        protected abstract void ResetEmailCEditor(EmailMessage settings);
        protected abstract bool FullFillCriteriaForReadingEditor(EmailGroup curEmailGroup);
        protected abstract void UpdateFromEmailCEditor(EmailGroup curEmailGroup, EmailMessage settings);
        protected abstract void ResetEmailCInfoContent();
        protected abstract void ConfigureEmailEditor(EmailMessage settings);
    }
    internal class EmailGroupEditorInterface : EmailEditorInterfaceBase
    {
        private QBMoneyBar.Model.EmailCModelXml Model { get; set; }

        public EmailGroupEditorInterface(QBMoneyBar.Model.EmailCModelXml model)
        {
            this.Model = model;
        }

        protected override void ConfigureEmailEditor(EmailMessage settings)
        {
            ProxyToQb QBProxy = new ProxyToQb();
            if (QBProxy != null)
            {
                // The size limit is read anew through a new ProxyToQb on every load; it is not
                // cached.
                settings.MaxFileSize = QBProxy.GetEmailMaxFileSize();
            }
        }

        protected override void ClearAttachments(EmailMessage settings)
        {
            settings.FileList.Clear();
        }

        /// <summary>
        /// Always true, so this class never reaches ResetEmailCEditor.
        /// </summary>
        protected override bool FullFillCriteriaForUpdatingEditor(EmailGroup curEmailGroup)
        {
            return true;
        }

        protected override void UpdateIntoEmailCEditor(EmailGroup curEmailGroup, EmailMessage settings)
        {
            settings.From = curEmailGroup.FromAddress;
            settings.FromList = curEmailGroup.FromAddressList;
            settings.To = curEmailGroup.ToAddress;
            settings.Text = curEmailGroup.Body;
            settings.Sub = curEmailGroup.Subject;
            settings.Cc = curEmailGroup.CCAddresses;
            settings.Bcc = curEmailGroup.BccAddresses;

            // Combined email tokens and Alt addresses reach the editor only when the
            // multiple-contact feature is on. With the feature off, the editor's Alt value is left
            // as it was.
            if (MultipleCustomerContactHelper.IsMutipleCustomerContactFeatureEnable())
            {
                // Tokens are built from To, CC and Alt only while the list is empty. Restoring the
                // same group again reuses the list instead of adding the addresses a second time.
                if (curEmailGroup.CombinedEmailsList.Count() == 0)
                {
                    MultipleCustomerContactHelper.AddTokens(curEmailGroup.CombinedEmailsList, curEmailGroup.ToAddress, curEmailGroup.CCAddresses, curEmailGroup.AltAddresses);
                }

                settings.CombinedEmailsList = curEmailGroup.CombinedEmailsList;
                settings.Alt = curEmailGroup.AltAddresses;
            }

            // Each stored name becomes an attachment item that carries only its display name.
            foreach (var item in curEmailGroup.AttachmentList)
            {                
                QBMailEdit.msg.FileList.Add(new FSItemVM() { AttachmentType = QBMailEdit.AttachmentResourceTypes.Attachment, DisplayName = item });
            }
        }

        protected override void ResetEmailCEditor(EmailMessage settings)
        {
        }

        /// <summary>
        /// Always true, so ResetEmailCInfoContent is not reached through GetEmailSettingsFromEditor
        /// in this class.
        /// </summary>
        protected override bool FullFillCriteriaForReadingEditor(EmailGroup curEmailGroup)
        {
            return true;
        }

        protected override void UpdateFromEmailCEditor(EmailGroup curEmailGroup, EmailMessage settings)
        {
            curEmailGroup.FromAddress = settings.From;
            curEmailGroup.FromAddressList = settings.FromList;
            curEmailGroup.ToAddress = settings.To;
            curEmailGroup.Body = settings.Text;
            curEmailGroup.Subject = settings.Sub;
            curEmailGroup.CCAddresses = settings.Cc;
            curEmailGroup.BccAddresses = settings.Bcc;
            // Alt is copied back even when the multiple-contact feature is off; in that case it
            // holds whatever the editor last had.
            curEmailGroup.AltAddresses = settings.Alt;
        }

        /// <summary>
        /// Works on the model's selected group, not on the group passed to
        /// GetEmailSettingsFromEditor. CC and BCC are left as they are, and the From list is
        /// emptied in place rather than replaced.
        /// </summary>
        protected override void ResetEmailCInfoContent()
        {
            EmailGroup curEmailGrp = Model.EmailGroupItemSelected;

            curEmailGrp.Body = string.Empty;
            curEmailGrp.Subject = string.Empty;
            curEmailGrp.FromAddress = string.Empty;
            curEmailGrp.FromAddressList.Clear();
            curEmailGrp.ToAddress = string.Empty;
            curEmailGrp.AltAddresses = string.Empty;

        }
        /// <summary>
        /// Without a selected group, EnableEditor is left unchanged. Otherwise the editor is
        /// enabled only for a nonzero count: 0 gives false, and 2 gives true.
        /// </summary>
        public override void EnableEditor()
        {
            if (this.Model.EmailGroupItemSelected != null)
            {
                int TransCount = this.Model.EmailGroupItemSelected.TransactionsToSend;
                this.Model.EnableEditor = (TransCount != 0);
            }            
        }
       
    }
}
