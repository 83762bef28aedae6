/*
 * Plain record describing an application: its id, name, description and owner.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel
{
    public class Application
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string OwnerId { get; set; }

    }
}
