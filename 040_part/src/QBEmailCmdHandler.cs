/*
 * Subscribes OnQBEmailCmd to the static QBMailEdit email command event at construction and removes
 * it on Dispose. The delegate is kept in m_pEvent so that it can be unsubscribed. Clearing it
 * means a second Dispose finds null and does nothing.
 */
using System;
using WpfQBMailEdit;

partial class QBEmailCmdHandler : IDisposable
{
    private EventHandler<QBEMailCmdArgs> m_pEvent;

    public QBEmailCmdHandler()
    {
        EventHandler<QBEMailCmdArgs> handler = new EventHandler<QBEMailCmdArgs>(OnQBEmailCmd);
        m_pEvent = handler;

        QBMailEdit.QBEmailCmd += handler;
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
        if ( m_pEvent != null )
		{
            QBMailEdit.QBEmailCmd -= m_pEvent;
			m_pEvent = null;
		}
	}
};
