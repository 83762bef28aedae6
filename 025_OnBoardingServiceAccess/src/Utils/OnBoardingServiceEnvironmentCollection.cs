/*
 * Keeps an ordered list of environment definitions and raises CollectionModified after every
 * insert, replace, remove or clear, because all four Collection<T> change hooks are overridden.
 * Find looks up an entry by name, ignoring case.
 */
using System;
using System.Collections.ObjectModel;

namespace OnBoardingServiceAccess.Utils
{
    /// <summary>
    /// Represents collection of OnBoardingService specific environments. Users can build
    /// their own environments using environment settings xml.
    /// </summary>
    public class OnBoardingServiceEnvironmentCollection : Collection<OnBoardingServiceEnvironment>
    {
        /// <summary>
        /// Gets called when the collection is changed.
        /// </summary> 
        public event EventHandler CollectionModified;

        public OnBoardingServiceEnvironmentCollection() {}

        /// <summary>
        /// Returns the first entry whose Name matches ignoring case, or null when none does. With
        /// "Dev" and "dev" both present, the earlier entry wins.
        /// </summary>
        public OnBoardingServiceEnvironment Find(string envName)
        {
            OnBoardingServiceEnvironment result = null;

            foreach (var env in this.Items)
            {
                if (string.Compare(envName, env.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result = env;
                    break;
                }
            }

            return result;
        }

        protected override void InsertItem(int index, OnBoardingServiceEnvironment item)
        {
            // Add and Insert both reach this override, so the event fires after the item is stored
            // and handlers see the new state.
            base.InsertItem(index, item);
            this.OnCollectionModified();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.OnCollectionModified();
        }

        protected override void SetItem(int index, OnBoardingServiceEnvironment item)
        {
            base.SetItem(index, item);
            this.OnCollectionModified();
        }

        protected override void RemoveItem(int index)
        {
            // Remove(item) also ends here, but only when the item was found; removing a missing
            // item changes nothing and raises no event.
            base.RemoveItem(index);
            this.OnCollectionModified();
        }

        private void OnCollectionModified()
        {
            // With no subscribers the event is null and nothing is raised.
            if (this.CollectionModified != null)
            {
                this.CollectionModified(this, EventArgs.Empty);
            }
        }
    }
}
