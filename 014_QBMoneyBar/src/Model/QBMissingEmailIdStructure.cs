/*
 * Pairs a customer's id and name with an email address, as a plain record that views can bind to.
 * None of the setters call OnPropertyChanged, so a bound view sees an edit only when it reads the
 * property again.
 */
using System;
using System.ComponentModel;
using ManagedCommon.Utils;

namespace QBMoneyBar.Model
{
    public class QBMissingEmailIdStructure : INotifyPropertyChanged
    {
        private ManagedCommon.Utils.ProxyToQb _proxyToQb = new ManagedCommon.Utils.ProxyToQb();
        private Int32 _CustID;
        private string _CustomerName;
        private string _emailId;        

        /// <summary>
        /// Name and email start as empty strings rather than null, and CustID keeps its default of
        /// 0.
        /// </summary>
        public QBMissingEmailIdStructure()
        {
            _CustomerName = String.Empty;
            _emailId = String.Empty;
        }

        /// <summary>
        /// Customer Name
        /// </summary>
        public string CustomerName
        {
            get
            {
                return _CustomerName;
            }
            set
            {
                _CustomerName = value;
            }
        }

        /// <summary>
        /// EmailId
        /// </summary>
        public string EmailId
        {
            get
            {
                return _emailId;
            }
            set
            {
                _emailId = value;
            }
        }

        public Int32 CustID
        {
            get
            {
                return _CustID;
            }
            set
            {
                _CustID = value;
            }
        }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    /// <summary>
    /// When no handler is attached the event is null, and the call does nothing.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
}
