/*
 * Holds one order address in nine string properties whose setters all go through Set, so a bound
 * view and any other listener get one PropertyChanged per real edit and no event for a write of
 * the same value.
 */
using System.ComponentModel;

namespace IMServices
{
    /// <summary>A shipping or billing address of an order; the view edits it and the service follows its changes.</summary>
    public class OrderAddress : INotifyPropertyChanged
    {
        private string firstName, lastName, companyName, address1, address2, city, state, zip, phone;

        public event PropertyChangedEventHandler PropertyChanged;

        public string FirstName { get { return firstName; } set { Set(ref firstName, value, "FirstName"); } }
        public string LastName { get { return lastName; } set { Set(ref lastName, value, "LastName"); } }
        public string CompanyName { get { return companyName; } set { Set(ref companyName, value, "CompanyName"); } }
        public string Address1 { get { return address1; } set { Set(ref address1, value, "Address1"); } }
        public string Address2 { get { return address2; } set { Set(ref address2, value, "Address2"); } }
        public string City { get { return city; } set { Set(ref city, value, "City"); } }
        public string State { get { return state; } set { Set(ref state, value, "State"); } }
        public string Zip { get { return zip; } set { Set(ref zip, value, "Zip"); } }
        public string Phone { get { return phone; } set { Set(ref phone, value, "Phone"); } }

        /// <summary>
        /// Compares by string value, where null and empty differ: writing "Ames" over "Ames" raises
        /// nothing, while writing "" over null raises one event named after the property.
        /// </summary>
        private void Set(ref string field, string value, string name)
        {
            if (field == value)
            {
                return;
            }
            field = value;
            // Copying the delegate first means a listener removed between the null check and the
            // call can't leave a null delegate to be invoked.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
