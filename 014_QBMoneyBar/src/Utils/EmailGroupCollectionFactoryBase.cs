/*
 * Defines the batch-creation skeleton shared by the email group factories. Create calls Init, then
 * asks for the next set of customers. Only when that count is positive does it store the model
 * data and build groups. It always ends with Conclude and returns the batch size, which is zero
 * when nothing is left.
 */
using QBMoneyBar.Items;
using ManagedCommon.Utils;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using ManagedCommon.Utils.Tracing;


namespace QBMoneyBar.Utils
{
    internal abstract class EmailGroupCollectionFactoryBase
    {
        protected abstract void CreateEmailCGroups(int customersToFetchInThisCycle);
        public abstract bool CreationCompleted { get; }
        public abstract void CleanUp();
        protected abstract int RetrieveNextSetOfCustomers();
        protected abstract int CustomersInCurrentFetchCyle { get; set; }
        protected abstract void UpdateModel();
        protected abstract void Init(QBMoneyBar.Model.EmailCModelXml model);
        protected abstract void Conclude();
        /// <summary>
        /// The return value is the number of customers handled in this call. When it is 0,
        /// UpdateModel and CreateEmailCGroups are skipped.
        /// </summary>
        public int Create(QBMoneyBar.Model.EmailCModelXml model)
        {
            Init(model);
            CustomersInCurrentFetchCyle = RetrieveNextSetOfCustomers();
            if (0 < CustomersInCurrentFetchCyle)
            {
                UpdateModel();
                CreateEmailCGroups(CustomersInCurrentFetchCyle);
            }
            Conclude();

            return CustomersInCurrentFetchCyle;
        }
    }
}
