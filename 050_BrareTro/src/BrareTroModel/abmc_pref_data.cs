/*
 * Entity class for one abmc_pref_data row, holding a string key and a string data value, neither
 * of which may be null. Its setters report each change to the context's change tracker and call
 * partial hooks before and after the change.
 */
namespace BrareTroModel
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityTypeAttribute(NamespaceName="BrareTroModel", Name="abmc_pref_data")]
    public partial class abmc_pref_data : EntityObject
    {
        /// <summary>
        /// Both fields are assigned through their setters, so a null argument is rejected by the
        /// same non-null check the setters apply.
        /// </summary>
        public static abmc_pref_data Createabmc_pref_data(string key_fld, string data_fld)
        {
            abmc_pref_data abmc_pref_data = new abmc_pref_data();
            abmc_pref_data.key_fld = key_fld;
            abmc_pref_data.data_fld = data_fld;
            return abmc_pref_data;
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public string key_fld
        {
            get
            {
                return _key_fld;
            }
            set
            {
                // Assigning a value equal to the current key does nothing: no hooks run and no
                // change is reported.
                if (_key_fld != value)
                {
                    Onkey_fldChanging(value);
                    ReportPropertyChanging("key_fld");
                    // Because the flag is false, a null value throws instead of being stored.
                    _key_fld = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("key_fld");
                    Onkey_fldChanged();
                }
            }
        }
        private string _key_fld;
        partial void Onkey_fldChanging(string value);
        partial void Onkey_fldChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string data_fld
        {
            get
            {
                return _data_fld;
            }
            set
            {
                // This setter has no equality check, unlike key_fld, so assigning an identical
                // value still runs the hooks and reports a change.
                Ondata_fldChanging(value);
                ReportPropertyChanging("data_fld");
                _data_fld = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("data_fld");
                Ondata_fldChanged();
            }
        }
        private string _data_fld;
        partial void Ondata_fldChanging(string value);
        partial void Ondata_fldChanged();
    }
}
