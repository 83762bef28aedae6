/*
 * Keeps an in-memory list of email-to-role mappings and a list of role names that may be offered.
 * Lookups compare emails case-insensitively through ToLower. AddOrUpdateProductRoleMapping routes
 * each call: an empty role removes the user, an "administrator" role is refused with a dialog and
 * the caller's role is reset through ref, and any other role goes to the update or add path.
 * Mappings that are created or changed are marked dirty, and nothing here clears that flag. A user
 * with the "admin" business role gets a new Administrator mapping that is never stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Intuit.Applications.ADC.Authentication.Interface;
using Intuit.Applications.ADC.Authentication.Views.ManageConnectedServicesUsers;
using Intuit.Applications.ProSeries.UtilsLog;
namespace Intuit.Applications.ProSeries.Utils.Auth
{
    public class ProductRoleProvider : IProductRoleProvider
    {
        public ProductRoleProvider()
        {
            _Logger.Debug("Instantiating ProductRoleProvider");
            ProductRoleMappings = new List<ProductRoleMapping>();
            AvailableProductRoles = new List<string>();

            // The configuration is assigned through the view type rather than an instance, so each
            // new provider overwrites whatever an earlier one set.
            ManageConnectedServicesUsersView.Configuration = new ManageConnectedServicesUsersViewConfiguration
            {
                Tip = "Manage users and ProSeries roles. Modify business roles in MyAccount.",
                AccessColumnHeaderText = "STATUS",
                ProductRoleHeaderText = "PROSERIES ROLE",
                RolesHelpLink = "https://community.example/articles/1868107"
            };
        } //end ctor

        static readonly ILogWrapper _Logger = new LogWrapper(typeof(ProductRoleProvider).FullName);
        #region IProductRoleProvider
        public List<string> AvailableProductRoles { get; private set; }

        public void AddAvailableProductRole(string roleName)
        {
            _Logger.Debug("Entering AddAvailableProductRole: " + roleName);
            // A null or empty name gets a bare ArgumentException. Duplicates are not checked, so
            // adding the same name twice lists it twice.
            if (String.IsNullOrEmpty(roleName))
            {
                _Logger.Error("AddAvailableProductRole: Invalid roleName");
                throw new ArgumentException();
            }
            AvailableProductRoles.Add(roleName);
        }

        private List<ProductRoleMapping> ProductRoleMappings { get; set; }

        public int ProductRoleMappingsCount
        {
            get
            {
                return ProductRoleMappings.Count;
            }
        }

        /// <summary>
        /// Returns the stored instance itself, so a caller's changes to it show up in later
        /// lookups.
        /// </summary>
        public IProductRoleMapping GetProductRoleMappingByIndex(int index)
        {
            // The valid range is 0 to Count-1; with 3 mappings, index 3 or -1 throws
            // ArgumentOutOfRangeException.
            if ((index >= 0) && (index < ProductRoleMappings.Count))
            {
                var returnVal = ProductRoleMappings[index];
                _Logger.Debug("GetProductRoleByIndex Returning mapping: " + returnVal.Email + " " + returnVal.RoleName);
                return ProductRoleMappings[index];
            }
            throw new ArgumentOutOfRangeException("index");
        }

        public IProductRoleMapping GetProductRoleMapping(string email, string businessRole)
        {
            _Logger.Debug("Entering GetProductRole:" + email + "," + businessRole);

            if (String.IsNullOrEmpty(email))
            {
                _Logger.Error("GetProductRole: Invalid email");
                throw new ArgumentException();
            }

            //check if this user is the admin, if so return him admin.
            if (!string.IsNullOrEmpty(businessRole))
            {
                // This check runs before the list lookup, so a business role of "Admin" in any
                // case wins over any stored mapping. The Administrator mapping is built fresh and
                // not added to the list.
                if (businessRole.ToLower() == "admin")
                {
                    _Logger.Debug("Returning default Administrator role");
                    return new ProductRoleMapping() { Email = email, RoleName = "Administrator" };
                }

            }


            var found = ProductRoleMappings.Find(x => (x.Email.ToLower() == email.ToLower()));
            if (found != null)
            {
                _Logger.Debug("Returning mapping: " + found.Email + " " + found.RoleName);
                return found;
            }

            _Logger.Debug("Returning empty mapping");
            // An unknown user gets a new, unstored mapping with an empty role, so this method
            // never returns null.
            return new ProductRoleMapping() { Email = email, RoleName = "" };
        }

        public bool AddOrUpdateProductRoleMapping(string email, string businessRole, ref string productRole)
        {
            _Logger.Debug("Entering AddOrUpdateProductRole: " + email + "," + businessRole + "," + productRole);

            //if productRole is empty then we want to delete..
            if (String.IsNullOrEmpty(productRole))
            {
                _Logger.Debug("RemoveProductRole");
                // Removal matches on email alone. It returns true whether or not a mapping
                // existed.
                RemoveProductRoleMapping(email, productRole);
                return true;
            }

            //check if user is already in the current mapppings,if so then we want to update. Else we want to Add
            ProductRoleMapping found = ProductRoleMappings.Find(x => (x.Email.ToLower() == email.ToLower()));

            //check if productrole is admin, if so you can't add it..
            if (productRole.ToLower() == "administrator")
            {
                //restore role to current role of the user.
                if (found != null)
                {
                    // The ref parameter is rewritten so that the caller's edited value reverts to
                    // the stored role, or to empty for a user without a mapping.
                    productRole = found.RoleName;
                }
                else
                {
                    productRole = "";
                }
                // The dialog blocks until it is dismissed. The mapping list is left unchanged on
                // this path.
                MessageBox.Show("Sorry, you can not assign the 'Administrator' role to Employees here. You have to log into MyAccount and change their Business Role to 'Admin'.");
                return false;
            }

            if (found != null)
            {
                // The update repeats the lookup itself. It takes productRole by ref but does not
                // change it.
                return UpdateProductRoleMapping(email, businessRole, ref productRole);
            }//end update

            //if not found then we want to add..
            return AddProductRoleMapping(email, productRole);
        }

        public bool UserExists(string email)
        {
            _Logger.Debug("Entering UserExists: " + email);
            // A null or empty email returns false here instead of throwing, unlike
            // GetProductRoleMapping.
            if (String.IsNullOrEmpty(email))
            {
                _Logger.Error("UserExists: Invalid email");
                return false;
            }

            // Look for email, break if found
            bool returnVal = ProductRoleMappings.Find(x => (x.Email.ToLower() == email.ToLower())) != null;
            _Logger.Debug("Leaving UserExists: = " + returnVal.ToString());
            return returnVal;
        }

        public bool UpdateProductRoleMapping(string email, string businessRole, ref string productRole)
        {
            _Logger.Debug("Entering AddOrUpdateProductRole: " + email + "," + businessRole + "," + productRole);
            // An empty email or role returns false without touching the list.
            if (String.IsNullOrEmpty(email))
            {
                _Logger.Error("AddProductRole: Invalid email");
                return false;
            }
            if (String.IsNullOrEmpty(productRole))
            {
                _Logger.Error("AddProductRole: Invalid productRole");
                return false;
            }

            // Look for email, break if found
            ProductRoleMapping found = ProductRoleMappings.Find(x => (x.Email.ToLower() == email.ToLower()));

            // Update if any info provided is different than what's there
            if (found.RoleName.ToLower() != productRole.ToLower())
            {
                // The comparison ignores case. Changing "Preparer" to "preparer" keeps the old
                // text and leaves IsDirty as it was, while "Reviewer" replaces "Preparer" and sets
                // IsDirty. The method returns true either way.
                found.RoleName = productRole;
                found.IsDirty = true;
            }
            return true;

        }

        /// <summary>
        /// Adds without checking for an existing entry. AddOrUpdateProductRoleMapping comes here
        /// only after its lookup misses. A direct call for a known email leaves two entries, and
        /// lookups return the first.
        /// </summary>
        public bool AddProductRoleMapping(string email, string productRole)
        {
            _Logger.Debug("Entering AddProductRole: " + email + "," + productRole);
            if (String.IsNullOrEmpty(email))
            {
                _Logger.Error("AddProductRole: Invalid email");
                return false;
            }
            if (String.IsNullOrEmpty(productRole))
            {
                _Logger.Error("AddProductRole: Invalid productRole");
                return false;
            }

            // Add the new mapping
            ProductRoleMappings.Add(
                new ProductRoleMapping { IsDirty = true, Email = email.ToString(), RoleName = productRole.ToString() }
                );
            return true;
        }

        public void RemoveProductRoleMapping(string email, string productRole)
        {
            _Logger.Debug("Entering RemoveProductRole:" + email + "," + productRole);
            if (String.IsNullOrEmpty(email))
            {
                _Logger.Error("RemoveProductRole: Invalid email");
                return;
            }

            // Look for email
            ProductRoleMapping found = ProductRoleMappings.Find(x => (x.Email.ToLower() == email.ToLower()));
            // An unknown email is ignored silently. Only the first matching entry is removed,
            // because Find returns one item.
            if (found != null)
            {
                _Logger.Debug("Removing Product Role: " + email);
                // remove user from the ProSeries roles list, not just set his role to "".
                ProductRoleMappings.Remove(found);
            }
        }
        #endregion IProductRoleProvider
    } //end class
}
