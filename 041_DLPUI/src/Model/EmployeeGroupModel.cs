/*
 * Employee group record that adds an employee count to GroupModel; the copy constructor takes only
 * Id, Name and Description from the source and leaves the rest at their defaults.
 */
using Newtonsoft.Json;

namespace DLP.UI.Model
{
    public class EmployeeGroupModel : GroupModel
    {
        [JsonProperty("numberofcustomers")]
        public int NoOfEmployees { get; set; }

        public EmployeeGroupModel()
        {
            Description = string.Empty;
        }

        public EmployeeGroupModel(EmployeeGroupModel model)
        {
            this.Id = model.Id;
            this.Name = model.Name;
            this.Description = model.Description;
        }
    }
}
