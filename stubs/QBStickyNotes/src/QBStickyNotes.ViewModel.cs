// Stands in for the sticky notes (QBStickyNotes) (namespace QBStickyNotes.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls and the notices the note sends the host.
using System;

namespace QBStickyNotes.ViewModel
{
    /// <summary>The note's text and its window bounds as the note sends them to the host.</summary>
    public class StickyNoteEventArgs : EventArgs
    {
        public StickyNoteEventArgs(string note, int startX, int startY, int width, int height)
        {
            Note = note;
            StartX = startX;
            StartY = startY;
            SWidth = width;
            SHeight = height;
        }

        public string Note { get; private set; }

        public int StartX { get; private set; }

        public int StartY { get; private set; }

        public int SWidth { get; private set; }

        public int SHeight { get; private set; }
    }

    /// <summary>The one sticky note: the host sets its text and bounds; saving or closing it hands them back to the host.</summary>
    public class StickyNoteViewModel
    {
        private static readonly StickyNoteViewModel instance = new StickyNoteViewModel();

        public static StickyNoteViewModel Instance
        {
            get { return instance; }
        }

        /// <summary>The user saved the note: the host stores its text and bounds.</summary>
        public event EventHandler<StickyNoteEventArgs> StickyNoteSaved;

        /// <summary>The note window closed: the host stores its text and bounds and forgets the window.</summary>
        public event EventHandler<StickyNoteEventArgs> StickyNoteClosed;

        public string Note { get; set; }

        public int StartX { get; set; }

        public int StartY { get; set; }

        public int SWidth { get; set; }

        public int SHeight { get; set; }

        public void Save()
        {
            StickyNoteSaved?.Invoke(this, Args());
        }

        public void Close()
        {
            StickyNoteClosed?.Invoke(this, Args());
        }

        private StickyNoteEventArgs Args()
        {
            return new StickyNoteEventArgs(Note, StartX, StartY, SWidth, SHeight);
        }
    }
}
