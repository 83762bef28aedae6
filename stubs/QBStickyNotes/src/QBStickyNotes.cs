// Stands in for the sticky notes (QBStickyNotes) (namespace QBStickyNotes): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls.
using System;
using System.Windows;
using System.Windows.Interop;
using QBStickyNotes.ViewModel;

namespace QBStickyNotes
{
    /// <summary>The sticky note's window, owned by a host window (QBParent), at the bounds the host set on the view model.</summary>
    public class StickyNoteContainer : Window
    {
        private IntPtr qbParent;

        public StickyNoteContainer()
        {
            StickyNoteViewModel note = StickyNoteViewModel.Instance;
            DataContext = note;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = note.StartX;
            Top = note.StartY;
            if (note.SWidth > 0)
            {
                Width = note.SWidth;
            }
            if (note.SHeight > 0)
            {
                Height = note.SHeight;
            }
            Closed += (sender, e) =>
            {
                note.StartX = (int)Left;
                note.StartY = (int)Top;
                note.SWidth = (int)ActualWidth;
                note.SHeight = (int)ActualHeight;
                note.Close();
            };
        }

        /// <summary>The host window that owns the note.</summary>
        public IntPtr QBParent
        {
            get { return qbParent; }
            set
            {
                qbParent = value;
                new WindowInteropHelper(this).Owner = value;
            }
        }
    }
}
