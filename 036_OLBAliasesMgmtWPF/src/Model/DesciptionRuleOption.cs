/*
 * A bindable description-rule choice holding an Id and a display name, each setter notifying only
 * on a real change. PopulateStaticLists fills these with ids 1 to the configured count and names
 * looked up under DESC_RULE_OPTION_ plus that id, such as DESC_RULE_OPTION_2.
 */
using ManagedCommon.BusienssObjects;

namespace OLB_AliasesMgmt.WPF.Model
{
    public class DesciptionRuleOption : BusinessBase
    {
        #region Property

        private int _id;
        private string _descriptionRuleOptionName;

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

        public string DescriptionRuleOptionName
        {
            set
            {
                if (_descriptionRuleOptionName != value)
                {
                    _descriptionRuleOptionName = value;
                    NotifyPropertyChanged("DescriptionRuleOptionName");
                }
            }

            get
            {
                return _descriptionRuleOptionName;
            }

        }
        #endregion Property
}
}
