/*
 * Customer group record that adds a customer count to GroupModel and can be built either empty,
 * with a blank description, or as a copy of another customer group.
 */
using Newtonsoft.Json;

namespace DLP.UI.Model
{
    public class CustomerGroupModel : GroupModel
    {
        [JsonProperty("numberofcustomers")]
        public int NoOfCustomers { get; set; }

        public CustomerGroupModel()
        {
            Description = string.Empty;
        }

        /// <summary>
        /// Copies only Id, Name and Description; every other property keeps its default, and Rules
        /// is the fresh empty list made by the base constructor.
        /// </summary>
        public CustomerGroupModel(CustomerGroupModel model)
        {           
            this.Id = model.Id;
            this.Name = model.Name;
            this.Description = model.Description;
        }
    }
}
