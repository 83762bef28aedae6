/*
 * A bindable action choice with an Id and a display name, each setter notifying only when the
 * value really changes. NewRuleRepository.PopulateStaticLists creates these with ids from 1 upward
 * and names from resources, and ActionBase lists them in its combo view.
 */
using ManagedCommon.BusienssObjects;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class ActionOption : BusinessBase
    {

        #region Property

        private int _id;
        private string _actionOptionName;

        public int Id
        {
            set
            {
                if (_id != value)
                {
                    _id = value;
                    NotifyPropertyChanged("Id");
                }
            }
            get
            {
                return _id;
            }

        }

        public string ActionOptionName
        {
            set
            {
                if (_actionOptionName != value)
                {
                    _actionOptionName = value;
                    NotifyPropertyChanged("ActionOptionName");
                }
            }

            get
            {
                return _actionOptionName;
            }

        }

        #endregion Property



        public ActionOption()
        {

        }



    }
}
