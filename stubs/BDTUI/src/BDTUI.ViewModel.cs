// Stands in for the batch delete/void transactions screen (BDTUI) (namespace BDTUI.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. It keeps the XML the host hands it; its requests to the host go through
// WPFTransactionsCommon's WPFEntityLoaderFactory.WPFEntityLoaderBDT.
using System;
using System.Collections.Generic;

namespace BDTUI.ViewModel
{
    public class QBBDTViewModel
    {
        private static QBBDTViewModel _instance;
        private readonly List<Tuple<int, int, string>> _nameChanges = new List<Tuple<int, int, string>>();

        public static QBBDTViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBBDTViewModel();
                }
                return _instance;
            }
        }

        /// <summary>The transactions XML the host answered the last load with.</summary>
        public string MoneyBarXML { get; set; }

        /// <summary>All entity names, as the host answered the entity load.</summary>
        public string AllEntityNameXML { get; set; }

        /// <summary>The name XML AddUpdateDeleteName applies.</summary>
        public string AddUpdateDeleteNameXml { get; set; }

        /// <summary>Set when the user closes the estimates panel.</summary>
        public bool EstimatePanelClosed { get; set; }

        /// <summary>Set when the user closes the sales orders panel.</summary>
        public bool SoPanelClosed { get; set; }

        /// <summary>Set when the user closes the time and expense panel.</summary>
        public bool TimeAndExpensePanelClosed { get; set; }

        /// <summary>Set by ClearTimeAndExpenseDatainIncomeTracker until the next transactions XML.</summary>
        public bool TimeAndExpenseCleared { get; set; }

        /// <summary>The name changes the host reported: entity type, operation (1 add, 2 update, 3 delete) and the XML.</summary>
        public IList<Tuple<int, int, string>> NameChanges
        {
            get { return _nameChanges; }
        }

        public bool IsEstimateUIPanelClosed()
        {
            return EstimatePanelClosed;
        }

        public bool IsSoPanelClosed()
        {
            return SoPanelClosed;
        }

        public bool IsTimeAndExpenseClosed()
        {
            return TimeAndExpensePanelClosed;
        }

        /// <summary>Applies AddUpdateDeleteNameXml for the entity type and operation; empty XML changes nothing.</summary>
        public void AddUpdateDeleteName(int type, int operation)
        {
            if (!string.IsNullOrEmpty(AddUpdateDeleteNameXml))
            {
                _nameChanges.Add(Tuple.Create(type, operation, AddUpdateDeleteNameXml));
            }
        }

        /// <summary>Drops the time and expense rows from the income list the screen shows.</summary>
        public void ClearTimeAndExpenseDatainIncomeTracker()
        {
            TimeAndExpenseCleared = true;
        }
    }
}
