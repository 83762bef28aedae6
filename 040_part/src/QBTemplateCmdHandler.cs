/*
 * Attaches OnQBTemplateCmd to the static template editor command event at construction and
 * detaches it on Dispose. Keeping the delegate in m_pEvent lets RemoveExecuteEvent unsubscribe it,
 * and nulling it afterwards makes further Dispose calls do nothing. Until disposed, the static
 * event keeps this object reachable.
 */
using System;
using WpfQBTemplateEditor;

partial class QBTemplateCmdHandler : IDisposable
{
    private EventHandler<QBETemplateCmdArgs> m_pEvent;

    public QBTemplateCmdHandler()
    {
        EventHandler<QBETemplateCmdArgs> handler = new EventHandler<QBETemplateCmdArgs>(OnQBTemplateCmd);
        m_pEvent = handler;

        QBTemplateEditor.QBTemplateCmd += handler;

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
            QBTemplateEditor.QBTemplateCmd -= m_pEvent;
			m_pEvent = null;
		}
	}
};
