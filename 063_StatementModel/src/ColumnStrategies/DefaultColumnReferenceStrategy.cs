/*
 * Provides the do-nothing reference strategy for columns that draw on no other column. It keeps
 * only a memento, which holds the column and total formulas. Each add, query and remove call
 * reports false, returns an empty result or does nothing, so Column can forward to it freely.
 */
namespace StatementModel.ColumnStrategies
{
    public class DefaultColumnReferenceStrategy : IColumnReferenceStrategy
    {
        #region Private Local Variables

        ColumnReferenceMemento _referenceMemento;

        #endregion

        /// <summary>
        /// Starts with an empty memento so Formula and TotalFormula can be read and written right
        /// away.
        /// </summary>
        public DefaultColumnReferenceStrategy()
        {
            _referenceMemento = new ColumnReferenceMemento();
        }

        #region IColumnReferenceStrategy Members

        // Public Interface
        public ColumnReferenceMemento ReferenceMemento
        {
            get
            {
                return _referenceMemento;
            }
            set
            {
                _referenceMemento = value;
            }
        }

        /// <summary>
        /// Both formulas are stored in the memento, so replacing ReferenceMemento also replaces the
        /// formulas.
        /// </summary>
        public string Formula
        {
            get { return _referenceMemento.ColumnFormula; }
            set { _referenceMemento.ColumnFormula = value; }
        }

        public string TotalFormula
        {
            get { return _referenceMemento.ColumnTotalFormula; }
            set {  _referenceMemento.ColumnTotalFormula  = value; }
        }

        /// <summary>
        /// No references are ever recorded, so adding fails and the queries below report nothing.
        /// </summary>
        public bool AddReferenceColumn(Column column, Column currentColumn)
        {
            return false;
        }

        public bool AddReferenceColumnAt(int position, Column column, Column currentColumn)
        {
            return false;
        }

        public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn)
        {
            return new ColumnCollection();
        }

        public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType)
        {
            return new ColumnReferenceInfo[0];
        }

        public ColumnReferenceInfo[] GetSyncReferenceInfo()
        {
            return new ColumnReferenceInfo[0];
        }

        public ColumnReferenceInfo[] GetOperandReferenceInfo()
        {
            return new ColumnReferenceInfo[0];
        }

        public bool HasReferenceColumn(string columnName)
        {
            return false;
        }

        public bool HasReferenceColumnType(ColumnType columnType)
        {
            return false;
        }

        public bool NeedsReferenceColumn(ColumnType columnType)
        {
            return false;
        }

        public void RemoveReferenceColumn(Column column, Column currentColumn)
        {
        }

        public void SetReferenceRow(string rowName, Column currentColumn)
        {
        }

        public void UpdateReferenceColumnName(string oldColumnName, string newColumnName, Column currentColumn)
        {
        }

        /// <summary>
        /// Gives the copy a new memento object built from the current one by the memento's copying
        /// constructor, rather than handing over the same memento object.
        /// </summary>
        public IColumnReferenceStrategy CreateCopy()
        {
            DefaultColumnReferenceStrategy newStrategy = new DefaultColumnReferenceStrategy();
            newStrategy._referenceMemento = new
                ColumnReferenceMemento(_referenceMemento);
            return newStrategy;
        }

        /// <summary>
        /// Adopts the memento as given; the reference type plays no part here.
        /// </summary>
        public void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType)
        {
            _referenceMemento = memento;
        }

        #endregion
    }
}
