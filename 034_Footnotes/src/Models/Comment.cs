/*
 * Holds one comment as a bindable model that implements INotifyPropertyChanged. Each property
 * setter compares the new value with the stored one and raises PropertyChanged with the property's
 * name only on a real change. Setting Content also copies the value into ContentBackingField, so
 * one Content change can raise two events. Constructors assign through the setters, but no handler
 * can be attached during construction, so those assignments raise nothing.
 */
using System.ComponentModel;

namespace Footnotes.Models
{
    public class Comment: INotifyPropertyChanged
    {
        private int id;
        private int sno;
        private string content;
        private int row;
        private int col;
        private bool inEditMode;
        private string _ContentBackingField;
        private string _UserInfo;
        /// <summary>
        /// Row and Col keep their default 0 here, and Id stays 0.
        /// </summary>
        public Comment(int _sno, string _content, string userInfo)
        {
            Sno = _sno;
            Content = _content;
            InEditMode = false;
            UserInfo = userInfo;
        }
        /// <summary>
        /// Sno, Row and Col stay 0 and UserInfo stays null with this overload.
        /// </summary>
        public Comment(string _content)
        {
            Content = _content;
            InEditMode = false;
        }
        /// <summary>
        /// UserInfo stays null with this overload.
        /// </summary>
        public Comment(int _sno, string _content, int rNum, int cNum, bool isEdit)
        {
            Sno = _sno;
            Content = _content;
            Row = rNum;
            Col = cNum;
            InEditMode = isEdit;
        }
        /// <summary>
        /// No constructor sets Id, so it reads 0 until assigned.
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        public int Sno
        {
            get { return sno; }
            set
            {
                if (value != sno)
                {
                    sno = value;
                    OnPropertyChanged("Sno");
                }
            }
        }
        public string Content
        {
            get { return content; }
            set
            {
                if (content != value)
                {
                    content = value;
                    // Content is stored first, then ContentBackingField is updated and raises its
                    // own event before the "Content" event, so handlers of either see both fields
                    // equal. Setting ContentBackingField directly does not touch Content, so after
                    // such a set the two can differ until Content changes again.
                    ContentBackingField = value;
                    OnPropertyChanged("Content");
                }
            }
        }
        public int Row
        {
            get 
            { 
                return row; 
            }
            set
            {
                if (row != value)
                {
                    row = value;
                    OnPropertyChanged("Row");
                }
            }
        }
        public int Col
        {
            get 
            { 
                return col; 
            }
            set 
            {
                if (col != value)
                {
                    col = value;
                    OnPropertyChanged("Col");
                }            
            }
        }
        public bool InEditMode
        {
            get 
            {
                return inEditMode; 
            }
            set 
            { 
                if (inEditMode != value)
                {
                    inEditMode = value;
                    OnPropertyChanged("InEditMode");
                }
            }
        }
        public string ContentBackingField 
        {
            get 
            {
                return _ContentBackingField; 
            }
            set 
            {
                if (value != _ContentBackingField)
                {
                    _ContentBackingField = value;
                    OnPropertyChanged("ContentBackingField");
                }
            }
        }
        public string UserInfo
        {
            get 
            { 
                return _UserInfo; 
            }
            set 
            {
                if (value != _UserInfo)
                {
                    _UserInfo = value;
                    OnPropertyChanged("UserInfo");
                }                
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is read into a local first so a subscriber removed between the null check
        /// and the call cannot cause a null-reference call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
