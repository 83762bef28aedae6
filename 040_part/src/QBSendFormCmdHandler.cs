/*
 * At construction, subscribes three handlers to static events: send-form commands from
 * SendFormDataMgr, and name-update commands from single and group email messages. It stores their
 * delegates so that Dispose can later detach them from those events, which otherwise keep this
 * object reachable.
 */
using System;
using WPFQBSendForms;

partial class QBSendFormCmdHandler : IDisposable
{
    private EventHandler<WPFQBSendForms.QBSendFormCmdArgs> m_pEvent;
    private EventHandler<WpfQBMailEdit.EmailMessage.QBEMailUpdateNameCmdArgs> m_pUpdateNameEvent;
    private EventHandler<WpfQBMailEdit.GroupEmailMessage.QBEMailUpdateNameCmdArgs> m_pUpdateGroupNameEvent;

    public QBSendFormCmdHandler()
    {
        // The delegates are created and stored before subscribing, so the exact objects attached
        // are available for removal.
        m_pEvent = new EventHandler<WPFQBSendForms.QBSendFormCmdArgs>(OnQBSendFormCmd);
        m_pUpdateNameEvent = new EventHandler<WpfQBMailEdit.EmailMessage.QBEMailUpdateNameCmdArgs>(OnQBEmailUpdateNameInfoCmd);
        m_pUpdateGroupNameEvent = new EventHandler<WpfQBMailEdit.GroupEmailMessage.QBEMailUpdateNameCmdArgs>(OnQBGroupEmailUpdateNameInfoCmd);


        SendFormDataMgr.QBSendFormCmd += m_pEvent;
        WpfQBMailEdit.EmailMessage.QBEMailUpdateNameCmd += m_pUpdateNameEvent;
        WpfQBMailEdit.GroupEmailMessage.QBEMailUpdateNameCmd += m_pUpdateGroupNameEvent;

    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

	protected virtual void Dispose(bool disposing)
	{
		if ( disposing )
		{
            RemoveExecuteEvent();
		}
    }

	private void RemoveExecuteEvent()
	{
        // Removing and then nulling the send-form delegate makes this step a no-op on a later
        // Dispose.
        if ( m_pEvent != null )
		{
            SendFormDataMgr.QBSendFormCmd -= m_pEvent;
			m_pEvent = null;
		}

        // One null check on m_pUpdateNameEvent guards the removal of both the single and the group
        // name-update handlers.
        if ( m_pUpdateNameEvent != null )
		{
            WpfQBMailEdit.EmailMessage.QBEMailUpdateNameCmd -= m_pUpdateNameEvent;
            WpfQBMailEdit.GroupEmailMessage.QBEMailUpdateNameCmd -= m_pUpdateGroupNameEvent;
			m_pEvent = null;
		}
	}
};
