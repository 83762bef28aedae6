/*
 * A view model for the new bank account dialog that holds one ECheck being edited and turns the
 * add command into two events. Running the command raises ValidateECheck, so a subscriber can set
 * ValidationStatus on the shared args. NewECheckAdded is raised only if that status is true. Any
 * exception in this path is traced and swallowed, so the command never throws to the caller.
 */
using System;
using System.ComponentModel; //for INotifyPropertyChanged
using System.Windows.Controls;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
namespace HBServiceEngine
{
    public class NewBankAccountViewModel:INotifyPropertyChanged
    {
       
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ECheckEventArgs> NewECheckAdded;
        public event EventHandler<ECheckEventArgs> ValidateECheck;
        public Command AddNewECheckCommand { get; private set; }
        public bool ValidationStatus { get; set; }
        /// <summary>
        /// The ECheck starts with three empty strings, and the dialog's bindings edit this single
        /// instance.
        /// </summary>
        private ECheck _newecheck = new ECheck("", "", "");
        
        public NewBankAccountViewModel()
        {
            this.ValidationStatus = false;
            AddNewECheckCommand = new Command(AddNewECheck, true);
        }
       
        public ECheck NewECheck
        {
            get
            {
                return this._newecheck;
            }
            set
            {
                this._newecheck = value;
            }
        }

        public virtual void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The win parameter is the command parameter and is ignored. Validation and the add
        /// notification each get their own args object, both wrapping the same ECheck.
        /// </summary>
        private void AddNewECheck(object win)
        {
            try
            {
                EventHandler<ECheckEventArgs> temp = ValidateECheck;
                ECheckEventArgs args = new ECheckEventArgs(this._newecheck);
                if (temp != null)
                {
                    temp(this, args);
                }
                // With no ValidateECheck subscriber the status keeps its default of false, so
                // NewECheckAdded is never raised.
                if (args.ValidationStatus)
                {
                    EventHandler<ECheckEventArgs> newECheckAdded = this.NewECheckAdded;
                    if (newECheckAdded != null)
                    {
                        ECheckEventArgs receivedData = new ECheckEventArgs(this._newecheck);
                        newECheckAdded(this, receivedData);


                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in AddNewECheck : " + ex.ToString());
            }

        }
    }
    /// <summary>
    /// Carries the ECheck and a ValidationStatus flag that a handler sets to pass its answer back
    /// to whoever raised the event.
    /// </summary>
    public class ECheckEventArgs : EventArgs
    {
        public ECheck _echeck;
        public ECheckEventArgs(ECheck echeck)
        {
            _echeck = echeck;
        }
        public bool ValidationStatus { get; set; }
    }
}
