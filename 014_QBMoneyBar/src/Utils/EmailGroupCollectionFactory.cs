/*
 * Builds email groups synchronously for the batch of customers that the base Create chose. It
 * takes that batch out of the model as a payload, runs EmailGroupAddImpl on it at once and appends
 * the resulting groups to the model. Creation counts as complete once a Create call fetched zero
 * customers.
 */
using QBMoneyBar.Items;
using QBMoneyBar.Model;

namespace QBMoneyBar.Utils
{
    internal class EmailGroupCollectionFactory : EmailGroupCollectionFactoryTemplate
    {
        protected override void CreateEmailCGroups(int customersInCurrentFetchCyle)
        {
            var tuple = GeneratePayLoad();
            EmailGroupAddImpl worker = new EmailGroupAddImpl(Model);
            worker.Process(tuple);
            var emailGroupCollection = worker.AddedEmailGroupCollection;
            Model.AddEmailGroupToCollectionRange(emailGroupCollection);
        }
        protected override void Init(QBMoneyBar.Model.EmailCModelXml model)
        {
            base.Init(model);
        }
        protected override void Conclude()
        {
            base.Conclude();
        }
        public override void CleanUp()
        {
        }
        public override bool CreationCompleted
        {
            get
            {
                // True only after the most recent Create found no customers left, since that count
                // is the batch size.
                return CustomersInCurrentFetchCyle == 0;
            }
        }
        /// <summary>
        /// The base Init assigns through this virtual property, so the model ends up stored here.
        /// </summary>
        protected override QBMoneyBar.Model.EmailCModelXml Model { get; set; }
    }
}
