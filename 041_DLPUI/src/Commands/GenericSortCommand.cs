/*
 * Each Execute reads the list again through getList, so a sort always starts from whatever list is
 * bound at that moment. The result replaces that list as a new ObservableCollection rather than
 * being reordered in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DLP.UI.Commands
{
    /// <summary>
    /// Sorts a bound list by a key: reads the list, orders it (descending unless IsAscending) and
    /// hands the sorted copy back through the setter.
    /// </summary>
    public class GenericSortCommand<TKey, TItem> : ICommand
    {
        private readonly Func<IList<TItem>> getList;
        private readonly Action<IList<TItem>> setList;
        private readonly Func<TItem, TKey> key;

        public GenericSortCommand(Func<IList<TItem>> getList, Action<IList<TItem>> setList, Func<TItem, TKey> key)
        {
            this.getList = getList;
            this.setList = setList;
            this.key = key;
        }

        public bool IsAscending { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // The command is enabled only while the getter yields a list, and WPF asks again
            // whenever RequerySuggested fires.
            return getList() != null;
        }

        public void Execute(object parameter)
        {
            IList<TItem> list = getList();
            if (list == null)
            {
                return;
            }
            // IsAscending defaults to false, so a new command sorts descending: keys 3, 1, 2 come
            // out as 3, 2, 1 unless it is set.
            IEnumerable<TItem> sorted = IsAscending ? list.OrderBy(key) : list.OrderByDescending(key);
            setList(new ObservableCollection<TItem>(sorted));
        }
    }
}
