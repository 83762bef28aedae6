/*
 * Holds one customer's name parts, contact details and position in a parent/child customer
 * hierarchy as an object that views can bind to. Only the CustomerName, RecNum, CustomerFullName,
 * ParentId, Sublevel and PhoneNumber setters raise PropertyChanged. The salutation, first, middle
 * and last name setters and the EmailId setter just store the value, so a bound view shows a
 * change to those only when it reads the property again. ToString joins the name and hierarchy
 * fields into one string with no separators.
 */
using System;
using System.ComponentModel;
using QBMoneyBar.Utils;
using ManagedCommon.Utils;

namespace QBMoneyBar.Model
{
    /// <summary>
    /// Holds a customer's name details
    /// </summary>
    public class QBAllCustomerNameEntity : INotifyPropertyChanged
    {
        private ManagedCommon.Utils.ProxyToQb _proxyToQb = new ManagedCommon.Utils.ProxyToQb();
        private string _customerName;
        private int _recNum;
        private string _customerFullName;
        private int _parentId;
        private int _sublevel;        
        private string _emailId;
        private string _phoneNumber;
        private string _customerSalutation;
        private string _customerFirstName;
        private string _customerMiName;
        private string _customerLastName;

        /// <summary>
        /// Strings start empty and integers start at zero, so a new entity reads as a top-level
        /// record with no name. The salutation and the first, middle and last name fields are not
        /// set here and stay null until assigned.
        /// </summary>
        public QBAllCustomerNameEntity()
        {
            _customerName = String.Empty;
            _recNum = 0;
            _customerFullName = String.Empty;
            _parentId = 0;
            _sublevel = 0;
            _emailId = String.Empty;
            _phoneNumber = String.Empty;
        }

        /// <summary>
        /// Customer Name
        /// </summary>
        public string CustomerName
        {
            get
            {
                return _customerName;
            }
            set
            {
                _customerName = value;
                // The string passed must match the property name exactly, or WPF bindings will not
                // pick up the change.
                OnPropertyChanged("CustomerName");
            }
        }

        /// <summary>
        /// Customer Salutation
        /// </summary>
        public string CustomerSalutation
        {
            get
            {
                return _customerSalutation;
            }
            set
            {
                // No change notification is raised, and the same holds for the first, middle and
                // last name setters below.
                _customerSalutation = value;
            }
        }

        /// <summary>
        /// Customer's First Name
        /// </summary>
        public string CustomerFirstName
        {
            get
            {
                return _customerFirstName;
            }
            set
            {
                _customerFirstName = value;
            }
        }

        /// <summary>
        /// Customer's Mi Name
        /// </summary>
        public string CustomerMiName
        {
            get
            {
                return _customerMiName;
            }
            set
            {
                _customerMiName = value;
            }
        }

        /// <summary>
        /// Customer's Last Name
        /// </summary>
        public string CustomerLastName
        {
            get
            {
                return _customerLastName;
            }
            set
            {
                _customerLastName = value;
            }

        }

        /// <summary>
        /// Email Id
        /// </summary>
        public string EmailId
        {
            get
            {
                return _emailId;
            }
            set
            {
                // The value is stored without notification, so a bound email column keeps its old
                // text until it is read again.
                _emailId = value;
            }
        }

        /// <summary>
        /// Record Number
        /// </summary>
        public int RecNum
        {
            get
            {
                return _recNum;
            }
            set
            {
                _recNum = value;
                // Raised so that views sorting or grouping by record number re-read it.
                OnPropertyChanged("RecNum");
            }
        }

        /// <summary>
        /// Customer Full Name
        /// </summary>
        public string CustomerFullName
        {
            get
            {
                return _customerFullName;
            }
            set
            {
                _customerFullName = value;
                OnPropertyChanged("CustomerFullName");
            }
        }

        /// <summary>
        /// Parent Id
        /// </summary>
        public int ParentId
        {
            get
            {
                return _parentId;
            }
            set
            {
                _parentId = value;
                // ParentId and Sublevel together place the customer in the hierarchy, and each
                // raises its own notification.
                OnPropertyChanged("ParentId");
            }
        }

        /// <summary>
        /// Sub Level
        /// </summary>
        public int Sublevel
        {
            get
            {
                return _sublevel;
            }
            set
            {
                _sublevel = value;
                OnPropertyChanged("Sublevel");
            }
        }

        /// <summary>
        /// Phone Number
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }

        public override string ToString()
        {
            // The values are joined with no separators between the two names. For example,
            // CustomerName "Acme", CustomerFullName "Acme:Shop", RecNum 5, ParentId 2 and Sublevel
            // 1 give "AcmeAcme:ShopRecNum5ParentID2SubLevel1".
            return _customerName + _customerFullName + "RecNum"+RecNum + "ParentID" +ParentId+ "SubLevel" +Sublevel;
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
