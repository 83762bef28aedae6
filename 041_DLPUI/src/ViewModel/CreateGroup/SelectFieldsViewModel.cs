/*
 * Drives a page where the user builds filter rules for a group. Choosing a field through
 * SelectedAttribute refills Operators. Choosing an operator then fills Values, or, for the numeric
 * fields "Credit Limit" and "Open Balance", shows one or two text boxes. AddNewRuleAction writes
 * the choice into a Rule in Model.Rules and records the field in SelectedFieldList and
 * SelectedFieldTacker. Removal flows back through the FieldInfo Deselected event into OnDeselect,
 * or through ClearAllAttributeAction. All per-field state lives in FieldTypesDictionary, keyed by
 * field name and built once in Init, and many combo box resets are queued on the dispatcher rather
 * than applied at once.
 */
using DLP.UI.Commands;
using DLP.UI.DataAccess;
using DLP.UI.Dialogs;
using DLP.UI.Model;
using DLP.UI.NativeBridge;
using DLP.UI.Resources;
using DLP.UI.ViewModel.Base;
using ManagedCommon.Dialogs;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static DLP.UI.Model.GroupModel;

namespace DLP.UI.ViewModel.CreateGroup
{
  /// <summary>
  /// Contains logic and data for the Select Fields page of the Create Group flow.
  /// </summary>
  public class SelectFieldsViewModel : BaseViewModel, IViewModel
  {
    #region Members

    /// <summary>
    /// Bridge object to the native code.
    /// </summary>
    public readonly IDLPBridge bridge = new DLPBridge();

    /// <summary>
    /// Dictionary holding data validity of form elements.
    /// </summary>
    private IDictionary<string, bool> propertyValidity = new Dictionary<string, bool>();

    /// <summary>
    /// Maps operator text to the index stored on each FieldInfo. InitializeFieldOperators takes
    /// keys by position, so the first two keys are offered for every field and the rest only for
    /// numeric fields. GetSelectedFieldInfo looks up the key by value in reverse.
    /// </summary>
    private IDictionary<string, int> OperatorsData = new Dictionary<string, int>()
    {
        { "Equals", 0} , { "Not Equals", 1 }, { "Less Than", 2 }, { "Greater Than", 3 }, { "Between", 4 }
    };
    #endregion

    #region Constructor

    /// <summary>
    /// Model is assigned before Init because Init reads Model.GroupEntityType and the model's
    /// rules.
    /// </summary>
    public SelectFieldsViewModel(GroupModel group)
    {
      Model = group;
      Init();
    }

    #endregion

    #region ViewModel Properties

    public GroupModel Model { get; set; }

    private Field selectedAttributeField;
    /// <summary>
    /// Operators are rebuilt only when the value actually changes and is not null; clearing the
    /// field leaves the current operator list untouched.
    /// </summary>
    public Field SelectedAttribute
    {
      get
      {
        return selectedAttributeField;
      }
      set
      {
        if (SetProperty(ref selectedAttributeField, value, nameof(SelectedAttribute)))
        {
          if (selectedAttributeField == null)
          {
            return;
          }
          InitializeFieldOperators(selectedAttributeField);
        }
      }
    }

    private string selectedOperatorField;
    /// <summary>
    /// A non-null change refills the value list. It relies on SelectedAttribute already being set,
    /// because InitializeFieldValues indexes FieldTypesDictionary by its name.
    /// </summary>
    public string SelectedOperator
    {
      get
      {
        return selectedOperatorField;
      }
      set
      {
        if (SetProperty(ref selectedOperatorField, value, nameof(SelectedOperator)))
        {
          if (selectedOperatorField == null)
          {
            return;
          }
          InitializeFieldValues(selectedOperatorField);
        }
      }
    }
    /// <summary>
    /// Plain setter with no change notification; it is assigned once in Init.
    /// </summary>
    private IList<Field> fields;
    public IList<Field> Fields
    {
      get
      {
        return fields;
      }
      set
      {
        fields = value;
      }
    }

    private ObservableCollection<string> operatorsField;
    public ObservableCollection<string> Operators
    {
      get
      {
        return operatorsField;
      }
      set
      {
        SetProperty(ref operatorsField, value, nameof(Operators));
      }
    }

    private ObservableCollection<FieldValue> valuesfield;
    public ObservableCollection<FieldValue> Values
    {
      get
      {
        return valuesfield;
      }
      set
      {
        SetProperty(ref valuesfield, value, nameof(Values));
      }
    }

    /// <summary>
    /// Both numeric text boxes start collapsed; InitializeFieldOperators and InitializeFieldValues
    /// decide when they appear.
    /// </summary>
    private System.Windows.Visibility valuesTextBox1Visibility = System.Windows.Visibility.Collapsed;
    public System.Windows.Visibility ValuesTextBox1Visibility
    {
      get => valuesTextBox1Visibility;
      set => SetProperty(ref valuesTextBox1Visibility, value, "ValuesTextBox1Visibility");
    }

    private System.Windows.Visibility valuesTextBox2Visibility = System.Windows.Visibility.Collapsed;
    public System.Windows.Visibility ValuesTextBox2Visibility
    {
      get => valuesTextBox2Visibility;
      set => SetProperty(ref valuesTextBox2Visibility, value, "ValuesTextBox2Visibility");
    }


    /// <summary>
    /// One FieldInfo per field, keyed by Field.Name; a later field with the same name overwrites
    /// the earlier entry. Every lookup in this class assumes the selected field's name is present.
    /// </summary>
    private Dictionary<string, FieldInfo> fieldTypesDictionary;
    public Dictionary<string, FieldInfo> FieldTypesDictionary
    {
      get
      {
        return fieldTypesDictionary;
      }
      private set
      {
        SetProperty(ref fieldTypesDictionary, value, nameof(FieldTypesDictionary));
      }
    }

    /// <summary>
    /// Kept in step with SelectedFieldTacker: a field's FieldInfo is in this list exactly when its
    /// name is in the tracker.
    /// </summary>
    private ObservableCollection<FieldInfo> selectedFieldList;
    public ObservableCollection<FieldInfo> SelectedFieldList
    {
      get
      {
        return selectedFieldList;
      }
      private set
      {
        SetProperty(ref selectedFieldList, value, nameof(SelectedFieldList));
      }
    }

    /// <summary>
    /// Name set used to stop the same field being added to SelectedFieldList twice.
    /// </summary>
    private HashSet<string> selectedFieldTacker;
    public HashSet<string> SelectedFieldTacker
    {
      get
      {
        return selectedFieldTacker;
      }
      private set
      {
        SetProperty(ref selectedFieldTacker, value, nameof(SelectedFieldTacker));
      }
    }

    private int selectedFieldIndexField;
    /// <summary>
    /// When the index becomes -1, the placeholder text is assigned through BeginInvoke, so it runs
    /// after the current call chain returns rather than inside this setter.
    /// </summary>
    public int SelectedFieldIndex
    {
      get
      {
        return selectedFieldIndexField;
      }
      set
      {
        if (SetProperty(ref selectedFieldIndexField, value, nameof(SelectedFieldIndex)))
        {
          if (value == -1)
          {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
            {
              SelectedFieldText = StringResource.Select;
            }));
          }
        }
      }
    }

    private string selectedFieldTextField;
    public string SelectedFieldText
    {
      get
      {
        return selectedFieldTextField;
      }
      set
      {
        SetProperty(ref selectedFieldTextField, value, nameof(SelectedFieldText));
      }
    }

    private bool isAddButtonEnabledField;
    public bool IsAddButtonEnabled
    {
      get
      {
        return isAddButtonEnabledField;
      }
      set
      {
        SetProperty(ref isAddButtonEnabledField, value, nameof(IsAddButtonEnabled));
      }
    }

    /// <summary>
    /// Same pattern as SelectedFieldIndex: -1 queues a reset of the displayed operator text to the
    /// placeholder.
    /// </summary>
    private int selectedOperatorIndexField;
    public int SelectedOperatorIndex
    {
      get
      {
        return selectedOperatorIndexField;
      }
      set
      {
        if (SetProperty(ref selectedOperatorIndexField, value, nameof(SelectedOperatorIndex)))
        {
          if (value == -1)
          {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
            {
              SelectedOperatorText = StringResource.Select;
            }));
          }
        }
      }
    }

    private string selectedOperatorTextField;
    public string SelectedOperatorText
    {
      get
      {
        return selectedOperatorTextField;
      }
      set
      {
        SetProperty(ref selectedOperatorTextField, value, nameof(SelectedOperatorText));
      }
    }

    private string fieldSelectionNoteField;
    public string FieldSelectionNote
    {
      get
      {
        return fieldSelectionNoteField;
      }
      set
      {
        SetProperty(ref fieldSelectionNoteField, value, nameof(FieldSelectionNote));
      }
    }

    private string selectedValueTextField;
    public string SelectedValueText
    {
      get
      {
        return selectedValueTextField;
      }
      set
      {
        SetProperty(ref selectedValueTextField, value, nameof(SelectedValueText));
      }
    }

    /// <summary>
    /// Uses the default enum value, which for Visibility is Visible, so the combo box shows until a
    /// numeric field is picked.
    /// </summary>
    private System.Windows.Visibility valuesComboBoxVisibility;
    public System.Windows.Visibility ValuesComboBoxVisibility
    {
      get
      {
        return valuesComboBoxVisibility;
      }
      set
      {
        SetProperty(ref valuesComboBoxVisibility, value, nameof(ValuesComboBoxVisibility));
      }
    }

    private string valuesTextBox1Text;
    public string ValuesTextBox1Text
    {
      get
      {
        return valuesTextBox1Text;
      }
      set
      {
        SetProperty(ref valuesTextBox1Text, value, nameof(ValuesTextBox1Text));
      }
    }

    private string valuesTextBox2Text;
    public string ValuesTextBox2Text
    {
      get
      {
        return valuesTextBox2Text;
      }
      set
      {
        SetProperty(ref valuesTextBox2Text, value, nameof(ValuesTextBox2Text));
      }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Each read creates a new DelegatedCommand, as do the other command properties below.
    /// </summary>
    public ICommand EnterPressOnValueTextBox1 { get { return new DelegatedCommand(EnterPressOnValueTextBox1Action); } }

    private void EnterPressOnValueTextBox1Action(object param)
    {
      //Nothing to do
    }

    public ICommand EnterPressOnValueTextBox2 { get { return new DelegatedCommand(EnterPressOnValueTextBox2Action); } }

    private void EnterPressOnValueTextBox2Action(object param)
    {
      //Nothing to do
    }

    public ICommand AddNewRule { get { return new DelegatedCommand(AddNewRuleAction); } }

    public ICommand ClearAllAttribute { get { return new DelegatedCommand(ClearAllAttributeAction); } }

    /// <summary>
    /// Requires a non-null SelectedAttribute whose name is a key in FieldTypesDictionary. Clears
    /// the shown values and the field's temporary selections.
    /// </summary>
    private void resetValueFields()
    {
      Values.Clear();
      FieldTypesDictionary[SelectedAttribute.Name].DeselectTempFieldValues();
    }

    private void resetOperatorFields()
    { //Reset Operators
      // Queued on the dispatcher, so the stored index is applied after InitializeFieldOperators
      // has cleared and refilled Operators. This restores the operator last saved for this field,
      // or -1 if none.
      System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
      {
          SelectedOperatorIndex = FieldTypesDictionary[SelectedAttribute.Name].SelectedOperatorIndex;
      }));
      SelectedValueText = StringResource.Select;
      Operators.Clear();
     
    }

    /// <summary>
    /// Called on every operator change. It reloads the full value list of the current field and
    /// shows the second text box only for "Between".
    /// </summary>
    private void InitializeFieldValues(string selectedOperatorField)
    {
      //Reset List
      resetValueFields();
      if (selectedOperatorField == "Between")
      {
        ValuesTextBox2Visibility = System.Windows.Visibility.Visible;
      }
      else
      {
        ValuesTextBox2Visibility = System.Windows.Visibility.Collapsed;
      }

      //set List
      foreach (FieldValue fieldValue in FieldTypesDictionary[SelectedAttribute.Name].FieldValues)
      {
        Values.Add(fieldValue);
      }

      // The button is off when the field is not numeric and either the operator equals the one
      // already saved or nothing is selected. Example: saved index 0, current 0 gives false; saved
      // 0, current 1 with two values selected gives true. Numeric fields always get true here.
      IsAddButtonEnabled = (FieldTypesDictionary[SelectedAttribute.Name].SelectedOperatorIndex == SelectedOperatorIndex || FieldTypesDictionary[SelectedAttribute.Name].SelectedFieldValues.Count <= 0) && !(selectedAttributeField.Name == "Credit Limit" || selectedAttributeField.Name == "Open Balance") ? false : true;
      SetSelectionChangeText(IsAddButtonEnabled);

    }
    /// <summary>
    /// Writes the button state and a counter text of selected over all values. For example, 3 of 12
    /// gives the Selected resource followed by "(3/12)", and 0 of 12 uses the Select resource.
    /// Without an argument it disables the button. It does nothing when no field is chosen.
    /// </summary>
    public void SetSelectionChangeText(bool isBtnEnable = false)
    {
      if (SelectedAttribute != null)
      {
        IsAddButtonEnabled = isBtnEnable;
        int selectedCount = FieldTypesDictionary[SelectedAttribute.Name].SelectedCount;
        int unFilteredCount = FieldTypesDictionary[SelectedAttribute.Name].FieldValues.Count;
        if (selectedCount == 0)
        {
          SelectedValueText = StringResource.Select + " " + "(" + selectedCount.ToString() + "/" + unFilteredCount.ToString() + ")";
        }
        else
        {
          SelectedValueText = StringResource.Selected + " " + "(" + selectedCount.ToString() + "/" + unFilteredCount.ToString() + ")";

        }
      }
    }
    /// <summary>
    /// Resets values and operators, then offers "Equals" and "Not Equals" for every field. Numeric
    /// fields also get the last three operators and the first text box in place of the combo box.
    /// The second text box stays hidden until InitializeFieldValues sees "Between".
    /// </summary>
    private void InitializeFieldOperators(Field selectedAttributeField)
    {
      //Reset Value
      resetValueFields();
      //Reset Operators
      resetOperatorFields();
      IsAddButtonEnabled = false;
      for (int index = 0; index < 2; ++index)
      {
        Operators.Add(OperatorsData.Keys.ElementAtOrDefault(index));
      }
      if (selectedAttributeField.Name == "Credit Limit" || selectedAttributeField.Name == "Open Balance")
      {
        for (int index = 2; index < OperatorsData.Count; ++index)
        {
          Operators.Add(OperatorsData.Keys.ElementAtOrDefault(index));
        }
        ValuesComboBoxVisibility = System.Windows.Visibility.Collapsed;
        ValuesTextBox1Visibility = System.Windows.Visibility.Visible;
      }
      else
      {
        ValuesTextBox1Visibility = System.Windows.Visibility.Collapsed;
        ValuesTextBox2Visibility = System.Windows.Visibility.Collapsed;
        ValuesComboBoxVisibility = System.Windows.Visibility.Visible;
      }
      //Reset ValuesTextBox
      ValuesTextBox1Text = string.Empty;
      ValuesTextBox2Text = string.Empty;
    }

    /// <summary>
    /// Creates a FieldInfo per field, hooks its Deselected event to OnDeselect, and loads its value
    /// list from ValuesDataProvider by entity type and field id. Fields must be set before this
    /// runs.
    /// </summary>
    private void InitializeFieldsDictionary(QBDomainType groupEntityType)
    {
      foreach (var field in Fields)
      {
        var fieldTypeInfoObj = new FieldInfo(this, field);
        fieldTypeInfoObj.Deselected += OnDeselect;
        FieldTypesDictionary[field.Name] = fieldTypeInfoObj;
        fieldTypeInfoObj.InitializeAllFieldValue(new System.Collections.Generic.List<Field>(ValuesDataProvider.GetValuesForField(groupEntityType, field.Id)));
      }
    }

    /// <summary>
    /// Create a group specific field info and value object.
    /// </summary>
    /// <returns></returns>
    public List<GroupFieldLabel> GetSelectedFieldInfo()
    {
      // Builds one label per selected field from its name, the operator text found by stored
      // index, and its selected value text. An index with no matching operator gives a null
      // operator text.
      List<GroupFieldLabel> selectedFieldInfo = new List<GroupFieldLabel>();
      foreach (FieldInfo fieldTypeInfoObj in SelectedFieldList)
      {
        string operation = OperatorsData.Where(x => x.Value == fieldTypeInfoObj.SelectedOperatorIndex).FirstOrDefault().Key;
        selectedFieldInfo.Add(new GroupFieldLabel(fieldTypeInfoObj.Name + " - ", operation + " - ", fieldTypeInfoObj.GetSelectedFieldValue()));
      }

      return selectedFieldInfo;
    }

    /// <summary>
    /// Saves the current field, operator and values as a rule. It stops at once if
    /// DisplayOneTimePopup returns true. Otherwise it disables the button, then finds or creates
    /// the rule for the field and writes the operator and values.
    /// </summary>
    private void AddNewRuleAction(object param)
    {
        if(DisplayOneTimePopup())
        {
            return;
        }
        IsAddButtonEnabled = false;
        bool isEmployeeField = false;
        bool isCreditClassField = false;
        if (SelectedAttribute != null && SelectedOperator != null)
      {
        Rule ruleObj = null;
        // A group of UNKNOWN type has its rules cleared and becomes DYNAMIC. In that case ruleObj
        // stays null, so a new rule is always created below. Otherwise the existing rule for the
        // same attribute id is reused, keeping one rule per attribute.
        if (Model.GroupType == GroupModel.Types.UNKNOWN)
        {
          Model.Rules.Clear();
          Model.GroupType = GroupModel.Types.DYNAMIC;
        }
        else
        {
          ruleObj = Model.Rules.Find(ruleToBeFound => ruleToBeFound.Attribute.Equals(SelectedAttribute.Id));
        }
        if (ruleObj == null)
        {
          ruleObj = new Rule();
          Model.Rules.Add(ruleObj);
        }

        //For single value fields e.g Credit Limit and OpenBalance
        if (SelectedAttribute.Name.Equals("Credit Limit") || SelectedAttribute.Name.Equals("Open Balance"))
        {
          try
          {
                if (SelectedOperator.Equals("Between"))
                {
                    double minValue = 0;
                    double maxValue = 0;
                    minValue = double.Parse(ValuesTextBox1Text);
                    maxValue = double.Parse(ValuesTextBox2Text);
                    // Example: "500" and "100" gives max 100 < min 500, so a warning dialog is
                    // shown and nothing is saved. A rule that had no values yet was added just
                    // above, so it is removed again.
                    if (maxValue < minValue)
                    {
                        //If only rule is added for this field remove the rule from Model
                        if (ruleObj.Values.Count == 0)
                        {
                            Model.Rules.Remove(ruleObj);
                        }
                        IsAddButtonEnabled = true;
                        TraceMessage.Error("DLP : Wrong input entered by user, First value should less than second value");
                        _ = new MessageDialog(
                            StringResource.BetweenOperatorErrorPopUpHeading,
                            StringResource.BetweenOperatorErrorPopUpContent,
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning).Show();
                        return;
                    }
                    // The display text joins both inputs with " and ", as in "100 and 500"; the
                    // parsed bounds are stored separately.
                    FieldTypesDictionary[SelectedAttribute.Name].InitializeDoubleValue(ValuesTextBox1Text+" and "+ ValuesTextBox2Text, minValue, maxValue);

                }
                else
                {
                    double inputValue = 0;
                    inputValue = double.Parse(ValuesTextBox1Text);
                    FieldTypesDictionary[SelectedAttribute.Name].InitializeSingleValue(ValuesTextBox1Text, inputValue);
                }
                //Clear rule values to avoid any earlier inputs.
                ruleObj.Values.Clear();
          }
          catch (Exception ex)
          {
                //If only rule is added for this field remove the rule from Model
                if (ruleObj.Values.Count == 0)
                {
                    Model.Rules.Remove(ruleObj);
                }
                IsAddButtonEnabled = true;
                TraceMessage.Error("DLP : Error parsing value text to double" + ex.Message);
                _ = new MessageDialog(
                  StringResource.WrongInputPopUpHeading,
                  StringResource.WrongInputPopUpContent,
                  MessageBoxButton.OK,
                  MessageBoxImage.Warning).Show();
                return;
          }
        }
       
       
        // The operator and its index are saved on the FieldInfo so that reselecting this field
        // later restores them through resetOperatorFields.
        ruleObj.Operation = SelectedOperator;
            FieldTypesDictionary[SelectedAttribute.Name].SelectedOperatorIndex = SelectedOperatorIndex;
            FieldTypesDictionary[SelectedAttribute.Name].SelectedOperator = SelectedOperator;

            // The attribute id, the tracking entries and the values are written only when the
            // field has filtered values to store.
            if (FieldTypesDictionary[SelectedAttribute.Name].FilterValue.Count() > 0)
        {
          ruleObj.Attribute = SelectedAttribute.Id;

          if (!SelectedFieldTacker.Contains(SelectedAttribute.Name))
          {
            SelectedFieldTacker.Add(SelectedAttribute.Name);
            SelectedFieldList.Add(FieldTypesDictionary[SelectedAttribute.Name]);
          }

          // City fields of employee groups, and fields with ids 201 through 230, store value
          // names. All other fields store value ids as strings.
          isEmployeeField = ((Model.GroupEntityType == GroupModel.QBDomainType.EMPLOYEE) && (string.Compare(SelectedAttribute.Name, "city", StringComparison.OrdinalIgnoreCase) == 0));

          isCreditClassField = ((SelectedAttribute.Id >= 201) && (SelectedAttribute.Id <= 230));

          foreach (FieldValue fieldValue in FieldTypesDictionary[SelectedAttribute.Name].FilterValue)
          {
            if(isEmployeeField || isCreditClassField)
                  ruleObj.Values.Add(fieldValue.Name);
            else
                ruleObj.Values.Add(fieldValue.Id.ToString());
          }
              // Numeric fields keep the button enabled after adding, while list fields leave it
              // disabled until the selection changes.
              if (SelectedAttribute.Name.Equals("Credit Limit") || SelectedAttribute.Name.Equals("Open Balance"))
              {
                  FieldTypesDictionary[SelectedAttribute.Name].AddSingleAttributeValue();
                  IsAddButtonEnabled = true;
              }
              else
              {
                  FieldTypesDictionary[SelectedAttribute.Name].AddAttributeValue();
              }
                        
        }
      }
    }

    /// <summary>
    /// Removes the first rule whose attribute equals the id; if none matches, nothing is removed. A
    /// DYNAMIC group left with no rules is turned into STATIC.
    /// </summary>
    private void ClearRules(double Id)
    {
      Model.Rules.Remove(Model.Rules.Find(ruleToBeRemoved => ruleToBeRemoved.Attribute.Equals(Id)));
      if (Model.GroupType == GroupModel.Types.DYNAMIC && Model.Rules.Count == 0)
      {
        Model.GroupType = GroupModel.Types.STATIC;
      }
    }

    /// <summary>
    /// Runs when a FieldInfo raises Deselected. Cleanup happens only if the field was in
    /// SelectedFieldList: its tracker entry and rule are removed and its saved operator index is
    /// reset to -1.
    /// </summary>
    private void OnDeselect(object sender, FieldInfoEventArgs e)
    {
      var dispName = e.FieldInfo.Name;
      var valueId = e.FieldInfo.Id;
      if (SelectedFieldList.Remove(e.FieldInfo))
      {
        SelectedFieldTacker.Remove(dispName);
        ClearRules(valueId);
        if (e.FieldInfo.Name.Equals("Credit Limit") || e.FieldInfo.Name.Equals("Open Balance"))
        {
            // For numeric fields the button is re-enabled through the dispatcher, after the
            // current update finishes.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
            {
                IsAddButtonEnabled = true;
            }));
        }
            FieldTypesDictionary[dispName].SelectedOperatorIndex = -1;
      }
    }

    /// <summary>
    /// Does nothing when no field is selected, and in edit mode can be stopped by the one-time
    /// prompt. Each selected field's values, rule and saved operator are cleared. The lists are
    /// then emptied, the button is disabled and the controls are reset.
    /// </summary>
    private void ClearAllAttributeAction(object param)
    {
      if (SelectedFieldList.Count > 0)
      {
          //Show one time pop up only when customer is in edit mode
          if (DisplayOneTimePopup())
          {
              return;
          }
          foreach (var fieldInfo in SelectedFieldList)
        {
          if (fieldInfo != null)
          {
            fieldInfo.ClearAllFieldValues();
            ClearRules(fieldInfo.Id);
            FieldTypesDictionary[fieldInfo.Name].SelectedOperatorIndex = -1;
          }
        }
        SelectedFieldList.Clear();
        SelectedFieldTacker.Clear();
        SetSelectionChangeText();
        ResetComboBoxAndTextBox();
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Edit mode only: rebuilds page state from Model.Rules. Rules whose attribute id matches no
    /// field, or whose field is already tracked, are skipped. An operation that is not empty or
    /// whitespace must be one of the OperatorsData keys, because that lookup sits outside the try
    /// block.
    /// </summary>
    private void InitializePreviousSelectedField()
    {
      foreach (Rule rule in this.Model.Rules)
      {
        //Getting the field object from given field id in the rule to initialize all the values
        Field prevAttribtue = Fields.Where(fObj => (fObj.Id == rule.Attribute)).FirstOrDefault();

        //Check field object if it is not null and field tracker does not contain the field
        if (prevAttribtue != null && !SelectedFieldTacker.Contains(prevAttribtue.Name))
        {
          //Add the field to selected field list and selected field tracker (as its previously selected field.)
          SelectedFieldTacker.Add(prevAttribtue.Name);
          SelectedFieldList.Add(FieldTypesDictionary[prevAttribtue.Name]);
          if (!string.IsNullOrWhiteSpace(rule.Operation))
          {
            FieldTypesDictionary[prevAttribtue.Name].SelectedOperatorIndex = OperatorsData[rule.Operation];
          }
          FieldTypesDictionary[prevAttribtue.Name].SelectedOperator = rule.Operation;
          if (prevAttribtue.Name.Equals("Credit Limit") || prevAttribtue.Name.Equals("Open Balance"))
          {
            try
            {
              // A missing first value makes ElementAtOrDefault return null. double.Parse then
              // throws, and the catch below only traces it, leaving the field listed but with no
              // numeric value.
              double minValue = double.Parse(rule.Values.ElementAtOrDefault(0));
              if (rule.Operation.Equals("Between"))
              {
                double maxValue = double.Parse(rule.Values.ElementAtOrDefault(1));
                // A reversed stored range is swapped in the rule itself. Example: values
                // "500","100" become "100","500", min becomes 100, and max is reparsed from the
                // second slot as 500.
                if (minValue > maxValue)
                {
                            rule.Values[0] = maxValue.ToString();
                            rule.Values[1] = minValue.ToString();
                            minValue = maxValue;
                            maxValue = double.Parse(rule.Values.ElementAtOrDefault(1));
                        }

                FieldTypesDictionary[prevAttribtue.Name].InitializeDoubleValue(minValue.ToString()+" and "+maxValue.ToString(), minValue, maxValue);
              }
              else
              {
                FieldTypesDictionary[prevAttribtue.Name].InitializeSingleValue(minValue.ToString(), minValue);
              }
              FieldTypesDictionary[prevAttribtue.Name].AddSingleAttributeValue();
              }
            catch (Exception ex)
            {
                TraceMessage.Error("DLP : Error parsing value text to double" + ex.Message);
            }
          }
          else
          {
            //Initialize all the rule values for the field
            FieldTypesDictionary[prevAttribtue.Name].InitializedSelectedFieldValue(rule.Values);
            //Add to selected field list.
            FieldTypesDictionary[prevAttribtue.Name].AddAttributeValue();
          }
        }
      }
    }

    
    /// <summary>
    /// Order matters: collections are created before InitializeFieldsDictionary fills them. The
    /// dictionary must be complete before InitializePreviousSelectedField reads it. Entity types
    /// other than customer, vendor and employee leave FieldSelectionNote null.
    /// </summary>
    private void Init()
    {
      Values = new ObservableCollection<FieldValue>();
      SelectedFieldTacker = new HashSet<string>();
      SelectedFieldList = new ObservableCollection<FieldInfo>();
      Operators = new ObservableCollection<string>();
      FieldTypesDictionary = new Dictionary<string, FieldInfo>();
      Fields = new ObservableCollection<Field>(FieldDataProvider.getInstance().GetFieldList(Model.GroupEntityType));
      InitializeFieldsDictionary(Model.GroupEntityType);
      if (Model.GetEditableStatus())
      {
        InitializePreviousSelectedField();
      }
      if (Model.GroupEntityType == QBDomainType.CUSTOMER)
      {
        FieldSelectionNote = StringResource.CustomerFieldSelectionNote;
      }
      else if (Model.GroupEntityType == QBDomainType.VENDOR)
      {
        FieldSelectionNote = StringResource.VendorSelectFieldNote; 
      }
      else if (Model.GroupEntityType == QBDomainType.EMPLOYEE)
      {
        FieldSelectionNote = StringResource.EmployeeSelectFieldNote;
      }
    }

    public static bool RuleIdExists(string id)
    {
      return false;
    }

    public static bool RuleExists(Rule rule)
    {
      return false;
    }

    public bool IsBusy => false;

    /// <summary>
    /// True when no tracked entry is false, which includes an empty dictionary.
    /// </summary>
    public bool IsDataValid
    {
      get
      {
        return !this.propertyValidity.Values.Any(d => d == false);
      }
    }

    public bool IsDirty => false;

    /// <summary>
    /// The index, placeholder text and button resets go through the dispatcher so they apply after
    /// the current update. The lists, text boxes and visibilities are reset at once. Setting
    /// SelectedFieldIndex to -1 queues one more BeginInvoke for the field text.
    /// </summary>
    private void ResetComboBoxAndTextBox()
    {
      System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
      {
        SelectedFieldIndex = -1;
      }));

      System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
      {
        SelectedOperatorIndex = -1;
      }));

      System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
      {
        SelectedValueText = StringResource.Select;
      }));

      Operators.Clear();
      Values.Clear();
      System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
      {
        IsAddButtonEnabled = false;
      }));

      ValuesTextBox1Visibility = System.Windows.Visibility.Collapsed;
      ValuesTextBox1Text = string.Empty;
      ValuesTextBox2Visibility = System.Windows.Visibility.Collapsed;
      ValuesTextBox2Text = string.Empty;
      ValuesComboBoxVisibility = System.Windows.Visibility.Visible;
    }

    #endregion
    #region IViewModel methods
    //OT message constants used in group 
    const short OT_DLP_CUSTOMER_FIELD_VALUE_MODIFY_CONFIRM = 2653;
    const short OT_DLP_VENDOR_FIELD_VALUE_MODIFY_CONFIRM = 2654;
    const short OT_DLP_EMPLOYEE_FIELD_VALUE_MODIFY_CONFIRM = 2656;

    /// <summary>
    /// Returns true only in edit mode, when the bridge's ShowOTMMsg call for the entity type's
    /// message id returns false. Callers then abort their action. It always returns false for new
    /// groups and for other entity types.
    /// </summary>
    public bool DisplayOneTimePopup()
    {
        bool show_OT_MessagePopUp = false;
            //Show one time pop up only when customer is in edit mode
            if (Model.GetEditableStatus())
            {
                if ((Model.GroupEntityType == QBDomainType.CUSTOMER) && bridge.ShowOTMMsg(OT_DLP_CUSTOMER_FIELD_VALUE_MODIFY_CONFIRM) == false)
                {
                    show_OT_MessagePopUp = true;
                }
                else if ((Model.GroupEntityType == QBDomainType.VENDOR) && bridge.ShowOTMMsg(OT_DLP_VENDOR_FIELD_VALUE_MODIFY_CONFIRM) == false)
                {
                    show_OT_MessagePopUp = true;
                }
                else if ((Model.GroupEntityType == QBDomainType.EMPLOYEE) && bridge.ShowOTMMsg(OT_DLP_EMPLOYEE_FIELD_VALUE_MODIFY_CONFIRM) == false)
                {
                    show_OT_MessagePopUp = true;
                }
            }
        return show_OT_MessagePopUp;
    }

    /// <summary>
    /// Called each time the page is entered so that no earlier field, operator or value selection
    /// is left showing.
    /// </summary>
    public void Enter()
    {
      ResetComboBoxAndTextBox();
    }

    public string GetBusyMessage()
    {
      return string.Empty;
    }

    public void UpdateModel()
    {
      // Not required since the underlying model is already updated.
    }

    /// <summary>
    /// Validate the form data contained in this page.
    /// </summary>
    /// <returns>Validation error messages, if any.</returns>
    public string Validate()
    {
      // An empty string means the page is valid. A message is returned only for a new group with
      // no rules. Edit mode, and entity types other than the three handled, always pass.
      string content = "";
    // In new group flow if user has not selected a field and moving to the next page we will show a error message to user
      if (!Model.GetEditableStatus() && Model.Rules.Count == 0)
      {
          if (Model.GroupEntityType == QBDomainType.CUSTOMER)
          {
              content = StringResource.CustomerZeroFieldSelectPopUp;
          }
          else if (Model.GroupEntityType == QBDomainType.VENDOR)
          { 
              content = StringResource.VendorZeroFieldSelectPopUp;
          }
          else if (Model.GroupEntityType == QBDomainType.EMPLOYEE)
          {
              content = StringResource.EmployeeZeroFieldSelectPopUp;
          }
      }
      return content;
    }
        #endregion
  }
}
