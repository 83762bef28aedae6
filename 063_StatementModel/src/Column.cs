/*
 * Models one report column: its display settings, filter lists, date info and a pluggable
 * reference strategy that records which other columns it draws on and holds its formulas. Most
 * reference operations (adding, inserting, removing, renaming, querying) pass to the strategy with
 * the column itself as the current column. The mutating ones then re-read the strategy's memento
 * into a local field, so ReferenceMemento shows the latest state. Subclasses override the virtual
 * hooks and cell factory methods to give type-specific behaviour, and override CreateEmptyColumn
 * so CreateCopy returns the right subtype. The Xml attributes prepare the class for XmlSerializer,
 * and the reference state travels in the ReferenceMemento property.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using StatementModel.ColumnStrategies;
using StatementModel.Events;
using StatementModel.Properties;
using Fsd.Common;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    /// <summary>
    /// Lets XmlSerializer recognise these derived column types when it reads or writes a value
    /// declared as Column.
    /// </summary>
    [XmlInclude(typeof(RowTotalColumn))]
    [XmlInclude(typeof(AccountNumberColumn))]
    [XmlInclude(typeof(AmountColumn))]
    [XmlInclude(typeof(BudgetPercentageColumn))]
    [XmlInclude(typeof(VarianceColumn))]
    [XmlInclude(typeof(PercentageOfTotalColumn))]
    [XmlInclude(typeof(DescriptionColumn))]
    [XmlInclude(typeof(VariancePercentageColumn))]
    public class Column
    {
        #region Private Member variables

        String _name;
        string _styleName;
        bool _visible;
        bool _canToggle;
        float _width;
        int _spacing;
        ColumnType _columnType;
        DateInfo _dateInfo;
        double _roundOffValue;

        AccountCollection _trialBalance;
        FilterNamesCollection _classNames;
        FilterNamesCollection _jobNames;
        string _operand1Name;
        string _operand2Name;
        string _dateDisplayFormat;

        bool _usesDateHeader;

        /// <summary>
        /// Does the column's reference bookkeeping; the constructor installs a default strategy and
        /// UpgradeColumnInfo puts one back if the field is null.
        /// </summary>
        IColumnReferenceStrategy _columnReferenceStrategy;

        /// <summary>
        /// Local copy of the strategy's memento; it is refreshed after each mutating strategy call,
        /// and the ReferenceMemento getter pulls it lazily while it is null.
        /// </summary>
        ColumnReferenceMemento _columnMemento;

        #endregion

        #region Public Class variables
        /// <summary>
        /// Raised by UpdateClass through OnClassFilterChanged; UpdateJob changes the job list
        /// without raising anything.
        /// </summary>
        public event EventHandler<ClassFilterEventArgs>
            ClassFilterChanged;

        public string Name
        {
            get { return _name; }
            // Null is stored as an empty string so readers never see null; StyleName and both
            // operand names follow the same rule.
            set { _name = (value != null ? value : String.Empty); }
        }

        public string StyleName
        {
            get { return _styleName; }
            set { _styleName = (value != null ? value : String.Empty); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public bool CanToggle
        {
            get { return _canToggle; }
            set { _canToggle = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        public ColumnType ColumnType
        {
            get { return _columnType; }
            set { _columnType = value; }
        }

        public DateInfo DateInfo
        {
            get { return _dateInfo; }
            set { _dateInfo = value; }
        }

        public double RoundOffValue
        {
            get { return _roundOffValue; }
            set { _roundOffValue = value; }
        }

        /// <summary>
        /// Left out of the XML; assigning null stores a new empty collection instead.
        /// </summary>
        [XmlIgnore]
        public AccountCollection TrialBalance
        {
            get { return _trialBalance; }
            set
            {
                _trialBalance = (value != null ? value :
                    new AccountCollection());
            }
        }


        public FilterNamesCollection ClassNames
        {
            // Needed for serialization.
            get { return _classNames; }
            set
            {
                _classNames = (value != null ? value :
                    new FilterNamesCollection());
            }
        }

        public FilterNamesCollection JobNames
        {
            // Needed for serialization
            get { return _jobNames; }
            set
            {
                _jobNames = (value != null ? value : new FilterNamesCollection());
            }
        }

        public string Operand1Name
        {
            get { return _operand1Name; }
            set { _operand1Name = (value != null ? value : String.Empty); }
        }

        public string Operand2Name
        {
            get { return _operand2Name; }
            set { _operand2Name = (value != null ? value : String.Empty); }
        }

        /// <summary>
        /// Unlike the other string settings, null is stored as given here, and the constructor
        /// leaves it null.
        /// </summary>
        public string DateDisplayFormat
        {
            get { return _dateDisplayFormat; }
            set { _dateDisplayFormat = value; }
        }

        public bool UsesDateHeader
        {
            get { return _usesDateHeader; }
            set { _usesDateHeader = value; }
        }
        #endregion

        /// <summary>
        /// Internal, so XmlSerializer does not write it; the reference state is carried by
        /// ReferenceMemento instead.
        /// </summary>
        internal IColumnReferenceStrategy ColumnReferenceStrategy
        {
            get { return _columnReferenceStrategy; }
            set { _columnReferenceStrategy = value; }
        }

        /// <summary>
        /// The getter fills the field from the strategy on first use when nothing was set. The
        /// setter stores the value and, when both it and the strategy are non-null, hands it to the
        /// strategy, so a memento read back from XML drives the strategy that the constructor
        /// created.
        /// </summary>
        public ColumnReferenceMemento ReferenceMemento
        {
            get
            {
                if (_columnMemento == null && _columnReferenceStrategy != null)
                {
                    _columnMemento = _columnReferenceStrategy.ReferenceMemento;
                }
                return _columnMemento;
            }
            set
            {
                _columnMemento = value;
                if (_columnReferenceStrategy != null && _columnMemento != null)
                {
                    _columnReferenceStrategy.ReferenceMemento = _columnMemento;
                }
            }
        }

        /// <summary>
        /// Base defaults for flags that derived column types override; XmlIgnore keeps them out of
        /// the XML.
        /// </summary>
        [XmlIgnore]
        internal virtual bool DirtyOnChange
        {
            get { return false; }
        }

        [XmlIgnore]
        public virtual bool ContainsBalanceInfo
        {
            get { return false; }
        }

        [XmlIgnore]
        public virtual bool SupportsCellOverride
        {
            get { return false; }
        }

        #region Constructors
        /// <summary>
        /// Defaults are visible, width 100, type None, empty names and collections, a new DateInfo
        /// and a default reference strategy. CanToggle, Spacing, RoundOffValue and UsesDateHeader
        /// keep their zero values, and DateDisplayFormat stays null.
        /// </summary>
        public Column()
        {
            _name = String.Empty;
            _styleName = String.Empty;
            _visible = true;
            _columnType = ColumnType.None;
            
            _dateInfo = new DateInfo();
            _width = 100f;

            _trialBalance = new AccountCollection();
            _classNames = new FilterNamesCollection();
            _jobNames = new FilterNamesCollection();
            _operand1Name = String.Empty;
            _operand2Name = String.Empty;

            _columnReferenceStrategy = new DefaultColumnReferenceStrategy();
        }
        #endregion

        /// <summary>
        /// The base version assigns nothing and reports false; DescriptionColumn overrides it to
        /// fill account labels.
        /// </summary>
        internal virtual bool AssignDefaultDescription(Row row,
            int columnIndex)
        {
            return false;
        }

        /// <summary>
        /// The base version leaves the row untouched and returns false.
        /// </summary>
        internal virtual bool AssignAccountNumber(Row row, int columnIndex,
            AccountCollection accounts)
        {
            return false;
        }

        /// <summary>
        /// Builds the copy through CreateEmptyColumn so a subclass gets an instance of its own
        /// type, then transfers each field. The strategy is duplicated through its own CreateCopy,
        /// and the copy's memento field is read from that new strategy, so it matches the copy's
        /// strategy rather than the original's. Event subscribers are not carried over because the
        /// copy is a new instance.
        /// </summary>
        public virtual Column CreateCopy()
        {
            Column newColumn = CreateEmptyColumn();
            newColumn._canToggle = _canToggle;
            newColumn._classNames = _classNames;
            newColumn._columnType = _columnType;
            newColumn._dateDisplayFormat = _dateDisplayFormat;
            newColumn._dateInfo = _dateInfo;
            newColumn._jobNames = _jobNames;
            newColumn._name = _name;
            newColumn._operand1Name = _operand1Name;
            newColumn._operand2Name = _operand2Name;
            newColumn._roundOffValue = _roundOffValue;
            newColumn._spacing = _spacing;
            newColumn._styleName = _styleName;
            newColumn._trialBalance = _trialBalance;
            newColumn._usesDateHeader = _usesDateHeader;
            newColumn._visible = _visible;
            newColumn._width = _width;
            newColumn._columnReferenceStrategy =
                _columnReferenceStrategy.CreateCopy();
            newColumn._columnMemento =
                newColumn._columnReferenceStrategy.ReferenceMemento;
            return newColumn;
        }

        /// <summary>
        /// Overridden by each subclass that must keep its own type through CreateCopy, as
        /// DescriptionColumn does.
        /// </summary>
        protected virtual Column CreateEmptyColumn()
        {
            return new Column();
        }

        /// <summary>
        /// The base version joins the operand names: Operand1Name "Sales" and Operand2Name "Total"
        /// give "SalesTotal". The argument does not affect the base result.
        /// </summary>
        internal virtual String CreateNamedRangeReference
            (Column operandOne)
        {
            return Operand1Name + Operand2Name;
        }

        /// <summary>
        /// Replaces the class filter, then notifies ClassFilterChanged subscribers with the new
        /// list.
        /// </summary>
        internal virtual void UpdateClass
            (FilterNamesCollection newClassList)
        {
            _classNames = newClassList;
            OnClassFilterChanged(_classNames);
        }

        internal virtual void UpdateJob(
            FilterNamesCollection newJobList)
        {
            _jobNames = newJobList;
        }

        /// <summary>
        /// True only for a non-null list with at least one item; null and empty lists both give
        /// false.
        /// </summary>
        protected static bool ListHasContent(Collection<String>
            list)
        {
            if (list != null && list.Count > 0)
            {
                return true;
            }
            return false;
        }

        internal virtual bool SetDefaultHeaderFieldCodes()
        {
            return false;
        }

        /// <summary>
        /// The base version returns a new, empty dictionary on each call; overrides can supply
        /// header codes and values.
        /// </summary>
        internal virtual System.Collections.Generic.Dictionary<string, string> GetStandardHeaderCodesAndValues()
        {
            System.Collections.Generic.Dictionary<string, string> codesAndValues =
                new System.Collections.Generic.Dictionary<string, string>();
            
            return codesAndValues;
        }

        /// <summary>
        /// The base version has no value and returns an empty string.
        /// </summary>
        internal virtual string GetBudgetToActualFieldCodeValue()
        {
            return String.Empty;
        }

        /// <summary>
        /// Checks for subscribers first, because raising an event with none attached would throw
        /// NullReferenceException.
        /// </summary>
        internal void OnClassFilterChanged(FilterNamesCollection
            classNames)
        {
            if (ClassFilterChanged != null)
            {
                ClassFilterChanged(this, new ClassFilterEventArgs
                    (classNames));
            }
        }

        /// <summary>
        /// Asks this column's strategy to record column as a reference of this one, then refreshes
        /// the local memento. With the default strategy nothing is recorded and the result is
        /// false.
        /// </summary>
        internal bool AddColumn(Column column)
        {
            bool result = _columnReferenceStrategy.AddReferenceColumn
                (column, this);
            _columnMemento = _columnReferenceStrategy.ReferenceMemento;
            return result;
        }

        /// <summary>
        /// Works like AddColumn but at a position; the percentage strategy refuses any position
        /// above 0.
        /// </summary>
        internal bool AddColumnAt(int position, Column column)
        {
            bool result = _columnReferenceStrategy.AddReferenceColumnAt
                (position, column, this);
            _columnMemento = _columnReferenceStrategy.ReferenceMemento;
            return result;
        }

        /// <summary>
        /// Lets the strategy scan columns relative to columnIndex for references; both strategies
        /// shown here return an empty collection.
        /// </summary>
        internal ColumnCollection InsertColumnAt(int columnIndex,
            ColumnCollection columns)
        {
            ColumnCollection newColumns =
                _columnReferenceStrategy.InsertColumnAt(columnIndex,
                columns, this);
            _columnMemento = _columnReferenceStrategy.ReferenceMemento;
            return newColumns;
        }

        /// <summary>
        /// Pure queries that pass to the strategy without touching the memento field.
        /// </summary>
        internal bool HasColumn(String columnName)
        {
            return _columnReferenceStrategy.HasReferenceColumn
                (columnName);
        }

        internal bool HasColumnType(ColumnType columnType)
        {
            return _columnReferenceStrategy.HasReferenceColumnType
                (columnType);
        }

        internal ColumnReferenceInfo[] GetColumnTypeInfo(
            ColumnType columnType)
        {
            return _columnReferenceStrategy.GetColumnTypeReferenceInfo
                (columnType);
        }

        internal ColumnReferenceInfo[] GetSyncInfo()
        {
            return _columnReferenceStrategy.GetSyncReferenceInfo();
        }

        internal ColumnReferenceInfo[] GetOperandInfo()
        {
            return _columnReferenceStrategy.GetOperandReferenceInfo();
        }

        internal bool NeedsColumn(ColumnType columnType)
        {
            return _columnReferenceStrategy.NeedsReferenceColumn(
                columnType);
        }

        /// <summary>
        /// Drops column from this column's references; the percentage strategy also removes the
        /// reverse link on column and clears Operand1Name if column was the operand.
        /// </summary>
        internal void RemoveColumn(Column column)
        {
            _columnReferenceStrategy.RemoveReferenceColumn(column, this);
            _columnMemento = _columnReferenceStrategy.ReferenceMemento;
        }

        /// <summary>
        /// Returns an empty string rather than null when there is no strategy or no formula, so
        /// callers can use the result directly.
        /// </summary>
        internal String GetFormula()
        {
            if (_columnReferenceStrategy != null &&
                _columnReferenceStrategy.Formula != null)
            {
                return _columnReferenceStrategy.Formula;
            }
            return String.Empty;
        }

        internal String GetTotalFormula()
        {
            if (_columnReferenceStrategy != null &&
                _columnReferenceStrategy.TotalFormula != null)
            {
                return _columnReferenceStrategy.TotalFormula;
            }
            return String.Empty;
        }

        /// <summary>
        /// Ignored when the strategy is null; the formula is stored in the strategy's memento, not
        /// in a field of Column.
        /// </summary>
        internal void SetFormula(String formula)
        {
            if (_columnReferenceStrategy != null)
            {
                _columnReferenceStrategy.Formula = formula;
            }
        }

        internal void SetTotalFormula(String formula)
        {
            if (_columnReferenceStrategy != null)
            {
                _columnReferenceStrategy.TotalFormula = formula;
            }
        }

        /// <summary>
        /// Stores the operand row through the strategy; the percentage strategy also copies it into
        /// Operand2Name.
        /// </summary>
        internal void SetRow(String rowName)
        {
            _columnReferenceStrategy.SetReferenceRow(rowName, this);
        }

        /// <summary>
        /// Renames a referenced column inside the strategy, then refreshes the memento field so the
        /// new name shows through ReferenceMemento.
        /// </summary>
        internal void UpdateOperandColumn(String oldName, String newName)
        {
            _columnReferenceStrategy.UpdateReferenceColumnName
                (oldName, newName, this);
            _columnMemento = _columnReferenceStrategy.ReferenceMemento;
        }

        #region Cell Factory Methods

        /// <summary>
        /// The only non-virtual factory: it makes a blank cell with the default style, and every
        /// base factory below falls back to it.
        /// </summary>
        public Cell NewDefaultCell()
        {
            Cell cell = new Cell();
            cell.StyleName = StyleResources.StyleDefault;
            return cell;
        }

        /// <summary>
        /// The base factories ignore cellText and return a default cell; DescriptionColumn
        /// overrides most of them to apply label styles and keep the text.
        /// </summary>
        public virtual Cell NewAccountCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewAccountSubGroupCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewColumnHeaderCell()
        {
            return NewDefaultCell();
        }

        public virtual Cell NewTextCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewSectionHeaderCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewGroupHeaderCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewGroupFooterCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewGroupSubtotalCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewSubtotalCell(string cellText)
        {
            return NewDefaultCell();
        }

        public virtual Cell NewTotalCell(string cellText)
        {
            return NewDefaultCell();
        }
        #endregion

        /// <summary>
        /// Installs a default strategy only when none is present; an existing strategy of any type
        /// is kept.
        /// </summary>
        internal virtual void UpgradeColumnInfo()
        {
            if (_columnReferenceStrategy == null)
            {
                _columnReferenceStrategy = new DefaultColumnReferenceStrategy();
            }
        }

        /// <summary>
        /// The base version does nothing with operandColumn.
        /// </summary>
        internal virtual void UpgradeColumnOperands(Column operandColumn)
        {
        }
    }
}
