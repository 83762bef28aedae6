// Stands in for the 1099 wizard (QB1099Wizard) (namespace QB1099Wizard.DataAccess): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Each entity data set keeps the entities the host loaded into it, and asks the
// host through its EntityLoadCommand / EntityUpdateCommand events (subscribed by 040's QB1099ViewModelEvent).
using System;
using System.Collections.Generic;
using QB1099Wizard.Commands;
using QB1099Wizard.Model;

namespace QB1099Wizard.DataAccess
{
    /// <summary>The wizard's entity data sets, one per page.</summary>
    public static class QB1099EntityFactory
    {
        public static QB1099SelectVendorEntityData QB1099SelectVendorEntityData { get; } = new QB1099SelectVendorEntityData();

        public static QB1099VendorEntityData QB1099VendorEntityData { get; } = new QB1099VendorEntityData();

        public static QB1099ThresholdEntityData QB1099ThresholdEntityData { get; } = new QB1099ThresholdEntityData();

        /// <summary>The 1099 account mapping (accounts per 1099 box).</summary>
        public static QB1099AccountEntityData QB1099AccountEntityData { get; } = new QB1099AccountEntityData();

        /// <summary>The full account list, a separate data set of the same kind.</summary>
        public static QB1099AccountEntityData QBAccountEntityData { get; } = new QB1099AccountEntityData();
    }

    /// <summary>One page's entities: loaded from the host, saved through it.</summary>
    public class QB1099EntityData<T>
    {
        public event EventHandler<EntityCommandEventArgs<T>> EntityLoadCommand;

        public event EventHandler<EntityCommandEventArgs<T>> EntityUpdateCommand;

        public List<T> Entities { get; } = new List<T>();

        /// <summary>Empties the list and asks the host to fill it.</summary>
        public virtual void LoadEntities()
        {
            Entities.Clear();
            EntityLoadCommand?.Invoke(this, new EntityCommandEventArgs<T>(Entities));
        }

        protected void RemoveAll(Predicate<T> match)
        {
            Entities.RemoveAll(match);
        }
    }

    public class QB1099VendorEntityData : QB1099EntityData<QBVendorEntity>
    {
        /// <summary>Drops the vendor with this record number (the host deleted it).</summary>
        public void DeleteVendorEntity(long recNum)
        {
            RemoveAll(v => v.ID == recNum);
        }
    }

    public class QB1099SelectVendorEntityData : QB1099EntityData<QBSelect1099VendorEntity>
    {
        // Each vendor's 1099 flag as loaded, by record number, so the selection can be put back.
        private readonly Dictionary<int, bool> loaded1099Status = new Dictionary<int, bool>();

        public override void LoadEntities()
        {
            base.LoadEntities();
            loaded1099Status.Clear();
            foreach (QBSelect1099VendorEntity vendor in Entities)
            {
                loaded1099Status[vendor.Id] = vendor.Is1099;
            }
        }

        public void DeleteQBVendorEntity(long recNum)
        {
            RemoveAll(v => v.Id == recNum);
        }

        /// <summary>Puts every vendor's 1099 flag back to what the host loaded (the user's selection is dropped).</summary>
        public void RestoreVendorEntity1099Status()
        {
            foreach (QBSelect1099VendorEntity vendor in Entities)
            {
                bool is1099;
                if (loaded1099Status.TryGetValue(vendor.Id, out is1099))
                {
                    vendor.Is1099 = is1099;
                }
            }
        }
    }

    public class QB1099ThresholdEntityData : QB1099EntityData<QBThresholdEntity>
    {
    }

    public class QB1099AccountEntityData : QB1099EntityData<QBAccountEntity>
    {
        public void DeleteAccountEntity(long recNum)
        {
            RemoveAll(a => a.Id == recNum);
        }

        /// <summary>Reloads the accounts from the host.</summary>
        public void Reload1099AccountData()
        {
            LoadEntities();
        }
    }
}
