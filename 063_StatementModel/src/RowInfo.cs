/*
 * Captures a row's matching criteria (account names, ranges, types, cash classifications and the
 * auto-expand flag) so that two rows' criteria can be compared. The constructor keeps the passed
 * collections themselves, so later changes to them show through. IsEmpty tests only the four
 * collections, while Equals also compares the flag.
 */
using System;
using System.Collections.ObjectModel;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    internal struct RowInfo : IEquatable<RowInfo>
    {
        private Collection<string> _accountNames;
        private AccountRangeCollection _accountRanges;
        private AccountTypeCollection _accountTypes;
        private bool _autoExpand;
        private Collection<CashClassification> _cashClassifications;

        public RowInfo(Collection<string> accountNames, AccountRangeCollection accountRanges,
            AccountTypeCollection accountTypes, Collection<CashClassification> cashClassifications,
            bool autoExpand)
        {
            _accountNames = accountNames;
            _accountRanges = accountRanges;
            _accountTypes = accountTypes;
            _cashClassifications = cashClassifications;
            _autoExpand = autoExpand;
        }

        /// <summary>
        /// Null and empty collections count alike, and the auto-expand flag is ignored, so a
        /// default RowInfo with every field null is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (_accountNames == null || _accountNames.Count == 0) &&
                    (_accountTypes == null || _accountTypes.Count == 0) &&
                    (_accountRanges == null || _accountRanges.Count == 0) &&
                    (_cashClassifications == null || _cashClassifications.Count == 0);
            }
        }

        /// <summary>
        /// Compares contents without regard to order, and any
        /// null collection throws. Duplicates can make two sets with equal counts compare equal
        /// even when their contents differ.
        /// </summary>
        public bool Equals(RowInfo other)
        {
            // Cheap checks first: any differing count, or a differing flag, ends the comparison
            // before membership is tested.
            if (_accountNames.Count != other._accountNames.Count ||
                _accountRanges.Count != other._accountRanges.Count ||
                _accountTypes.Count != other._accountTypes.Count ||
                _cashClassifications.Count != other._cashClassifications.Count ||
                _autoExpand != other._autoExpand)
            {
                return false;
            }

            // Membership is checked one way only, from this instance into other. Names {A, B}
            // against {B, A} compare equal.
            foreach (string accountName in _accountNames)
            {
                if (!other._accountNames.Contains(accountName))
                {
                    return false;
                }
            }

            // Range matching follows the range collection's Contains, so it depends on how
            // AccountRange values compare.
            foreach (AccountRange accountRange in _accountRanges)
            {
                if (!other._accountRanges.Contains(accountRange))
                {
                    return false;
                }
            }

            foreach (AccountType accountType in _accountTypes)
            {
                if (!other._accountTypes.Contains(accountType))
                {
                    return false;
                }
            }

            foreach (CashClassification cashClassification in _cashClassifications)
            {
                if (!other._cashClassifications.Contains(cashClassification))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
