// Stand-in for ADC.Authentication's product-role contract: the Manage Connected Services Users view asks the
// product for its roles and each user's role through these interfaces (members as the product implements them).
using System.Collections.Generic;

namespace Intuit.Applications.ADC.Authentication.Interface
{
    public interface IProductRoleMapping
    {
        string Email { get; set; }
        string RoleName { get; set; }
        bool IsDirty { get; set; }
    }

    public interface IProductRoleProvider
    {
        List<string> AvailableProductRoles { get; }
        void AddAvailableProductRole(string roleName);
        int ProductRoleMappingsCount { get; }
        IProductRoleMapping GetProductRoleMappingByIndex(int index);
        IProductRoleMapping GetProductRoleMapping(string email, string businessRole);
        bool AddOrUpdateProductRoleMapping(string email, string businessRole, ref string productRole);
        bool UserExists(string email);
        bool UpdateProductRoleMapping(string email, string businessRole, ref string productRole);
        bool AddProductRoleMapping(string email, string productRole);
        void RemoveProductRoleMapping(string email, string productRole);
    }
}
