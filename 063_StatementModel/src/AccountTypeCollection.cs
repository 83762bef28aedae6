/*
 * Keeps an ordered collection of AccountType values and can replace its whole contents with the
 * items of another such collection.
 */
using System.Collections.ObjectModel;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    public class AccountTypeCollection : Collection<AccountType>
    {
        
        public void ShallowCopy(AccountTypeCollection collectionToCopy)
        {
            // Cleared before the null check, so passing null empties this collection instead of
            // leaving it unchanged.
            Clear();

            if (collectionToCopy == null)
            {
                return;
            }

            foreach (AccountType accountType in collectionToCopy)
            {
                Add(accountType);
            }
        }
    }
}
