/*
 * Carries one comment's text, priority, serial number, grid position and edit flag as read-only
 * event data fixed at construction, plus a freely settable user string.
 */
using System;

namespace Footnotes.Commands
{
    public class CommentEventArgs : EventArgs
    {
        string commentData;
        int priority;
        int commentSno;
        int row;
        int col;
        bool inEditMode;
        private string _UserInfo;
        /// <summary>
        /// The color argument is stored as Priority; Sno, r and c become CommentSno, Row and Col.
        /// </summary>
        public CommentEventArgs(string comment, int color, int Sno, int r, int c, bool isEdit)
        {
            commentData = comment;
            priority = color;
            commentSno = Sno;
            row = r;
            col = c;
            inEditMode = isEdit;
        }
        /// <summary>
        /// For callers with no cell position: Row and Col are set to -1 and InEditMode to false.
        /// </summary>
        public CommentEventArgs(string comment, int color, int Sno)
        {
            commentData = comment;
            priority = color;
            commentSno = Sno;
            row = -1;
            col = -1;
            inEditMode = false;
        }
        public string CommentData { get { return commentData; } }
        public int Priority { get { return priority; } }
        public int CommentSno { get { return commentSno; } }
        public int Row { get { return row; } }
        public int Col { get { return col; } }
        public bool InEditMode { get { return inEditMode; } }
        public string UserInfo 
        {
            get 
            { 
                return _UserInfo; 
            }
            set 
            {
                // An equal string is not reassigned, and nothing else happens on set.
                if (value != _UserInfo)
                {
                    _UserInfo = value;
                }                
            }
        }
    }
}
