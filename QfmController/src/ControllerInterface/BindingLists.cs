/*
 * Wraps strings, string pairs and drive rows in classes with properties so they can be bound
 * through BindingList. The string list adds a case-insensitive Contains and conversions to and
 * from Collection<string>.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace QfmController.ControllerInterface
{
    public class StringItem
    {
        public StringItem(string item) { SingleItem = item; }
        public string SingleItem { get; set; }
    }

    public class StringItemBindingList : BindingList<StringItem>
    {
        /// <summary>
        /// Compares by value, ignoring case, unlike the inherited Contains(StringItem), which
        /// compares references because StringItem does not override Equals.
        /// </summary>
        public bool Contains(string item)
        {
            foreach (var entry in this)
            {
                if (string.Equals(entry.SingleItem, item, System.StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps the list order and may contain nulls when an item's SingleItem is null.
        /// </summary>
        public Collection<string> ToStringCollection()
        {
            var items = new Collection<string>();
            foreach (var entry in this) items.Add(entry.SingleItem);
            return items;
        }

        public static StringItemBindingList FromStringCollection(Collection<string> items)
        {
            var list = new StringItemBindingList();
            // A null collection gives an empty list.
            if (items != null)
            {
                foreach (var item in items) list.Add(new StringItem(item));
            }
            return list;
        }
    }

    /// <summary>
    /// Passed as login challenge pairs to UpdateVaultLogin and as client and folder pairs by the
    /// dialog controller.
    /// </summary>
    public class StringPair
    {
        public StringPair(string firstValue, string secondValue)
        {
            FirstValue = firstValue;
            SecondValue = secondValue;
        }

        public string FirstValue { get; set; }
        public string SecondValue { get; set; }
    }

    public class StringPairBindingList : BindingList<StringPair>
    {
    }

    /// <summary>
    /// A drive row: letter, label, path and whether it is chosen.
    /// </summary>
    public class StringTrio
    {
        public StringTrio(string firstValue, string secondValue, string thirdValue, bool fourthValue)
        {
            FirstValue = firstValue;
            SecondValue = secondValue;
            ThirdValue = thirdValue;
            FourthValue = fourthValue;
        }

        public string FirstValue { get; set; }
        public string SecondValue { get; set; }
        public string ThirdValue { get; set; }
        public bool FourthValue { get; set; }
    }

    public class StringTrioBindingList : BindingList<StringTrio>
    {
    }
}
