/*
 * Declares seven operation names as an enum whose implicit values run 0 through 6 in declaration
 * order.
 */
namespace OnBoardingServiceAccess.Utils {
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    
    
    public enum SyncService {
        
        FindAccounts,
        
        CreateOrder,
        
        UpdateOrder,

        FindOrderById,
        
        FindAccountById,
        
        GetAutoLogin,
        
        RecoverAutoLogin,
    }    
}
