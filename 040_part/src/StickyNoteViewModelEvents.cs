using System;

/// <summary>
/// The sticky note's events for the host: the host builds one (ViewModelEventsStickyNoteWrapper,
/// SetStickyNoteEventsTarget) and each event of the shared note goes on to its FeaturesBridge export.
/// </summary>
partial class StickyNoteViewModelEvents
{
	public StickyNoteViewModelEvents()
	{
		var viewModel = QBStickyNotes.ViewModel.StickyNoteViewModel.Instance;
		viewModel.StickyNoteSaved += OnStickyNoteSaved;
		viewModel.StickyNoteClosed += OnStickyNoteClosed;
	}

	/// <summary>The host stores the note's text and bounds (it hands them back through SetStickyNoteText and SetStickyNoteBounds).</summary>
	private void OnStickyNoteSaved(object sender, QBStickyNotes.ViewModel.StickyNoteEventArgs e)
	{
		ViewModelEventsBridge.StickyNoteSaved(e.Note, e.StartX, e.StartY, e.SWidth, e.SHeight);
	}

	private void OnStickyNoteClosed(object sender, QBStickyNotes.ViewModel.StickyNoteEventArgs e)
	{
		ViewModelEventsBridge.StickyNoteClosed(e.Note, e.StartX, e.StartY, e.SWidth, e.SHeight);
	}
}
