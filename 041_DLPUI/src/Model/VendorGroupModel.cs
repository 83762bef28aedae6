/*
 * A group model for vendors whose default Description is empty rather than null.
 */
namespace DLP.UI.Model
{
    public class VendorGroupModel : GroupModel
    {
        public VendorGroupModel()
        {
            this.Description = string.Empty;
        }

        /// <summary>
        /// Copies only Id, Name and Description; a null argument throws.
        /// </summary>
        public VendorGroupModel(VendorGroupModel model)
        {
            this.Id = model.Id;
            this.Name = model.Name;
            this.Description = model.Description;
        }
    }
}
