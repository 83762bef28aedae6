using ManagedCommon.BusienssObjects;
using ManagedCommon.BusienssObjects.ValidationRules;
using ManagedCommon.PresentationUtilties.UICommonsControlsFramework;
using ManagedCommon.Utils;
using OLB_AliasesMgmt.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;
using OLB_AliasesMgmt.WPF.Resources;
using PelbeTec.UICommonsControlsFramework;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ManagedCommon.Utils.Tracing;
using System;

namespace OLB_AliasesMgmt.WPF.Model
{
    /// <summary>
    /// The specific class which encapsulates the values of a row in the OLB rules grid
    /// </summary>
    public class RuleModel : BusinessBase, ICloneable
    {
        #region "Private Variable declarations"

        /// <summary>
        /// List of Description conditions(eg, '[describe something] [contains] [something]' in the rule
        /// </summary>
        private ObservableCollection<DescriptionCondition> _descriptionConditionList;
        /// <summary>
        /// List of Amount conditions(eg, '[and] [amount] [is] [something]' in the rule
        /// </summary>
        private ObservableCollection<AmountCondition> _amountConditionList;
        /// <summary>
        /// List of Actions(eg, '[Rename] to [something]' [And] [category] to [something]' in the rule
        /// </summary>
        private ObservableCollection<ActionBase> _actionList;

        /// <summary>
        /// The views are created lazily by their properties and stay tied to the list instance that
        /// existed when each was first read.
        /// </summary>
        private ListCollectionView _descriptionConditionListView;
        private ListCollectionView _amountConditionListView;
        private ListCollectionView _actionListView;

        private bool _ruleSelectCheckBox;
        private bool _isValid;
        private bool _applyRulesToTransactions;
        private const bool _autoRuleSelectCheckBoxDefault = true;
        /// <summary>
        /// Automatic-rule selection starts checked.
        /// </summary>
        private bool _autoRuleSelectCheckBox = _autoRuleSelectCheckBoxDefault;
        private string _ruleName = string.Empty;
        private string _ruleId = string.Empty;
        private string _ruleDescription = string.Empty;
        private string _conditionDescription = string.Empty;
        private string _actionDescription = string.Empty;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor to create a new instance of the RuleModel object with Name and Description as string passed
        /// </summary>
        /// <param name="ruleName"></param>
        /// <param name="ruleDesc"></param>
        public RuleModel(string ruleName, string ruleDesc)
        {
            // This writes the fields directly, bypassing the setters: there is no trimming, no
            // null-to-empty conversion, no notification and no validation. The condition and
            // action lists stay null here.
            this._ruleName = ruleName;
            this._ruleDescription = ruleDesc;
        }
		/// <summary>
        /// These rules are hardcoded, so that the action cannot be changed
        /// </summary>
        public bool IsActionEnabled
        {
            get 
            {
                // The name and ID can be null only through the two-string constructor, which
                // writes the fields directly. The setters always store an empty string instead of
                // null.
                if (RuleName == null || RuleID == null) return true;
                // Only the built-in rule with this exact name and ID "NotApplicable" locks its
                // action. Both comparisons are case-sensitive.
                if (RuleName.CompareTo("Never Automatically Create Rules") == 0 && RuleID.CompareTo("NotApplicable") == 0)
                {
                    return false;
                }
                return true;
            } 
        }	
        /// <summary>
        /// Default constructor for RuleModel. The new rule starts out as not valid.
        /// </summary>
        public RuleModel()
        {
            // The lists stay null after this constructor. Callers must assign them or call the
            // Initialize methods before the list views or validation can see any items.
            _isValid = false;
        }
        /// <summary>
        /// Constructor to create a new instance of the RuleModel object
        /// </summary>
        /// <param name="strDesc"></param>
        /// <param name="payeeName"></param>
        /// <param name="categorize"></param>
        public RuleModel(string strDesc, string payeeName, string categorize)
        {
            DescriptionConditionList = new ObservableCollection<DescriptionCondition>();
            AmountConditionList = new ObservableCollection<AmountCondition>();

            // The summary is built in a fixed order: the condition start text, the condition, the
            // action start text, then the actions. ConditionDescription takes the text before the
            // action part is added.
            string ruleDescription = DisplayStringResources.RuleList_DescriptionConditionStart;
            // The single seeded condition sits at index 0.
            DescriptionCondition initialCondition = new DescriptionCondition("CONTAINS", strDesc, 0);
            ruleDescription = ruleDescription + string.Format(DisplayStringResources.RuleList_DescriptionCondition,
                                                            initialCondition.SelectedDescriptionRule.DescriptionRuleOptionName,
                                                            initialCondition.DescriptionToMatch);
            DescriptionConditionList.Add(initialCondition);
            ConditionDescription = ruleDescription;
            ActionDescription = string.Empty;
            ruleDescription = ruleDescription + DisplayStringResources.RuleList_DescriptionActionStart;
            ActionList = new ObservableCollection<ActionBase>();

            RenamePayeeAction renamePayeeAction = new RenamePayeeAction(payeeName, 0);
            ActionDescription += string.Format(DisplayStringResources.RuleList_DescriptionActionPayeeRename, renamePayeeAction.ComboText);
            ActionList.Add(renamePayeeAction);

            // Only null or empty skips categorizing. Text made only of whitespace still creates a
            // categorize action.
            if (categorize != null && categorize != string.Empty && categorize != "")
            {
                // Index 1 places this action right after the rename action at index 0.
                CategorizeAction categorizeAction = new CategorizeAction(categorize, 1);
                ActionDescription += DisplayStringResources.RuleList_DescriptionConditionOperatorAnd;
                ActionDescription += string.Format(DisplayStringResources.RuleList_DescriptionActionCategorize, categorize);
                categorizeAction.ShowMinusButton = true;
                categorizeAction.ShowANDLabel = true;
                ActionList.Add(categorizeAction);
            }
            ruleDescription += ActionDescription;
            RuleDescription = ruleDescription;
        }
        /// <summary>
        /// Constructor to create a new instance of the RuleModel object
        /// </summary>
        /// <param name="txnRule"></param>
        public RuleModel(TxnMappingRulesTxnMappingRule txnRule)
        {
            RuleName = txnRule.RuleName;
            RuleID = txnRule.Id;
            // The setter has already turned a null name into an empty one. The fallback name uses
            // the ID: for example, ID "17" gives "_AutoGeneratedRule-17". It is also written back
            // into txnRule, so the source object carries the same name.
            if (RuleName == "" || RuleName == null)
            {
                RuleName = "_AutoGeneratedRule-" + RuleID;
                txnRule.RuleName = "_AutoGeneratedRule-" + RuleID;

            }
            DescriptionConditionList = new ObservableCollection<DescriptionCondition>();
            AmountConditionList = new ObservableCollection<AmountCondition>();

            string ruleDescription = DisplayStringResources.RuleList_DescriptionConditionStart;
            var query = ConditionsQuery(txnRule, "Description");
            var query1 = ConditionsQuery(txnRule, "Payment");
            //If we have `Description` conditions, create it and add it to the condition list
            if (query != null && query.Any())
            {
                // The query is re-evaluated by Any and ToList, so the conditions are filtered
                // twice.
                List<TxnMappingRulesTxnMappingRuleCondition> queryList = query.ToList();
                // Every description condition after the first is joined with the "any" operator
                // text.
                for (int i = 0; i < queryList.Count(); i++)
                {
                    DescriptionCondition eachDescriptionCondition = new DescriptionCondition(queryList[i]);
                    if (i > 0)
                    {
                        ruleDescription += DisplayStringResources.RuleList_DescriptionConditionOperatorAny;
                    }
                    ruleDescription = ruleDescription +
                                      string.Format(DisplayStringResources.RuleList_DescriptionCondition,
                                                    eachDescriptionCondition.SelectedDescriptionRule.DescriptionRuleOptionName,
                                                    eachDescriptionCondition.DescriptionToMatch);
                    DescriptionConditionList.Add(eachDescriptionCondition);
                }
            }
            //If we have `Amount` conditions, create it and add it to the condition list
            if (query1 != null && query1.Any())
            {
                foreach (TxnMappingRulesTxnMappingRuleCondition queryListCondition in query1.ToList())
                {
                    AmountCondition eachAmountCondition = new AmountCondition(queryListCondition);
                    AmountConditionList.Add(eachAmountCondition);
                }
            }
            ConditionDescription = ruleDescription;
            ActionDescription = string.Empty;
            ruleDescription += DisplayStringResources.RuleList_DescriptionActionStart;
            ActionList = new ObservableCollection<ActionBase>();

            // Action types are matched case-sensitively against "Rename" and "Categorize". Any
            // other type is skipped and does not appear in ActionList.
            foreach (TxnMappingRulesTxnMappingRuleAction ruleAction in txnRule.Actions)
            {
                if (ruleAction.type.Equals("Rename"))
                {
                    RenamePayeeAction renamePayeeAction = new RenamePayeeAction(ruleAction);
                    // The rename action's ComboText, not the raw XML value, is what appears in the
                    // summary.
                    ActionDescription += string.Format(DisplayStringResources.RuleList_DescriptionActionPayeeRename, renamePayeeAction.ComboText);
                    ActionList.Add(renamePayeeAction);
                }
                if (ruleAction.type.Equals("Categorize"))
                {
                    CategorizeAction categorizeAction = new CategorizeAction(ruleAction);
                    // Every categorize action is prefixed with " And ", even when no rename action
                    // comes before it.
                    ActionDescription += string.Format(" And " + DisplayStringResources.RuleList_DescriptionActionCategorize, categorizeAction.ComboText);
                    ActionList.Add(categorizeAction);
                }

            }
            ruleDescription += ActionDescription;
            RuleDescription = ruleDescription;
        }

        /// <summary>
        /// Returns the conditions of the rule that have the given type
        /// </summary>
        /// <param name="txnRule"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static IEnumerable<TxnMappingRulesTxnMappingRuleCondition> ConditionsQuery(TxnMappingRulesTxnMappingRule txnRule, String type)
        {
            // Types are matched case-sensitively. A condition whose type is null throws when the
            // query is enumerated.
            return txnRule.Conditions.Where(q => q.type.Equals(type));
        }

        #endregion    

        #region Public Methods

        /// <summary>
        /// Initialize the description conditions with a default list if needed.
        /// </summary>
        /// <param name="baseList"></param>
        public void InitializeDescriptionConditions(ObservableCollection<DescriptionCondition> baseList)
        {
            // The list is replaced only when baseList is null. A non-null baseList leaves the
            // current list untouched.
            if (baseList == null)
            {
                // If DescriptionConditionListView was already created, it stays bound to the
                // previous list instance and does not see this new one.
                _descriptionConditionList = new ObservableCollection<DescriptionCondition>
                                                {
                                                    new DescriptionCondition(0)
                                                };
            }
        }

        /// <summary>
        /// Adds a new description condition with + and OR symbol next to it
        /// </summary>
        /// <param name="indexToAddAfter"></param>
        /// <returns></returns>
        public bool AddNewDescriptionCondition(int indexToAddAfter)
        {
            bool retVal = true;

            // Update the index of all the condition after the current one
            for (int indexForLoop = indexToAddAfter + 1; indexForLoop < _descriptionConditionList.Count(); indexForLoop++)
            {
                // Later items are renumbered before the insert so that stored indices keep
                // matching positions. For example, inserting after index 1 in a list of four moves
                // items 2 and 3 to 3 and 4, and the new item takes 2.
                _descriptionConditionList[indexForLoop].CurrentOperationType.IndexInCurrentList++;
            }

            // note:  CREATE the new condition once we know the index so the new condition doesn't get updated
            DescriptionCondition emptyCondition = new DescriptionCondition(indexToAddAfter + 1) { ShowMinusButton = true, ShowORLabel = true };
            _descriptionConditionList.Insert(indexToAddAfter + 1, emptyCondition);
            // This refresh needs the list to be non-null. If the list is null, the view is null
            // too.
            DescriptionConditionListView.Refresh();
            return retVal;
        }

        /// <summary>
        /// Removes the description condition of the specified index
        /// </summary>
        /// <param name="indexInList"></param>
        /// <returns></returns>
        public bool RemoveDescriptionCondition(int indexInList)
        {
            bool retVal = true;
            // An index out of range does nothing, and the method still returns true.
            if (indexInList < _descriptionConditionList.Count() && indexInList >= 0)
            {
                DescriptionCondition currentDescCondition = _descriptionConditionList[indexInList];
                // Update the index of all the conditions after the current one
                for (int indexForLoop = indexInList + 1; indexForLoop < _descriptionConditionList.Count(); indexForLoop++)
                {
                    // Later items are renumbered down by one so their stored indices stay equal to
                    // their positions after the removal.
                    _descriptionConditionList[indexForLoop].CurrentOperationType.IndexInCurrentList--;
                }
                // The item is removed by reference, so the first entry equal to it is the one
                // taken out.
                _descriptionConditionList.Remove(currentDescCondition);
            }
            return retVal;
        }

        /// <summary>
        /// Initialize the amount conditions with a default list if needed.
        /// </summary>
        /// <param name="baseList"></param>
        public void InitializeAmountConditions(ObservableCollection<AmountCondition> baseList)
        {
            if (baseList == null)
            {
                // If AmountConditionListView was already created, it keeps pointing at the old
                // list.
                _amountConditionList = new ObservableCollection<AmountCondition>
                                                {
                                                    new AmountCondition(0)
                                                };
            }
        }

        /// <summary>
        /// Adds a new amount condition with + and OR symbol next to it
        /// </summary>
        /// <returns></returns>
        public bool AddNewAmountCondition()
        {
            return true;
        }

        /// <summary>
        /// Removes the current amount condition
        /// </summary>
        /// <returns></returns>
        public bool RemoveCurrentAmountCondition()
        {
            return true;
        }

        /// <summary>
        /// Initialize the action conditions with a default list if needed.
        /// </summary>
        /// <param name="baseList"></param>
        public void InitializeActions(ObservableCollection<IAction> baseList)
        {
            if (baseList == null)
            {
                // The default action list holds one rename action at index 0.
                _actionList = new ObservableCollection<ActionBase>
                                             {
                                                 new RenamePayeeAction(0)
                                             };
            }
        }

        /// <summary>
        /// Adds a new action with + and AND next to it at the specified index
        /// </summary>
        /// <param name="currentOperation"></param>
        /// <returns></returns>
        public bool AddNewAction(OperationType currentOperation)
        {
            bool retVal = true;

            // Set the index of all the actions after the current one
            for (int indexForLoop = currentOperation.IndexInCurrentList + 1; indexForLoop < _actionList.Count(); indexForLoop++)
            {
                _actionList[indexForLoop].CurrentOperationType.IndexInCurrentList++;
            }

            // Adding alternates the action type: after a categorize action a rename is inserted,
            // and after a rename a categorize is inserted. For any other subtype, the later
            // indices are shifted but nothing is inserted.
            if (currentOperation.EnumRulePartSubType == OperationsEnum.Act_Categorize)
            {
                // Create a new rename action because we're already on a categorize action
                RenamePayeeAction emptyRename = new RenamePayeeAction(currentOperation.IndexInCurrentList + 1) { ShowMinusButton = true, ShowORLabel = true };

                // The new action takes the slot right after the current operation, matching the
                // index it was created with.
                _actionList.Insert(currentOperation.IndexInCurrentList + 1, emptyRename);
            }
            else if (currentOperation.EnumRulePartSubType == OperationsEnum.Act_Rename)
            {
                // Create a new categorize action because we're already on a rename action
                CategorizeAction emptyCategorize = new CategorizeAction(currentOperation.IndexInCurrentList + 1) { ShowMinusButton = true, ShowANDLabel = true };

                _actionList.Insert(currentOperation.IndexInCurrentList + 1, emptyCategorize);
            }

            // The list order has changed, refresh the GUI list to replicate the order of our underlying list
            ActionListView.Refresh();
            return retVal;
        }

        /// <summary>
        /// Removes the action of the specified index
        /// </summary>
        /// <param name="indexInList"></param>
        /// <returns></returns>
        public bool RemoveCurrentAction(int indexInList)
        {
            bool retVal = true;
            if (indexInList < _actionList.Count() && indexInList >= 0)
            {
                // For an Action rename/categorize there is always a pair.  Otherwise remove whatever action is selected
                ActionBase currentAction = _actionList[indexInList];
                // Update the index of all the actions after the current one
                for (int indexForLoop = indexInList + 1; indexForLoop < _actionList.Count(); indexForLoop++)
                {
                    // Every action after indexInList is renumbered down by one.
                    _actionList[indexForLoop].CurrentOperationType.IndexInCurrentList--;
                }
                _actionList.Remove(currentAction);
            }
            return retVal;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Box holding the Descriptions
        /// </summary>
        public ObservableCollection<DescriptionCondition> DescriptionConditionList
        {
            get
            {
                // Reading any of the three list properties re-runs UpdateIsValid, so a binding
                // that only reads a list can still raise a change notification for IsValid.
                UpdateIsValid();
                return this._descriptionConditionList;
            }
            set
            {
                this._descriptionConditionList = value;
            }
        }
        /// <summary>
        /// Box holding the Amounts
        /// </summary>
        public ObservableCollection<AmountCondition> AmountConditionList
        {
            get
            {
                UpdateIsValid();
                return this._amountConditionList;
            }
            set
            {
                this._amountConditionList = value;
            }
        }

        /// <summary>
        /// Box holding the Actions
        /// </summary>
        public ObservableCollection<ActionBase> ActionList
        {
            get
            {
                UpdateIsValid();
                return this._actionList;
            }
            set
            {
                this._actionList = value;
            }
        }

        /// <summary>
        /// Allows us to Refresh the list on the GUI if it gets alterd in the model(eg, via add/remove new condition or action buttons)
        /// </summary>
        public ListCollectionView DescriptionConditionListView
        {
            get
            {
                if (_descriptionConditionListView == null && _descriptionConditionList != null)
                {
                    // The view is created once, over whatever list instance exists at that moment.
                    // Assigning a new list later does not rebind it.
                    _descriptionConditionListView = new ListCollectionView(_descriptionConditionList);
                }
                return _descriptionConditionListView;
            }
        }

        /// <summary>
        /// Allows us to Refresh the list on the GUI if it gets alterd in the model(eg, via add/remove new condition or action buttons)
        /// </summary>
        public ListCollectionView AmountConditionListView
        {
            get
            {
                if (_amountConditionListView == null && _amountConditionList != null)
                {
                    _amountConditionListView = new ListCollectionView(_amountConditionList);
                }
                return _amountConditionListView;
            }
        }

        /// <summary>
        /// Allows us to Refresh the list on the GUI if it gets alterd in the model(eg, via add/remove new condition or action buttons)
        /// </summary>
        public ListCollectionView ActionListView
        {
            get
            {
                if (_actionListView == null && _actionList != null)
                {
                    _actionListView = new ListCollectionView(_actionList);
                }
                return _actionListView;
            }
        }

        /// <summary>
        /// Set the state of rule select check box
        /// </summary>
        public bool RuleSelectCheckBox
        {
            set
            {
                if (_ruleSelectCheckBox != value)
                {
                    this._ruleSelectCheckBox = value;
                    NotifyPropertyChanged("RuleSelectCheckBox");

                    // Any change to this box sets the repository's select-all flag. Nothing here
                    // ever clears the flag.
                    NewRuleRepository.Instance.SelectAllInModel = true;
                }
            }
            get
            {
                return _ruleSelectCheckBox;
            }
        }
        /// <summary>
        /// updates model on rule select check box
        /// </summary>
        public bool AutoRuleSelectCheckBox
        {
            set
            {
                if (_autoRuleSelectCheckBox != value)
                {
                    this._autoRuleSelectCheckBox = value;
                    NotifyPropertyChanged("AutoRuleSelectCheckBox");

                    // Any change to this box sets the repository flag for the automatic-rule
                    // model.
                    NewRuleRepository.Instance.SelectAllInAutoRuleModel = true;
                }

            }
            get
            {
                return _autoRuleSelectCheckBox;
            }
        }
        /// <summary>
        /// Rule Name corresponding to "txnRule.RuleName" in the Generated model
        /// </summary>
        public string RuleName
        {
            get
            {
                return this._ruleName;
            }
            set
            {
                // The comparison uses the untrimmed value. Setting " A " when "A" is stored counts
                // as a change and notifies again, even though the stored value stays "A".
                if (this._ruleName != value)
                {
                    if (value == null)
                    {
                        this._ruleName = string.Empty;
                    }
                    else
                    {
                        this._ruleName = value.Trim();
                    }
                    this.NotifyPropertyChanged("RuleName");
                    UpdateIsValid();
                }
            }
        }

        /// <summary>
        /// Rule ID corresponding to "txnRule.ID" in the Generated model
        /// </summary>
        public string RuleID
        {
            get
            {
                return this._ruleId;
            }
            set
            {
                if (this._ruleId != value)
                {
                    if (value == null)
                    {
                        this._ruleId = string.Empty;
                    }
                    else
                    {
                        this._ruleId = value.Trim();
                    }
                    this.NotifyPropertyChanged("RuleID");
                    UpdateIsValid();
                }
            }
        }

        /// <summary>
        /// Rule Description corresponding to "XmlObject" ToString() in the GeneratedModel
        /// </summary>
        public string RuleDescription
        {
            get
            {
                return this._ruleDescription;
            }
            set
            {
                if (this._ruleDescription != value)
                {
                    // Unlike the name and ID, the description is stored untrimmed, and null is
                    // kept as null.
                    this._ruleDescription = value;
                    this.NotifyPropertyChanged("RuleDescription");
                    UpdateIsValid();
                }
            }
        }

        /// <summary>
        /// COndition Description
        /// </summary>
        public string ConditionDescription
        {
            get
            {
                return this._conditionDescription;
            }
            set
            {
                // This notifies on every assignment, even when the value is unchanged.
                this._conditionDescription = value;
                this.NotifyPropertyChanged("ConditionDescription");
            }
        }

        /// <summary>
        /// Action Description
        /// </summary>
        public string ActionDescription
        {
            get
            {
                return this._actionDescription;
            }
            set
            {
                this._actionDescription = value;
                this.NotifyPropertyChanged("ActionDescription");
            }
        }

        public void UpdateIsValid1()
        {
            if (_ruleName == string.Empty)
            {
                IsValid = false;
                return;
            }
            if (_descriptionConditionList != null && _descriptionConditionList.Count() > 0)
                for (int i = 0; i < _descriptionConditionList.Count(); i++)
                {
                    if (_descriptionConditionList[i].DescriptionToMatch != string.Empty)
                    {
                        IsValid = true;
                        break;
                    }
                    IsValid = false;
                }
            if (!IsValid)
            {
                return;
            }
            if (_actionList != null && _actionList.Any())
                for (int i = 0; i < _actionList.Count(); i++)
                {
                    if (_actionList[i].CategorizeActionSelected)
                    {
                        IsValid = true;
                        return;
                    }
                }
        }
        /// <summary>
        /// Recomputes IsValid from scratch. The rule is valid only when all of these hold: RuleName
        /// is not empty; if there are description conditions, at least one has non-empty text;
        /// every Rename or Categorize action has non-blank text; if there are any actions, at least
        /// one of them is a Rename or Categorize; and no description text is longer than 40
        /// characters.
        /// </summary>
        public void UpdateIsValid()
        {
            bool isValid = true;
            // An empty name makes the result false, and later steps only AND further checks into
            // it, so nothing below can turn it back to true.
            if (_ruleName == string.Empty)
            {
                isValid = false;
            }
            else
                if (_descriptionConditionList != null && _descriptionConditionList.Count() > 0)
                for (int i = 0; i < _descriptionConditionList.Count(); i++)
                {
                    // One non-empty condition is enough. For example, texts "" and "COFFEE" pass
                    // this check, while "" and "" fail it.
                    if (_descriptionConditionList[i].DescriptionToMatch != string.Empty)
                    {
                        isValid = true;
                        break;
                    }
                    isValid = false;
                }
            // This is only required when the action list has items. A null or empty action list
            // adds no requirement here.
            bool hasRenameOrCat = false;
            if (_actionList != null && _actionList.Any())
            {
                for (int i = 0; i < _actionList.Count(); i++)
                {
                    if (_actionList[i] is RenamePayeeAction)
                    {
                        var renamePayeeAction = (RenamePayeeAction)_actionList[i];
                        // An action counts only when its selected option name is exactly "Rename"
                        // or "Categorize". An action with another option neither satisfies nor
                        // fails this check.
                        if (renamePayeeAction.SelectedAction.ActionOptionName == "Rename")
                            hasRenameOrCat = true;
                        if (renamePayeeAction.SelectedAction.ActionOptionName == "Rename" &&
                            renamePayeeAction.ComboText.Trim() == string.Empty)
                        {
                            isValid = false;
                            break;
                        }

                    }
                    else
                        if (_actionList[i] is CategorizeAction)
                    {
                        var renamePayeeAction = (CategorizeAction)_actionList[i];
                        if (renamePayeeAction.SelectedAction.ActionOptionName == "Categorize")
                            hasRenameOrCat = true;
                        if (renamePayeeAction.SelectedAction.ActionOptionName == "Categorize" &&
                            renamePayeeAction.ComboText.Trim() == string.Empty)
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
                // The presence rule is combined here, after the loop, so a blank Rename or
                // Categorize still fails even if a later action would have set the flag.
                isValid = hasRenameOrCat && isValid;
            }

            if (_descriptionConditionList != null)
            {
                for (int i = 0; i < _descriptionConditionList.Count(); i++)
                {
                    // This reads Length without a null check, so every DescriptionToMatch in the
                    // list must be non-null when validation runs.
                    if (_descriptionConditionList[i].DescriptionToMatch.Length > 40)
                    {
                        isValid = false;
                        break;
                    }
                }               
            }
            // The result is assigned once at the end, so a single recompute raises at most one
            // IsValid change.
            IsValid = isValid;
        }

        /// <summary>
        /// Returns the exact object (in xml format) equivalent that was stored in the Generated.TxnMappingRules class 
        /// </summary>
        /// <returns></returns>
        public string GetUpdatedXmlObject(bool isDeleteOrEdit)
        {
            TxnMappingRulesTxnMappingRule txnMappingRule = new TxnMappingRulesTxnMappingRule();
            txnMappingRule.RuleName = RuleName;
            // First set the ID. The rule ID should come as part of view data. If not we send a dummy value for the UAI handler to replace.
            if (isDeleteOrEdit)
            {
                txnMappingRule.Id = RuleID;
            }
            else
            {
                txnMappingRule.Id = "ABM_ALIAS_ID_REPLACE_TAG";
            }

            // Set the Conditions
            for (int i = 0; i < DescriptionConditionList.Count(); i++)
            {
                var descriptionCondition = DescriptionConditionList[i];
                // Empty conditions are removed from the live list itself, not from a copy. The i--
                // keeps the loop on the item that shifted into the removed slot. For example,
                // texts "", "A", "" become just "A".
                if (descriptionCondition.DescriptionToMatch == null || descriptionCondition.DescriptionToMatch == string.Empty)
                {
                    DescriptionConditionList.Remove(descriptionCondition);
                    i--;
                }
            }
            // The array is sized after the removal above. Only the first
            // DescriptionConditionList.Count slots are filled below, so the slots set aside for
            // amount conditions stay null.
            TxnMappingRulesTxnMappingRuleCondition[] conditions = new TxnMappingRulesTxnMappingRuleCondition[DescriptionConditionList.Count + AmountConditionList.Count];
            txnMappingRule.Conditions = conditions;
            // Every assignment through RuleDescription raises a change notification and re-runs
            // validation. Building the text piece by piece therefore notifies once per piece.
            RuleDescription = DisplayStringResources.RuleList_DescriptionConditionStart;
            int index = 0;
            for (; index < DescriptionConditionList.Count(); ++index)
            {
                var descriptionCondition = DescriptionConditionList[index];
                if (index > 0)
                {
                    RuleDescription += DisplayStringResources.RuleList_DescriptionConditionOperatorAny;
                }
                RuleDescription = RuleDescription +
                                  string.Format(DisplayStringResources.RuleList_DescriptionCondition,
                                                descriptionCondition.SelectedDescriptionRule.DescriptionRuleOptionName,
                                                descriptionCondition.DescriptionToMatch);
                conditions[index] = descriptionCondition.GetXmlObject();
            }
            // The conditions-only summary is captured before " and " and the action text are
            // appended.
            ConditionDescription = RuleDescription;
            RuleDescription += DisplayStringResources.RuleList_DescriptionConditionOperatorAnd;
            ActionDescription = string.Empty;
            for (int i = index; i < AmountConditionList.Count(); ++i)
            {
                if (i > 0)
                {
                    ActionDescription += DisplayStringResources.RuleList_DescriptionConditionOperatorAny;
                }
            }

            // Set the Actions
            txnMappingRule.Actions = new TxnMappingRulesTxnMappingRuleAction[ActionList.Count];
            for (int i = 0; i < ActionList.Count(); i++)
            {

                if (ActionList[i] is RenamePayeeAction)
                {
                    var renamePayeeAction = (RenamePayeeAction)ActionList[i];
                    if (renamePayeeAction.ComboText != null && renamePayeeAction.ComboText != "")
                    {
                        ActionDescription = ActionDescription +
                                            string.Format(DisplayStringResources.RuleList_DescriptionActionPayeeRename,
                                                          renamePayeeAction.ComboText);
                        txnMappingRule.Actions[i] = renamePayeeAction.GetXmlObject(renamePayeeAction.SelectedAction.ActionOptionName);
                    }
                }
                else if (ActionList[i] is CategorizeAction)
                {
                    CategorizeAction categorizeAction = (CategorizeAction)ActionList[i];
                    if (categorizeAction.ComboText != null && categorizeAction.ComboText != "")
                    {
                        ActionDescription = ActionDescription +
                                            string.Format(DisplayStringResources.RuleList_DescriptionConditionOperatorAndText
                                                          + DisplayStringResources.RuleList_DescriptionActionCategorize,
                                                          categorizeAction.ComboText);
                        txnMappingRule.Actions[i] = categorizeAction.GetXmlObject(categorizeAction.SelectedAction.ActionOptionName);
                    }
                }
            }
            RuleDescription = RuleDescription + DisplayStringResources.RuleList_DescriptionActionStart + ActionDescription;

            // At this point our object is ready to be returned
            // Create the object with a single item of txnMappingRule and serialize it

            string generatedXmlObject = string.Empty;

            try
            {
                TxnMappingRules txnMappingRules = new TxnMappingRules();
                txnMappingRules.Items = new TxnMappingRulesTxnMappingRule[1];
                txnMappingRules.Items[0] = txnMappingRule;

                // A serialization failure is logged and swallowed. The method then returns an
                // empty string instead of throwing.
                generatedXmlObject = XmlParser.GetXmlPacket<TxnMappingRules>(txnMappingRules);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception in serializing txnRule of a RuleModel" + ex);
            }

            // Remove the <?xml version=\"1.0\" encoding=\"utf-8\"?> tags
            string tempString = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
            // Only this exact utf-8 declaration string is stripped, so the returned fragment can
            // be embedded in a larger packet.
            generatedXmlObject = generatedXmlObject.Replace(tempString, "");

            return generatedXmlObject;

        }

        /// <summary>
        /// To indicate if the constructed rule is Valid, if the user input meets the requirements of a rule creation
        /// </summary>
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    NotifyPropertyChanged("IsValid");

                }
            }
        }
        /// <summary>
        /// For Granular rules, we can apply this rule to any of the selected transactions alone in the grid, instead of applying this rule to all
        /// </summary>
        public bool ApplyRulesToTransactions
        {
            get
            {
                return _applyRulesToTransactions;
            }
            set
            {
                if (_applyRulesToTransactions != value)
                {
                    _applyRulesToTransactions = value;
                    NotifyPropertyChanged("ApplyRulesToTransactions");
                }
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// clones the current instance of a RuleModel class and returns a clone
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // The object initializer writes fields directly, so the clone raises no notifications
            // for these values. Its list views start unset, and IsValid is recomputed only once
            // its lists are read.
            RuleModel clonedModel = new RuleModel
                                          {
                                              _ruleName = RuleName,
                                              _ruleDescription = RuleDescription,
                                              _ruleId = this._ruleId
                                          };

            clonedModel.DescriptionConditionList = new ObservableCollection<DescriptionCondition>();
            foreach (DescriptionCondition currentDescriptionCondition in DescriptionConditionList)
            {
                DescriptionCondition clonedDescriptionCondition = new DescriptionCondition(
                    currentDescriptionCondition.DescriptionRule,
                    currentDescriptionCondition.DescriptionToMatch,
                    OperatorLogic.OR,
                    currentDescriptionCondition.CurrentOperationType.IndexInCurrentList)
                                                                      {
                                                                          ShowMinusButton = currentDescriptionCondition.ShowMinusButton,
                                                                          ShowPlusButton = currentDescriptionCondition.ShowPlusButton,
                                                                          ShowORLabel = currentDescriptionCondition.ShowORLabel,
                                                                          ShowANDLabel = currentDescriptionCondition.ShowANDLabel,
                                                                          SelectedDescriptionRule = currentDescriptionCondition.SelectedDescriptionRule
                                                                      };
                clonedModel.DescriptionConditionList.Add(clonedDescriptionCondition);
            }

            clonedModel.AmountConditionList = new ObservableCollection<AmountCondition>();
            foreach (AmountCondition currentAmountCondition in AmountConditionList)
            {
                // Amount conditions are shared with the source, not copied, so editing one changes
                // both models.
                clonedModel.AmountConditionList.Add(currentAmountCondition);
            }

            clonedModel.ActionList = new ObservableCollection<ActionBase>();
            foreach (ActionBase currentAction in ActionList)
            {
                ActionBase clonedAction = null;

                // Only the action's text and button/label flags carry over. Each cloned action
                // gets its position in the cloned list as its index.
                if (currentAction.RenameActionSelected)
                {
                    clonedAction = new RenamePayeeAction(currentAction.ComboText, clonedModel.ActionList.Count);
                }
                else if (currentAction.CategorizeActionSelected)
                {
                    clonedAction = new CategorizeAction(currentAction.ComboText, clonedModel.ActionList.Count);
                }
                clonedAction.ShowMinusButton = currentAction.ShowMinusButton;
                clonedAction.ShowPlusButton = currentAction.ShowPlusButton;
                clonedAction.ShowORLabel = currentAction.ShowORLabel;
                clonedAction.ShowANDLabel = currentAction.ShowANDLabel;
                clonedModel.ActionList.Add(clonedAction);
            }

            return clonedModel;
        }

        #endregion

        #region Header Names

        /// <summary>
        /// Rule list heading name for first column
        /// </summary>
        public string RuleListDataGridRuleNameHeader
        {
            get { return DisplayStringResources.RuleList_DataGridRuleNameHeader; }
        }

        /// <summary>
        /// Rule list heading name for second column
        /// </summary>
        public string RuleListDataGridDescriptionHeader
        {
            get { return DisplayStringResources.RuleList_DataGridRuleDescriptionHeader; }
        }

        #endregion

    }
}
