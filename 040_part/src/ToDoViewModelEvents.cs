using System;

/// <summary>
/// The to-do center's events for the host: the host builds one (ToDoViewModelEventsWrapper, the
/// global fzw) and disposes it through DisposeToDoViewModelEvents. The repository lives as long as
/// the process, so Dispose detaches the handlers, or this object would stay reachable and keep
/// sending the host the to-do center's saves and deletes.
/// </summary>
partial class ToDoViewModelEvents : IDisposable
{
	private EventHandler<ToDoCenter.DataAccess.ToDoEventArgs> m_pSavedEvent;
	private EventHandler<ToDoCenter.DataAccess.ToDoEventArgs> m_pDeletedEvent;

	public ToDoViewModelEvents()
	{
		m_pSavedEvent = new EventHandler<ToDoCenter.DataAccess.ToDoEventArgs>(OnToDoSaved);
		m_pDeletedEvent = new EventHandler<ToDoCenter.DataAccess.ToDoEventArgs>(OnToDoDeleted);
		ToDoCenter.DataAccess.ToDoRepository.Instance.ToDoSaved += m_pSavedEvent;
		ToDoCenter.DataAccess.ToDoRepository.Instance.ToDoDeleted += m_pDeletedEvent;
	}

	/// <summary>
	/// The host writes the to-do to the company file; it reads it as the native ToDoModel its
	/// to-do exports take. A new one comes back through HandleToDoEdListAdded.
	/// </summary>
	private void OnToDoSaved(object sender, ToDoCenter.DataAccess.ToDoEventArgs e)
	{
		ViewModelEventsBridge.WithNativeObject(e.ToDo, toDo => ViewModelEventsBridge.ToDoSaved(toDo, e.ToDo.Id ?? -1, e.IsNew ? 1 : 0));
	}

	private void OnToDoDeleted(object sender, ToDoCenter.DataAccess.ToDoEventArgs e)
	{
		ViewModelEventsBridge.WithNativeObject(e.ToDo, toDo => ViewModelEventsBridge.ToDoDeleted(toDo, e.ToDo.Id ?? -1));
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		// A second Dispose finds the handlers cleared and does nothing.
		if (disposing && m_pSavedEvent != null)
		{
			ToDoCenter.DataAccess.ToDoRepository.Instance.ToDoSaved -= m_pSavedEvent;
			ToDoCenter.DataAccess.ToDoRepository.Instance.ToDoDeleted -= m_pDeletedEvent;
			m_pSavedEvent = null;
			m_pDeletedEvent = null;
		}
	}
}
