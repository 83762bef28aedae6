/*
 * Checks two utilities: writing an unsent .eml message file, and the in-memory product role
 * mapping store. The role test runs add, update, lookup and remove in sequence on one
 * ProductRoleProvider. Each assertion therefore depends on the state left by the steps before it,
 * so reordering them changes what is being tested.
 */
using System.IO;
using Intuit.Applications.ADC.Authentication.Views.ManageConnectedServicesUsers;
using Intuit.Applications.ProSeries.Utils.Auth;
using Intuit.Applications.ProSeries.Utils.Email;
using Xunit;

namespace Tests.ProSeriesUtils
{
    public class EmlAndRoleTests
    {
        [Fact(Skip = "CreateEML writes through the .NET Framework's internal System.Net.Mail.MailWriter, which Mono's System.dll does not have")]
        public void CreateEmlWritesAnUnsentMessageFile()
        {
            string path = EMLUtility.CreateEML("Your return", "preparer@firm.example", "client@home.example", "Please sign.", false);

            string eml = File.ReadAllText(path);
            // StartsWith makes X-Unsent: 1 required as the very first header of the file, not just
            // somewhere in it.
            Assert.StartsWith("X-Unsent: 1", eml);
            Assert.Contains("Subject: Your return", eml);
            Assert.Contains("To: client@home.example", eml);
        }

        [Fact]
        public void ProductRoleProviderAddsUpdatesAndRemovesMappings()
        {
            // AddOrUpdateProductRoleMapping also names the WPF MessageBox, so under Mono it is not compiled;
            // its three steps are called here directly.
            var roles = new ProductRoleProvider();
            // This is a static configuration value, checked before and independently of any
            // provider state.
            Assert.Equal("PROSERIES ROLE", ManageConnectedServicesUsersView.Configuration.ProductRoleHeaderText);

            // The user is added in mixed case, and every later call uses another casing, so email
            // matching must ignore case. An add with an empty role name returns false and stores
            // nothing, which is why the count below is still 1.
            Assert.True(roles.AddProductRoleMapping("Ann@Firm.example", "Preparer"));
            Assert.False(roles.AddProductRoleMapping("bob@firm.example", ""));
            string role = "Reviewer";
            Assert.True(roles.UpdateProductRoleMapping("ann@firm.example", "employee", ref role));
            Assert.Equal(1, roles.ProductRoleMappingsCount);
            Assert.Equal("Reviewer", roles.GetProductRoleMapping("ANN@firm.example", "employee").RoleName);
            Assert.True(roles.GetProductRoleMappingByIndex(0).IsDirty);
            // The same user looked up with the Admin type gets Administrator, not the stored
            // Reviewer role.
            Assert.Equal("Administrator", roles.GetProductRoleMapping("ann@firm.example", "Admin").RoleName);

            // After removal the user is gone, and a lookup returns a mapping whose RoleName is
            // empty rather than a null mapping.
            roles.RemoveProductRoleMapping("ANN@FIRM.EXAMPLE", "Reviewer");
            Assert.False(roles.UserExists("ann@firm.example"));
            Assert.Equal("", roles.GetProductRoleMapping("ann@firm.example", "employee").RoleName);
        }
    }
}
