using System;
using System.Globalization;
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// Amount entry in a grid cell. DoValidate accepts an empty cell or an amount in the current
    /// culture (currency symbol, group separators and a leading minus allowed) of at most two
    /// decimals, inside the limits; ClearLimits returns the limits to the largest amount QB holds.
    /// </summary>
    public class TextBoxQBAmountEditingControl : DataGridViewTextBoxEditingControl
    {
        private const decimal MaxAmount = 9999999999.99M;

        private decimal m_MinLimit = -MaxAmount;
        private decimal m_MaxLimit = MaxAmount;

        public TextBoxQBAmountEditingControl()
        {
            this.TextAlign = HorizontalAlignment.Right;
        }

        public void ClearLimits()
        {
            m_MinLimit = -MaxAmount;
            m_MaxLimit = MaxAmount;
        }

        public bool DoValidate()
        {
            string strText = this.Text.Trim();
            if (strText.Length == 0)
            {
                return true;
            }

            decimal amount;
            if (!decimal.TryParse(strText, NumberStyles.Currency, CultureInfo.CurrentCulture, out amount))
            {
                return false;
            }
            if (decimal.Round(amount, 2) != amount)
            {
                return false;
            }
            return amount >= m_MinLimit && amount <= m_MaxLimit;
        }
    }
}
