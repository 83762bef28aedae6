/*
 * Wraps the customer type list that the bridge JSON deserializes into; the list starts empty.
 */
using System.Collections.Generic;

namespace DLP.UI.Model.Attributes
{
    public class CustomerTypeCollection
    {
        public List<CustomerType> CustomerTypes = new List<CustomerType>();
    }
}
