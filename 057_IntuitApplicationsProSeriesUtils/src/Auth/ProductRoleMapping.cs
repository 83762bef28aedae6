/*
 * Holds one user's email and role name, plus a dirty flag that the provider sets when it adds a
 * mapping or changes its role.
 */
using System.Windows;
using Intuit.Applications.ADC.Authentication.Interface;
using Intuit.Applications.ADC.Authentication.Views.ManageConnectedServicesUsers;
using Intuit.Applications.ProSeries.UtilsLog;
namespace Intuit.Applications.ProSeries.Utils.Auth
{
 public class ProductRoleMapping : IProductRoleMapping
     {
         public string Email { get; set; }
         public string RoleName { get; set; }
         public bool IsDirty { get; set; }
     }
}
