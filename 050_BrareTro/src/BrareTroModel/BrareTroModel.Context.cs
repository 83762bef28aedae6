/*
 * Entity Framework ObjectContext for the BrareTroModel container that exposes the abmc_pref_data
 * table as a cached ObjectSet and adds new rows through a helper. The three constructors name the
 * same default container and differ only in how the connection is supplied.
 */
namespace BrareTroModel
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public partial class BrareTroEntities : ObjectContext
    {
        /// <summary>
        /// Reads the connection string named BrareTroEntities from the application config file.
        /// The second argument is the default container name that entity set names resolve against.
        /// </summary>
        public BrareTroEntities()
            : base("name=BrareTroEntities", "BrareTroEntities")
        {
            // Each constructor switches lazy loading on, so the setting is the same whichever way
            // the context was built.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public BrareTroEntities(string connectionString)
            : base(connectionString, "BrareTroEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public BrareTroEntities(EntityConnection connection)
            : base(connection, "BrareTroEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public ObjectSet<abmc_pref_data> abmc_pref_data
        {
            get
            {
                if ((_abmc_pref_data == null))
                {
                    // The set is created on first access and then reused, so every later call on
                    // the same context returns the same ObjectSet instance.
                    _abmc_pref_data = base.CreateObjectSet<abmc_pref_data>("abmc_pref_data");
                }
                return _abmc_pref_data;
            }
        }
        private ObjectSet<abmc_pref_data> _abmc_pref_data;
    
        public void AddToabmc_pref_data(abmc_pref_data abmc_pref_data)
        {
            base.AddObject("abmc_pref_data", abmc_pref_data);
        }
    }
}
