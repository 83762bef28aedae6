using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DLP.UI.ViewModel.Base;
using DLP.UI.ViewModel.Events;
using DLP.UI.Commands;
using DLP.UI.Framework;
using DLP.UI.Model;
using DLP.UI.Resources;


namespace DLP.UI.ViewModel.CreateGroup
{
    public class FieldValueEventArgs : EventArgs
    {
        public FieldValueEventArgs(FieldValue fieldValue)
        {
            FieldValue = fieldValue;
        }

        public FieldValue FieldValue { get; private set; }
    }
    /// <summary>
    /// FieldValue is one selectable value of a field. It reports selection changes to its owning
    /// FieldInfo through the Selected and Deselected events.
    /// </summary>
    public class FieldValue : BaseViewModel
    {
        SelectFieldsViewModel fieldViewModel;

        bool isSelectedField;

        bool isAddedField;

        string nameField;

        #region Public-Properties
        /// <summary>
        /// Property to know whether field is selected or not
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelectedField;
            }

            set
            {
                SetProperty(ref isSelectedField, value);
            }
        }

        /// <summary>
        /// Property to know whether field is already added or not
        /// </summary>
        public bool IsAddedField
        {
            get
            {
                return isAddedField;
            }

            set
            {
                SetProperty(ref isAddedField, value);
            }
        }

        /// <summary>
        /// name of the field
        /// </summary>
        public string Name
        {
            get
            {
                return nameField;
            }

            set
            {
                SetProperty(ref nameField, value);
            }
        }

        /// <summary>
        /// Id of the field
        /// </summary>
        public double Id { get; set; }
        #endregion Public-Properties

        #region Constructor
        public FieldValue(SelectFieldsViewModel fieldVM, string name, double id)
        {
            fieldViewModel = fieldVM;
            Name = name;
            Id = id;
        }
        #endregion Constructor

        /// <summary>
        /// This returns the shared SelectedValueText of the owning view model, not this value's
        /// Name, so every FieldValue of that view model shows the same text.
        /// </summary>
        public override string ToString()
        {
            return fieldViewModel.SelectedValueText;
        }

        #region Commands

        /// <summary>
        /// command to select the field
        /// </summary>
        public ICommand Select
        {
            get
            {
                return new DelegatedCommand(SelectAction);
            }
        }

        /// <summary>
        /// command to deselect the field
        /// </summary>
        public ICommand DeSelect
        {
            get
            {
                return new DelegatedCommand(DeSelectAction);
            }
        }
        #endregion Commands

        #region Events   
        /// <summary>
        /// Event to invoke after the field is selected
        /// </summary>
        public event EventHandler<FieldValueEventArgs> Selected;
        protected void OnSelected()
        {
            if (Selected != null)
            {
                Selected(this, new FieldValueEventArgs(this));
            }
        }

        /// <summary>
        /// IsSelected is expected to be updated already (for example by a two-way checkbox binding)
        /// before this command runs. The event raised follows the new state.
        /// </summary>
        private void SelectAction(object param)
        {
            if (IsSelected == true)
            {
                OnSelected();
            }
            else
            {
                OnDeselected();
            }
        }

        /// <summary>
        /// Event to invoke after the selected field is deselected
        /// </summary>
        public event EventHandler<FieldValueEventArgs> Deselected;
        protected void OnDeselected()
        {
            if (Deselected != null)
            {
                Deselected(this, new FieldValueEventArgs(this));
            }
        }

        /// <summary>
        /// Unlike Select, this forces the flag off before notifying, so it always raises
        /// Deselected.
        /// </summary>
        private void DeSelectAction(object param)
        {
            IsSelected = false;
            OnDeselected();
        }
        #endregion Events
    }

    public class FieldInfoEventArgs : EventArgs
    {
        public FieldInfoEventArgs(FieldInfo fieldInfo)
        {
            FieldInfo = fieldInfo;
        }

        public FieldInfo FieldInfo { get; private set; }
    }
    /// <summary>
    /// FieldInfo is one field of the group being built. FieldValues holds every value offered,
    /// FilterValue holds values picked but not yet added, and SelectedFieldValues holds values
    /// committed to the group's rules.
    /// </summary>
    public class FieldInfo : BaseViewModel
    {
        SelectFieldsViewModel fieldViewModel;
        ObservableCollection<FieldValue> selectedFieldValues;
        List<FieldValue> fieldValues;
        List<FieldValue> filterValue;
        string selectedOperatorField;

        #region Public-Properties
        /// <summary>
        /// Property to manage selected field values/rules for a particular field
        /// </summary>
        public ObservableCollection<FieldValue> SelectedFieldValues
        {
            get
            {
                return selectedFieldValues;
            }

            private set
            {
                SetProperty(ref selectedFieldValues, value);
            }
        }

        /// <summary>
        /// To hold all the field values for the current/focused  field
        /// </summary>
        public List<FieldValue> FieldValues
        {
            get
            {
                return fieldValues;
            }
            private set
            {
                SetProperty(ref fieldValues, value);
            }
        }

        /// <summary>
        /// Used to store current field having the focus
        /// </summary>
        public List<FieldValue> FilterValue
        {
            get
            {
                return filterValue;
            }
            private set
            {
                SetProperty(ref filterValue, value);
            }
        }

        /// <summary>
        /// No. of selected fields of particular field value
        /// </summary>
        public int SelectedCount { get; set; }

        /// <summary>
        /// Index of selected operator type/value
        /// </summary>
        public int SelectedOperatorIndex { get; set; }

        /// <summary>
        /// Selected operator type/value
        /// </summary>
        public string SelectedOperator
        {
            get
            {
                return selectedOperatorField;
            }
            set
            {
                SetProperty(ref selectedOperatorField, value);
            }
        }

        /// <summary>
        ///  Id of the current field
        /// </summary>
        public double Id { get; set; }

        /// <summary>
        /// Name of the current field
        /// </summary>
        public string Name { get; private set; }
        #endregion Public-Properties

        #region Private-Methods

        /// <summary>
        /// Used to remove field values if the user deselects the field
        /// </summary>
        /// <param name="valueId"></param>
        private void RemoveSelectedRule(string valueId)
        {
            // A rule belongs to this field when its Attribute equals this field's Id. Only the
            // first match is changed.
            Rule rule = fieldViewModel.Model.Rules.Find((r) => (r.Attribute.Equals(this.Id)));
            if(rule != null)
            {
                rule.RemoveValue(valueId);
            }
        }

        /// <summary>
        /// Rule values may have been stored as text in either numeric format. For example, 12
        /// becomes "12.0" with "N1" and "12" by default, so both forms are removed.
        /// </summary>
        private void RemoveSelectedRule(double valueId)
        {
            Rule rule = fieldViewModel.Model.Rules.Find((r) => (r.Attribute.Equals(this.Id)));
            if (rule != null)
            {
                //Remove the version with decimal delimiter
                string id = valueId.ToString("N1");
                rule.RemoveValue(id);

                //Remove the version in default formatting
                id = valueId.ToString();
                rule.RemoveValue(id);
            }
        }
        #endregion Private-Methods

        #region Public-Methods

        /// <summary>
        /// construct the selected field value
        /// </summary>
        /// <returns></returns>
        public string GetSelectedFieldValue()
        {
            // The output is comma-separated, for example "North, South, East". An empty selection
            // gives an empty string.
            string value = "";
            foreach (var fieldValue in this.SelectedFieldValues)
            {
                if (String.IsNullOrWhiteSpace(value) == true)
                {
                    value = fieldValue.Name;
                }
                else
                {
                    value += ", " + fieldValue.Name;
                }
            }
            return value;
        }

        public void DeselectTempFieldValues()
        {
            // This reverts only the values that were picked but not committed. The count falls
            // back to the committed total.
            foreach (FieldValue fieldValue in FilterValue)
            {
                fieldValue.IsSelected = false;
            }
            FilterValue.Clear();
            SelectedCount = SelectedFieldValues.Count;
        }

        public void ClearAllFieldValues()
        {
            foreach (FieldValue fieldValue in SelectedFieldValues)
            {
                fieldValue.IsSelected = false;
            }
            SelectedFieldValues.Clear();
            SelectedCount = 0;
        }

        /// <summary>
        /// selected-field value ids which is loaded from file (ViewGroup Screen -> preference /geography)
        /// </summary>
        /// <param name="idList"></param>
        public void InitializedSelectedFieldValue(List<string> idList)
        {
            // These lookups match by value name instead of Id in two cases: city fields of
            // employee groups, and Ids 201 to 230. OnDeselect uses the same test, so both places
            // must change together.
            bool bIsEmployeeCity = ((fieldViewModel.Model.GroupEntityType == GroupModel.QBDomainType.EMPLOYEE) && (String.Compare(this.Name, "city", StringComparison.OrdinalIgnoreCase) == 0));
            bool bIsCustomField = ((this.Id >= 201) && (this.Id <= 230));
            FieldValue fieldValue = null;

            foreach (var fieldId in idList)
            {
                if (bIsEmployeeCity || bIsCustomField)
                {
                    // For employees, the Pref/Geo group details is not loaded.
                    // We have to match the value names and not the value Ids.

                    // COMMENT FOR CUSTOM FIELDS:
                    // In the case of Custom fields, the name stored will be as <Cust. Field Name>.<string>
                    // since the value id have the prefix appended.
                    // So we will make this code as generic as manageable.

                    var fVal = fieldId;
                    fieldValue = FieldValues.Find((x) => x.Name == fVal);
                }
                else
                {
                    // Only the part before the first '.' is compared with the Id's default
                    // ToString. For example, "12.0" matches Id 12. Ids that are not found are
                    // skipped without any error.
                    string[] strValues = fieldId.Split('.');
                    string sFieldId = fieldId;
                    if (strValues.Length > 0)
                    {
                        sFieldId = strValues[0];
                    }
                    var fVal = sFieldId;
                    fieldValue = FieldValues.Find((x) => x.Id.ToString() == fVal);
                }

                if (fieldValue != null)
                {
                    // Restored values go into FilterValue, not SelectedFieldValues, so they still
                    // need AddAttributeValue to be committed.
                    fieldValue.IsSelected = true;
                    FilterValue.Add(fieldValue);
                }
            }
        }

        public void InitializeAllFieldValue(List<Field> fieldValueNames)
        {
            foreach (var fieldValue in fieldValueNames)
            {
                // Id doesn't exist for all other fields but specifically  Size, Sector and City(world)
                FieldValue tempFields = new FieldValue(fieldViewModel, fieldValue.Name, fieldValue.Id);
                tempFields.Deselected += OnDeselect;
                tempFields.Selected += OnSelect;

                FieldValues.Add(tempFields);
            }
        }

        /// <summary>
        /// This keeps at most one value. The first item is reused and renamed, and a second item
        /// left over from a between-style pair is dropped along with its rule values.
        /// </summary>
        public void InitializeSingleValue(string value, double valueId)
        {
            if (FieldValues.Count == 0)
            {
                FieldValue fieldValue = new FieldValue(fieldViewModel, value, valueId);
                fieldValue.Deselected += OnDeselect;
                FieldValues.Add(fieldValue);
                FilterValue.Add(fieldValue);
            }
            else
            {
                FilterValue.Clear();
                FieldValue fieldValue = FieldValues.ElementAtOrDefault(0);
                if (fieldValue != null)
                {
                    fieldValue.Name = value;
                    fieldValue.Id = valueId;
                    FilterValue.Add(fieldValue);
                }

                FieldValue fieldValue2 = FieldValues.ElementAtOrDefault(1);
                if (fieldValue2 != null)
                {
                    this.RemoveSelectedRule(fieldValue2.Id);
                    SelectedFieldValues.Remove(fieldValue2);
                    FieldValues.Remove(fieldValue2);
                }
            }
        }

        /// <summary>
        /// Both items share the display text but carry different Ids. Only the first item is hooked
        /// to OnBetweenDeselect, which clears the second item's rule values as well.
        /// </summary>
        public void InitializeDoubleValue(string value, double valueId1, double valueId2)
        {
            // Add another FieldValue item
            if (FieldValues.Count == 0)
            {
                FieldValue fieldValue1 = new FieldValue(fieldViewModel, value, valueId1);
                fieldValue1.Deselected += OnBetweenDeselect;
                FieldValues.Add(fieldValue1);
                FilterValue.Add(fieldValue1);

                FieldValue fieldValue2 = new FieldValue(fieldViewModel, value, valueId2);
                FieldValues.Add(fieldValue2);
                FilterValue.Add(fieldValue2);
            }
            else
            {
                FilterValue.Clear();
                FieldValue fieldValue1 = FieldValues.ElementAtOrDefault(0);
                
                if (fieldValue1 != null)
                {
                    fieldValue1.Name = value;
                    fieldValue1.Id = valueId1;
                    FilterValue.Add(fieldValue1);
                }

                FieldValue fieldValue2 = FieldValues.ElementAtOrDefault(1);
                if (fieldValue2 != null)
                {
                    fieldValue2.Name = value;
                    fieldValue2.Id = valueId2;
                    FilterValue.Add(fieldValue2);
                }
                else
                {
                    fieldValue2 = new FieldValue(fieldViewModel, value, valueId2);
                    FieldValues.Add(fieldValue2);
                    FilterValue.Add(fieldValue2);
                }
            }
        }

        public void AddAttributeValue()
        {
            foreach (var fieldValue in FilterValue)
            {
                // Values already committed are not checked, so adding the same value twice leaves
                // it in the collection twice.
                SelectedFieldValues.Add(fieldValue);              
            }
            SelectedCount = this.SelectedFieldValues.Count;
            FilterValue.Clear();
        }

        public void AddSingleAttributeValue()
        {
            // A single-value field commits only its first pending value, and only while nothing is
            // committed yet. Later calls just clear the pending list.
            if (SelectedFieldValues.Count == 0)
            {
                // If nothing is pending, this adds a null entry.
                SelectedFieldValues.Add(FilterValue.ElementAtOrDefault(0));
            }
            SelectedCount = this.SelectedFieldValues.Count;
            FilterValue.Clear();
        }
        #endregion Public Methods

        #region Constructor
        public FieldInfo(SelectFieldsViewModel fieldVM, Field fieldObj)
        {
            SelectedOperatorIndex = -1;
            SelectedOperator = "";
            // This resets the shared display text of the owning view model for every FieldInfo
            // constructed.
            fieldVM.SelectedValueText = StringResource.Select;
            Id = fieldObj.Id;
            Name = fieldObj.Name;
            fieldViewModel = fieldVM;
            FieldValues = new List<FieldValue>();       // all the field value of the current field
            FilterValue = new List<FieldValue>();       // filter the current fields based on the selection
            SelectedFieldValues = new ObservableCollection<FieldValue>();   // Selected fields in all the existing fields
        }
        #endregion Constructor
        
        #region Events

        public void OnDeselect(object sender, FieldValueEventArgs e)
        {
            // When the one-time popup is shown, the deselect is abandoned without touching any
            // lists or counts.
            if (fieldViewModel.DisplayOneTimePopup())
            {
                return;
            }

            // Rule values are removed only for committed values. A value that was only pending
            // just leaves FilterValue.
            if (SelectedFieldValues.Remove(e.FieldValue))
            {
                bool bIsEmployeeCity = ((fieldViewModel.Model.GroupEntityType == GroupModel.QBDomainType.EMPLOYEE) && (String.Compare(this.Name, "city", StringComparison.OrdinalIgnoreCase) == 0));
                bool bIsCustomField = ((this.Id >= 201) && (this.Id <= 230));
                if (bIsEmployeeCity || bIsCustomField)
                {
                    // For employees, the Pref/Geo group details is not loaded.
                    // We have to match the value names and not the value Ids.
                    RemoveSelectedRule(e.FieldValue.Name);
                }
                else
                {
                    RemoveSelectedRule(e.FieldValue.Id);
                }
                
                // The field raises its own Deselected event once its last committed value is gone.
                if (SelectedFieldValues.Count == 0)
                {
                    OnDeselected();
                }
            }

            FilterValue.Remove(e.FieldValue);
            // The count is kept at zero or above, because this handler also runs for values that
            // were never counted.
            SelectedCount--;
            if (SelectedCount < 0)
            {
                SelectedCount = 0;
            }

            fieldViewModel.SetSelectionChangeText(this.FilterValue.Count > 0);
        }

        public void OnBetweenDeselect(object sender, FieldValueEventArgs e)
        {
            if (fieldViewModel.DisplayOneTimePopup())
            {
                return;
            }

            // The pair of values forms one range, so removing the first item also removes the rule
            // values stored for the second item's Id.
            if (SelectedFieldValues.Remove(e.FieldValue))
            {
                // Both the value items will have the same selected value
                RemoveSelectedRule(e.FieldValue.Id);

                // Also remove the rule value of the second item
                FieldValue fieldValue2 = FieldValues.ElementAtOrDefault(1);
                if (fieldValue2 != null)
                {
                    RemoveSelectedRule(fieldValue2.Id);
                    SelectedFieldValues.Remove(fieldValue2);
                }

                if (SelectedFieldValues.Count == 0)
                {
                    OnDeselected();
                }
            }
            // This count is not kept at zero or above, unlike in OnDeselect.
            SelectedCount--;
        }
        
        void OnSelect(object sender, FieldValueEventArgs e)
        {
            FilterValue.Add(e.FieldValue);               
            SelectedCount++;
            // The count is capped at the number of available values, so repeated Select commands
            // cannot push it past the total.
            if (SelectedCount > this.FieldValues.Count)
            {
                SelectedCount = this.FieldValues.Count;
            }

            fieldViewModel.SetSelectionChangeText(true);
        }
        
        /// <summary>
        /// Event to invoke after all the selected field values are deselected
        /// </summary>
        public event EventHandler<FieldInfoEventArgs> Deselected;
        protected void OnDeselected()
        {
            if (Deselected != null)
            {
                Deselected(this, new FieldInfoEventArgs(this));              
            }
        }
        #endregion Events
    }
}
