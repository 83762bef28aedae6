/*
 * Compares transaction Num values in natural order. Both strings are walked together: a run of
 * digits in both strings is compared by numeric size, and any other pair of characters is compared
 * without case. The first difference decides the result. The sign is flipped for descending order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using QBMoneyBar.Model;

namespace QBMoneyBar.Compare
{
    /// <summary>
    /// Orders income tracker rows by their Num as a person reads it: runs of digits compare as
    /// numbers, the rest as text without case ("INV-9" before "INV-10"). Descending is the exact
    /// reverse of ascending.
    /// </summary>
    public class NaturalComparison : IComparer
    {
        public NaturalComparison(ListSortDirection direction)
        {
            Direction = direction;
        }

        public ListSortDirection Direction { get; set; }

        public int Compare(object x, object y)
        {
            // Objects that are not income tracker rows are compared by their string form; a null
            // Num counts as an empty string.
            string numX = x is QBAllIncomeTransactionEntity ? ((QBAllIncomeTransactionEntity)x).Num : Convert.ToString(x);
            string numY = y is QBAllIncomeTransactionEntity ? ((QBAllIncomeTransactionEntity)y).Num : Convert.ToString(y);
            int result = CompareNatural(numX ?? string.Empty, numY ?? string.Empty);
            return Direction == ListSortDirection.Ascending ? result : -result;
        }

        private static int CompareNatural(string a, string b)
        {
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int startA = i, startB = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    // Leading zeros are dropped, so "007" and "7" compare equal. A longer run of
                    // the remaining digits is then the larger number, and runs of equal length are
                    // compared digit by digit; for example, "INV-9" against "INV-10" gives length
                    // 1 against 2, so the result is negative.
                    string digitsA = a.Substring(startA, i - startA).TrimStart('0');
                    string digitsB = b.Substring(startB, j - startB).TrimStart('0');
                    if (digitsA.Length != digitsB.Length)
                    {
                        return digitsA.Length.CompareTo(digitsB.Length);
                    }
                    int digits = string.CompareOrdinal(digitsA, digitsB);
                    if (digits != 0)
                    {
                        return digits;
                    }
                }
                else
                {
                    // Upper-casing with the invariant culture makes "inv" equal "INV". A digit
                    // against a letter compares the character codes, so '1' (49) comes before 'A'
                    // (65).
                    int chars = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
                    if (chars != 0)
                    {
                        return chars;
                    }
                    i++;
                    j++;
                }
            }
            // When one string runs out, the one with more characters left is larger; "A1" against
            // "A1b" leaves 0 against 1, so it is negative. "07" against "7" leaves 0 against 0, so
            // they are equal.
            return (a.Length - i).CompareTo(b.Length - j);
        }
    }
}
