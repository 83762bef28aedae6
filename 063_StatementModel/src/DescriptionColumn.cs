/*
 * Defines the label column, which takes the Description type and the account label style and uses
 * the default reference strategy. It fills blank account rows with the first account's name. Its
 * cells keep their text and get a label style chosen by row kind.
 */
using System;
using StatementModel.ColumnStrategies;
using StatementModel.Properties;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    public class DescriptionColumn : Column
    {
        public DescriptionColumn()
            : base()
        {
            ColumnType = ColumnType.Description;
            StyleName = StyleResources.StyleAccountLabel;

            // Replaces the strategy made by the base constructor with a new default one.
            ColumnReferenceStrategy = new DefaultColumnReferenceStrategy();
        }

        /// <summary>
        /// Works only on account rows: other row types return false, while account rows return true
        /// even when the index is out of range or nothing changes. A cell whose text is blank after
        /// trimming, or equals the no-accounts warning text, gets the name derived from the row's
        /// first account name. For example, a cell holding "  " is replaced and a typed label is
        /// kept. Rows with no account names keep their text.
        /// </summary>
        internal override bool AssignDefaultDescription(Row row, int
            columnIndex)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (row.RowType != RowType.Account)
            {
                return false;
            }

            if (columnIndex >= 0 && row.Cells.Count > columnIndex)
            {
                Cell cell = row.Cells[columnIndex];
                // Null text is set to empty first so the Trim below cannot throw.
                if (cell.Text == null)
                {
                    cell.Text = String.Empty;
                }

                bool isNoAccountWarningText = string.Equals(cell.Text,
                Resources.RowWithNoAccountsDescriptionText,
                StringComparison.CurrentCulture);
                if (String.IsNullOrEmpty(cell.Text.Trim()) || isNoAccountWarningText)
                {
                    if (row.AccountNames.Count > 0)
                    {
                        cell.Text = Account.AccountName(
                            row.AccountNames[0]);
                    }
                }
            }

            return true;
        }

        protected override Column CreateEmptyColumn()
        {
            return new DescriptionColumn();
        }

        #region Cell Factory Methods

        /// <summary>
        /// Shared builder for the overrides; unlike the base factories it keeps cellText and
        /// rejects null.
        /// </summary>
        private static Cell NewDescriptionCell(string styleName, string cellText)
        {
            if (cellText == null)
            {
                throw new ArgumentNullException("cellText");
            }
            Cell cell = new Cell();
            cell.StyleName = styleName;
            cell.Text = cellText;
            return cell;
        }

        public override Cell NewAccountCell(string cellText)
        {
            return NewDescriptionCell(StyleResources.StyleAccountLabel, cellText);
        }

        public override Cell NewAccountSubGroupCell(string cellText)
        {
            return NewDescriptionCell(StyleResources
                .StyleAccountSubGroupLabel, cellText);
        }

        public override Cell NewGroupFooterCell(string cellText)
        {
            return NewDescriptionCell(StyleResources.StyleGroupTotalLabel,
                cellText);
        }

        public override Cell NewGroupSubtotalCell(string cellText)
        {
            return NewDescriptionCell
                (StyleResources.StyleGroupSubTotalLabel, cellText);
        }

        public override Cell NewSubtotalCell(string cellText)
        {
            return NewDescriptionCell(StyleResources.StyleSubtotalLabel,
                cellText);
        }

        public override Cell NewTotalCell(string cellText)
        {
            return NewDescriptionCell(StyleResources.StyleTotalLabel,
                cellText);
        }

        public override Cell NewGroupHeaderCell(string cellText)
        {
            return NewDescriptionCell(StyleResources.StyleAccountGroupLabel, cellText);
        }

        /// <summary>
        /// Section titles also get ColumnSpan set to 0, in addition to the section header style.
        /// </summary>
        public override Cell NewSectionHeaderCell(string cellText)
        {
            Cell title = NewDescriptionCell(StyleResources.StyleSectionHeader, cellText);
            title.ColumnSpan = 0;

            return title;
        }

        public override Cell NewTextCell(string cellText)
        {
            return NewDescriptionCell(StyleResources.StyleDefault, cellText);
        }

        #endregion
    }
}
