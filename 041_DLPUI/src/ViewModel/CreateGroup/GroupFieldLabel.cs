/*
 * Holds three display strings for a group field: the type, operator and value labels. Each
 * property stores its value through SetProperty, and the constructor sets all three.
 */
using System.Windows;
using DLP.UI.ViewModel.Base;
using DLP.UI.Resources;

namespace DLP.UI.ViewModel.CreateGroup
{
    public class GroupFieldLabel : BaseViewModel
    {
        string fieldTypeLabel;
        string fieldOperatorLabel;
        string fieldValueLabel;
     
        public string FieldTypeLabel
        {
            get
            {
                return fieldTypeLabel;
            }
            set
            {
                SetProperty(ref fieldTypeLabel, value);
            }
        }

        public string FieldOperatorLabel
        {
            get
            {
                return fieldOperatorLabel;
            }
            set
            {
                SetProperty(ref fieldOperatorLabel, value);
            }
        }
        
        public string FieldValueLabel
        {
            get
            {
                return fieldValueLabel;
            }

            set
            {
                SetProperty(ref fieldValueLabel, value);
            }
        }
        
        /// <summary>
        /// The arguments are taken in type, operator, value order. The assignment order that
        /// follows makes no difference, because each property is independent.
        /// </summary>
        public GroupFieldLabel(string typeLabel, string typeOperator, string valueLabel)
        {
            FieldTypeLabel = typeLabel;
            FieldValueLabel = valueLabel;
            FieldOperatorLabel = typeOperator;
        }
    }
}
