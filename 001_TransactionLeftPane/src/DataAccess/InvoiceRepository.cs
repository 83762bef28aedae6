using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using TransactionLeftPane.Model;

namespace TransactionLeftPane.DataAccess
{
    /// <summary>
    /// class for invoice repository
    /// </summary>
    public class InvoiceRepository

    {
        //observable collection of invoices used to refresh the table
        public ObservableCollection<QBInvoiceData> _qbInvoiceCache;

        //all of the invoices, result of the InvoiceListGet call
        public List<QBInvoiceData> _allInvoices;

        //which invoice is selected in our list
        public QBInvoiceData _selectedItem;







        public InvoiceRepository()


        {
            _qbInvoiceCache = new ObservableCollection<QBInvoiceData>();
            _allInvoices = new List<QBInvoiceData>();


        }

        //list of all invoices in memory
        public List<QBInvoiceData> AllInvoices

        {
            get
            {
                return _allInvoices;
            }
        }

        //observable collectino of invoices to display in table
        public ObservableCollection<QBInvoiceData> QBInvoiceCache

        {
            get
            {
                return _qbInvoiceCache;
            }
            set
            {
                _qbInvoiceCache = value;
            }



        }


        /// <summary>
        /// take the results of invoicelist and write it to our invoice array
        /// </summary>
        /// <param name="txn">invoice to add</param>
        /// <returns>false if the invoice is null</returns>
        public bool AddInvoiceData(QBInvoiceData txn)

        {
            if (txn == null)
            {


                return false;
            }


            // Guards against the public field being set to null from outside.
            if (_allInvoices == null)
            {

                _allInvoices = new List<QBInvoiceData>();
            }

            // Duplicates are not checked; adding the same invoice twice lists it twice.
            _allInvoices.Add(txn);


            return true;


        }//~addinvoicedata


        #region selected item

        /// <summary>
        /// returns the seelcted item
        /// </summary>
        public QBInvoiceData SelectedItem

        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;

                // Clearing the selection with null skips the native call, leaving the bridge with
                // the last id it got.
                if (_selectedItem != null)
                {
                    SetMaster();
                }
            }
        }


        public void SetMaster()

        {

            // Runs outside the try, so a null, empty or non-numeric MasterStr throws to the caller
            // of SelectedItem instead of showing a message box.
            long id = Convert.ToInt64(_selectedItem.MasterStr);

            try
            {
                // Each non-null selection pushes its master id to the native bridge, so
                // reselecting the same invoice calls it again.
                FEATURESBRIDGE.setData(id);

            }

            catch (Exception e)
            {

                MessageBox.Show(e.ToString());
            }

        }//~setMaster

        #endregion//selected item





    }//~class






}
