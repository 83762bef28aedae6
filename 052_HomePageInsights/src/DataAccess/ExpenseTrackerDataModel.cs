/*
 * Turns an expense result set into up to four top-expense slices plus a net expense total, for a
 * donut chart. InterpreteResultSet first gathers each row with an amount into three
 * OrderedDictionaries keyed by account name. It then copies them, in row order, into four parallel
 * slot arrays; the row keyed "NetExpense" sets NetExpense instead of a slot. With no amount rows
 * it writes four zero-state placeholder slots. Assigning DonutParts only raises a notification,
 * and the DonutParts getter rebuilds the bound collection from the slot arrays.
 * ForceRedrawDoughnut drives that rebuild with DoAnimateDonot on the shared InsightsRepository
 * switched off.
 */
namespace HomePageInsights.DataAccess
{
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Resources;
    using HomePageInsights.Model;
    using ManagedCommon.Utils.Tracing;
    using System;
    using System.Linq;
    using HomePageInsights.Resources;

    public class ExpenseTrackerDataModel : BaseDataModel
    {
        #region CONSTANTS
        /// <summary>
        /// The four slot arrays below are sized with a literal 4, so a change here needs the same
        /// change to those sizes.
        /// </summary>
        private const int MaxNumberOfDonutParts = 4;
        #endregion
        /// <summary>
        /// Set only for the length of the getter read in ForceRedrawDoughnut; while true, the
        /// getter replaces the collection even when every slice matches.
        /// </summary>
        public bool ForceRedraw { get; set; }

        /// <summary>
        /// The one collection handed to bindings; it is only cleared and refilled, never
        /// reassigned.
        /// </summary>
        private readonly ObservableCollection<DonutPart> _donutParts = new ObservableCollection<DonutPart>();
        private decimal _netExpense;
        /// <summary>
        /// Slot i across these four arrays describes one slice, and an amount of exactly 0 marks
        /// the slot as empty, so the getter skips it.
        /// </summary>
        private readonly double[] _topExpenseAmount = new double[4];
        private readonly string[] _topExpensecategory = new string[4];
        private readonly string[] _topExpenseAccNumber = new string[4];
        private readonly string[] _topExpenseAccRecnum = new string[4];

        /// <summary>
        /// Keyed by the account name in column 2, in row order. A repeated name makes Add throw out
        /// of InterpreteResultSet, which has no catch.
        /// </summary>
        private readonly OrderedDictionary _orderDictAmount = new OrderedDictionary();
        private readonly OrderedDictionary _orderDictAccNumber = new OrderedDictionary();
        private readonly OrderedDictionary _orderDictAccRecNum = new OrderedDictionary();

        /// <summary>
        /// MinValue means not read yet. InterpreteResultSet writes a date only while it still holds
        /// MinValue, and only CleanUp resets it, so later result sets keep the first date seen.
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;
        private DateTime _endDate = DateTime.MinValue;

        /// <summary>
        /// The getter rebuilds the slices from the top-expense arrays and replaces the collection
        /// only when ForceRedraw is set, the slice count changes, or a new slice matches no existing
        /// one on name, number, rec number and amount within 0.0001. The same instance is always returned.
        /// </summary>
        public ObservableCollection<DonutPart> DonutParts
        {
            get
            {
                try
                {
                    bool updateCollection = this.ForceRedraw;
                    ObservableCollection<DonutPart> tempExpenseParts = new ObservableCollection<DonutPart>();
                    for (int index = 0; index < MaxNumberOfDonutParts; index++)
                    {
                        // Zero-state slots hold 0.001, which passes this test and so still draws.
                        if (Math.Abs(_topExpenseAmount[index]) > 0.0)
                        {
                            DonutPart tempPart = new DonutPart
                            {
                                AccountName = _topExpensecategory[index],
                                AccountNumber = _topExpenseAccNumber[index],
                                AccountRecNum = _topExpenseAccRecnum[index],
                                Amount = _topExpenseAmount[index]
                            };

                            tempExpenseParts.Add(tempPart);
                            // Example: the old slice ("Rent", "6000", "01", 1200.0) and the new
                            // one ("Rent", "6000", "01", 1200.00005) differ by less than 0.0001
                            // and count as a match.
                            if (_donutParts.FirstOrDefault(q => (q.AccountName == tempPart.AccountName && q.AccountNumber == tempPart.AccountNumber && q.AccountRecNum == tempPart.AccountRecNum && Math.Abs(q.Amount - tempPart.Amount) < 0.0001)) == null)
                            {
                                updateCollection = true;  // turn on the update collection flag
                            }
                        }
                    }

                    // Catches slices that disappeared: four old slices against three new, all
                    // matching, still forces the rebuild.
                    if (tempExpenseParts.Count != _donutParts.Count)
                    {
                        updateCollection = true;
                    }

                    if (updateCollection)
                    {
                        // The collection is refilled in place rather than replaced, so bound views
                        // keep the same instance.
                        _donutParts.Clear();
                        foreach (var item in tempExpenseParts)
                        {
                            _donutParts.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure the collection may be left partly refilled, and it is returned as
                    // it stands.
                    TraceMessage.Error("ExpenseTrackerDataModel::DonutParts : " + ex);
                }

                return _donutParts;
            }
            set
            {
                // The assigned value is ignored; the setter only tells bindings to read the getter
                // again, which runs the rebuild.
                this.NotifyPropertyChanged("DonutParts");
            }
        }

        public decimal NetExpense
        {
            get
            {
                return _netExpense;
            }

            set
            {
                _netExpense = value;
                this.NotifyPropertyChanged("NetExpense");
            }
        }

        public string DisplayNetExpenseAmount
        {
            get
            {
                // Invariant culture gives a dot decimal separator and no grouping, e.g. 1234.50M
                // gives "1234.50".
                return _netExpense.ToString(CultureInfo.InvariantCulture);
            }
        }

        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
        }

        public ExpenseTrackerDataModel()
        {
            NetExpense = 0M;
            // Reading DonutParts runs the rebuild; with every slot amount still 0 it leaves the
            // collection empty.
            if (DonutParts != null)
            {
                DonutParts.Clear();
            }
            _startDate = DateTime.MinValue;
            _endDate = DateTime.MinValue;
        }

        /// <summary>
        /// Resets the total, slices, dictionaries and dates. The slot arrays keep their values, so
        /// the next DonutParts read rebuilds slices from them.
        /// </summary>
        public void CleanUp()
        {
            NetExpense = 0M;
            if (DonutParts != null)
            {
                DonutParts.Clear();
            }
            _orderDictAmount.Clear();
            _orderDictAccNumber.Clear();
            _orderDictAccRecNum.Clear();
            _startDate = DateTime.MinValue;
            _endDate = DateTime.MinValue;
        }

        /// <summary>
        /// The order matters: the flag and animation switch must be in place before the getter read
        /// and restored only after it.
        /// </summary>
        public void ForceRedrawDoughnut()
        {
            ForceRedraw = true;
            bool doAnimateDonut = InsightsRepository.Instance.DoAnimateDonot;
            InsightsRepository.Instance.DoAnimateDonot = false;
            // The getter is read only for its side effect of rebuilding the collection.
            var tmpDonObj = this.DonutParts;   //INTENTIONALLY TO TRIGGER UPDATE
            InsightsRepository.Instance.DoAnimateDonot = doAnimateDonut;
            ForceRedraw = false;
        }

        /// <summary>
        /// Fills the four slots with placeholders without raising a notification; the slices change
        /// only when DonutParts is next read. Slots 0 to 2 join two resource strings with a
        /// two-digit number ("01" to "03"); slot 3 uses its own resource name. Rec numbers run "01"
        /// to "04".
        /// </summary>
        public void setZeroStateValues()
        {
            for (int index = 0; index < MaxNumberOfDonutParts; index++)
            {
                string _zsExpense = string.Empty;
                if (index != MaxNumberOfDonutParts - 1)
                {
                    _zsExpense = DisplayStringResources.ZeroStateExpenseTrackerCategoryName1o2 +
                                 string.Format(DisplayStringResources.ZeroStateExpenseTrackerCategoryName2o2, (index + 1).ToString("00"));
                }
                else
                {
                    _zsExpense = DisplayStringResources.ZeroStateExpenseTrackerCategory4Name;
                }

                decimal amount = 0.0M;

                // Parsing the invariant literal gives 0.001M, which becomes 0.001 as a double,
                // small but nonzero so the getter keeps the slot.
                decimal.TryParse("0.001", NumberStyles.Number, CultureInfo.InvariantCulture, out amount);

                _topExpenseAmount[index] = Convert.ToDouble(amount);
                _topExpensecategory[index] = _zsExpense;
                _topExpenseAccNumber[index] = "";
                _topExpenseAccRecnum[index] = (index + 1).ToString("00");
            }
        }

        /// <summary>
        /// Expected column layout per row: 0 rec number, 1 account number, 2 account name, 3 amount
        /// as text, 4 start date, 5 end date.
        /// </summary>
        public override void InterpreteResultSet(IDataReader reader)
        {
            _orderDictAmount.Clear();
            _orderDictAccNumber.Clear();
            _orderDictAccRecNum.Clear();
            
            while (reader.Read())
            {
                // This assumes that the store procedure will output the corresponding column fields to be in order
                if (!reader.IsDBNull(3))
                {
                    // Null rec number or account number columns are stored as null values.
                    string helpString = null;
                    string accountNumberStr = null;
                    if (!reader.IsDBNull(0))
                    {
                        helpString = reader.GetString(0);
                    }
                    if (!reader.IsDBNull(1))
                    {
                        accountNumberStr = reader.GetString(1);
                    }

                    // Column 2 is read without a null check.
                    var accName = reader.GetString(2);
                    // Adding to all three dictionaries in the same order keeps their positions
                    // aligned for the copies below.
                    _orderDictAccRecNum.Add(accName, helpString);
                    _orderDictAccNumber.Add(accName, accountNumberStr);
                    _orderDictAmount.Add(accName, reader.GetString(3));
                }
                if (!reader.IsDBNull(4))
                {
                    DateTime newDate = reader.GetDateTime(4);

                    // The first non-null date wins; later rows do not move it.
                    if (_startDate == DateTime.MinValue)
                    {
                        _startDate = newDate;
                    }
                }
                if (!reader.IsDBNull(5))
                {
                    DateTime newDate = reader.GetDateTime(5);

                    if (_endDate == DateTime.MinValue)
                    {
                        _endDate = newDate;
                    }
                }
            }
            // The reader is closed before base.InterpreteResultSet receives it.
            reader.Close();

            this.NotifyPropertyChanged("ExpTrckrFilterText");

            // Stays 0 unless a row keyed "NetExpense" is reached below.
            NetExpense = 0M;
            var keys = _orderDictAmount.Keys;
            var values = _orderDictAmount.Values;
            var values1 = _orderDictAccNumber.Values;
            var values2 = _orderDictAccRecNum.Values;
            // Counts every row with an amount, including the "NetExpense" row.
            int amtCount = _orderDictAmount.Count;
            if (amtCount > 0)
            {
                var keyArr = new string[amtCount];
                var valArr = new string[amtCount];
                var valArr1 = new string[amtCount];
                var valArr2 = new string[amtCount];

                // NetExpense is the last element from stored procedure ==> amount count - 1
                keys.CopyTo(keyArr, 0);
                // CopyTo keeps insertion order, so index i in all four arrays refers to the same
                // row.
                values.CopyTo(valArr, 0);
                values1.CopyTo(valArr1, 0);
                values2.CopyTo(valArr2, 0);
                for (int index = 0; index < MaxNumberOfDonutParts; index++)
                {
                    // Only the amounts are cleared. Slots not refilled below keep their old names
                    // but are dropped by the getter.
                    _topExpenseAmount[index] = 0;     // clear out the old top expense
                }

                int counter = 0;
                for (int i = 0; i < amtCount; i++)
                {
                    string key = keyArr[i];
                    string val = valArr[i];
                    string val1 = valArr1[i];
                    string val2 = valArr2[i];
                    decimal amount = 0.0M;

                    // NumberStyles.Number with invariant culture accepts "1,234.56" as 1234.56;
                    // unparsable text yields 0, which the getter then treats as an empty slot.
                    decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out amount);

                    //NetExpense (the last record) is not one of the donut's parts
                    if (key != "NetExpense")
                    {
                        // Slots fill in row order; once four are filled, break leaves the loop and
                        // no later row is read.
                        if (counter >= MaxNumberOfDonutParts)
                        {
                            break;
                        }
                        _topExpenseAmount[counter] = Convert.ToDouble(amount);
                        _topExpensecategory[counter] = key;
                        _topExpenseAccNumber[counter] = val1;
                        _topExpenseAccRecnum[counter] = val2;
                        counter++;
                    }
                    else
                    {
                        // Goes through the property so a change notification is raised.
                        NetExpense = amount;
                    }
                }
            }
            else
            {
                //With no expense values the donut gets zero-state parts, so it is not blank

                for (int index = 0; index < MaxNumberOfDonutParts; index++)
                {
                    // The same placeholders as setZeroStateValues, so the donut shows four slices
                    // rather than none.
                    string _zsExpense = string.Empty;
                    if (index != MaxNumberOfDonutParts - 1)
                    {
                        _zsExpense = DisplayStringResources.ZeroStateExpenseTrackerCategoryName1o2 +
                                     string.Format(DisplayStringResources.ZeroStateExpenseTrackerCategoryName2o2, (index + 1).ToString("00"));
                    }
                    else
                    {
                        _zsExpense = DisplayStringResources.ZeroStateExpenseTrackerCategory4Name;
                    }

                    decimal amount = 0.0M;

                    decimal.TryParse("0.001", NumberStyles.Number, CultureInfo.InvariantCulture, out amount);

                    _topExpenseAmount[index] = Convert.ToDouble(amount);
                    _topExpensecategory[index] = _zsExpense;
                    _topExpenseAccNumber[index] = "";
                    _topExpenseAccRecnum[index] = (index + 1).ToString("00");
                }
            }
            // Raises the DonutParts notification; bindings then read the getter, which rebuilds
            // from the slots just written.
            DonutParts = null;
            base.InterpreteResultSet(reader);
        }
    }
}
