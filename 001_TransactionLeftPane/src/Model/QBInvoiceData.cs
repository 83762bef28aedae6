/*
 * Holds one invoice as mostly string fields and derives typed views from them: Amount parses
 * AmountStr, the Is flags compare strings to exact literals, and both dates are kept as DateTime
 * behind MM/dd/yyyy string properties. An empty or null date string is stored as DateTime.MaxValue
 * and read back as an empty string, so MaxValue marks a missing date. The default constructor and
 * Clone go through those string properties, while the full constructor sets the DateTime values
 * directly.
 */
using System;
using System.Resources;

namespace TransactionLeftPane.Model
{
    public class QBInvoiceData : ICloneable

    {
        #region consructors
        /// <summary>
        /// Setting both date strings to null stores DateTime.MaxValue, so a new empty invoice
        /// reports empty DueDateStr and DateStr rather than the DateTime default.
        /// </summary>
        public QBInvoiceData()
        {
            try
            {
                this.CustomerName = null;
                this.InvoiceID = null;
                this.DueDateStr = null;
                this.AmountStr = null;
                this.PaidStr = null;
                this.MasterStr = null;
                this.DateStr = null;
                this.VoidStr = null;
                this.PendingStr = null;

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Dates are assigned as DateTime here, so any time of day is kept, unlike the string
        /// setters, which cut it to the date.
        /// </summary>
        public QBInvoiceData(string cutomerName, string invoiceID, DateTime dueDate, string amount, string paid, string master, DateTime date, string voidinvoice, string pendinginvoice)

        {
            try
            {
                this.CustomerName = cutomerName;
                this.InvoiceID = invoiceID;
                this.DueDate = dueDate;
                this.AmountStr = amount;
                this.PaidStr = paid;
                this.MasterStr = master;
                this.Date = date;
                this.VoidStr = voidinvoice;
                this.PendingStr = pendinginvoice;
            }
            catch (Exception)
            {
            }
        }
        #endregion//constructors




        #region clone
        public object Clone()
        {
            QBInvoiceData obj = new QBInvoiceData();
            if (obj == null) return null;
            // Dates are copied as formatted text, so the copy loses any time of day, and a
            // MaxValue date becomes an empty string and then MaxValue again. If a parse throws,
            // the catch makes Clone return null.
            try
            {
                obj.CustomerName = this.CustomerName;
                obj.InvoiceID = this.InvoiceID;
                obj.DueDateStr = this.DueDateStr;
                obj.AmountStr = this.AmountStr;
                obj.PaidStr = this.PaidStr;
                obj.MasterStr = this.MasterStr;
                obj.DateStr = this.DateStr;
                obj.VoidStr = this.VoidStr;
                obj.PendingStr = this.PendingStr;

            }
            catch (Exception)
            {
                obj = null;
            }
            return obj;
        }//~clone
        #endregion//clone

        public override string ToString()
        {
            try
            {
                // A null InvoiceID throws at its ToString call and falls through to the fixed
                // error text below; a MaxValue due date prints as the year 9999 maximum date.
                return
                    "Name: "
                    + CustomerName
                    + "\n Amount:$"
                    + AmountStr
                    + "\n Invoice #:"
                    + InvoiceID.ToString()
                    + "\n Date: "
                    + DueDate.Date.ToString("MM/dd/yyyy")
                    + "   ";
            }
            catch (Exception)
            {
            }
            return "Error invoking ToString on QBInvoice data";

        }//~->



        #region Object status
        public bool ObjectConstructed { get; set; }
        /// <summary>
        /// Yields the uppercase literals TRUE or FALSE, the same spelling IsPaid expects in
        /// PaidStr.
        /// </summary>
        public string ObjectConstructedStr
        {
            get
            {
                if (ObjectConstructed)
                {
                    return "TRUE";
                }
                else
                {
                    return "FALSE";
                }
            }
        }
        #endregion//object status



        #region class properties
        //customer name
        public string CustomerName { get; set; }

        //invoice idstring
        public string InvoiceID { get; set; }

        //invoice duedate
        public DateTime DueDate { get; set; }

        //paid into string
        public string PaidStr { get; set; }

        //master flag
        public string MasterStr { get; set; }

        //void flag
        public string VoidStr { get; set; }

        //pending flag
        public string PendingStr { get; set; }

        #endregion//class properties

        #region format properties
        //invoice id 
        public string InvoiceIdStr { get { return "#" + InvoiceID; } }

        public string AmountStr { get; set; }
        public double Amount
        {
            get
            {
                double amount = 0;

                // TryParse leaves amount at 0 on failure, so a null, empty or non-numeric
                // AmountStr reads as 0; for example "12.50" gives 12.5 under a culture with a dot
                // decimal separator.
                double.TryParse(AmountStr, out amount);

                return amount;
            }
        }

        public bool IsVoid
        {
            get
            {
                // Case-sensitive exact match: only "Void" counts, so "void" or "VOID" gives false;
                // IsPaid and IsPending follow the same rule with "TRUE" and "Pending".
                if (VoidStr == "Void")
                {
                    return true;
                }
                return false;
            }
        }//isvoid

        public bool IsPaid
        {
            get
            {
                if (PaidStr == "TRUE")
                {
                    return true;
                }
                return false;
            }
        }//Ispaid
        public bool IsPending
        {
            get
            {
                if (PendingStr == "Pending")
                {
                    return true;
                }
                return false;
            }
        }//ispending

        //due date
        public string DueDateStr
        {
            get
            {
                // MaxValue is the missing-date marker set by the setter below, so it shows as an
                // empty string.
                if (DueDate == DateTime.MaxValue)
                    return "";
                return DueDate.ToString("MM/dd/yyyy");
            }
            set
            {
                if (value == null || value.Equals(""))
                {
                    DueDate = DateTime.MaxValue;
                    return;
                }

                // Text not in MM/dd/yyyy form makes ParseExact throw a FormatException out of the
                // setter; the null provider means the current culture's date separator is used.
                DueDate = DateTime.ParseExact(value, "MM/dd/yyyy", null).Date;
            }
        }

        //date
        public string DateStr
        {
            get
            {
                if (Date == DateTime.MaxValue)
                    return "";
                return Date.ToString("MM/dd/yyyy");
            }
            set
            {
                if (value == null || value.Equals(""))
                {
                    Date = DateTime.MaxValue;
                    return;
                }

                Date = DateTime.ParseExact(value, "MM/dd/yyyy", null).Date;
            }
        }

        /// <summary>
        /// Backing value for DateStr; holds DateTime.MaxValue when no date was given as text.
        /// </summary>
        public DateTime Date { get; set; }


        #endregion//format properties




    }
    //~class
}
