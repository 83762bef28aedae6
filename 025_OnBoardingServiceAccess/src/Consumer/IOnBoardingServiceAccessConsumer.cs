using System;
using System.Collections.Generic;
using OnBoardingServiceAccess.CDM;

namespace OnBoardingServiceAccess.Consumer
{
  
    /// <summary>
    /// Base class for accessing the onboarding services
    /// </summary>
    public abstract class IOnBoardingServiceAccessConsumer
    {
       
        /// <summary>
        ///  Find Accounts         
        /// </summary>
        /// <returns>MasterAccount object containing Accounts</returns>
        public virtual List<MasterAccount> findAccounts()
        {
            // Every operation defaults to throwing NotImplementedException. A subclass overrides
            // only what it supports, and callers get that exception for the rest.
            throw new NotImplementedException();
        }

        /// <summary>
        ///  Create merchant order
        /// </summary>
        /// <param name="merchantOrder">MerchantOrder object containing order info for merchant onboarding</param>
        /// <returns>MerchantOrder object containing updated order info from service call</returns>
        public virtual MerchantOrder CreateMerchantOrder(MerchantOrder merchantOrder)
        {
            // EnvConfig gives CreateOrder, UpdateOrder and FindOrderById the same v1/orders
            // address.
            throw new NotImplementedException();
        }

        /// <summary>
        ///  Update merchant order
        /// </summary>
        /// <param name="merchantOrder">MerchantOrder object containing order info for merchant onboarding</param>
        /// <returns>MerchantOrder object containing updated order info from service call</returns>
        public virtual MerchantOrder UpdateMerchantOrder(MerchantOrder merchantOrder)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        ///  Find merchant order by Id
        /// </summary>
        /// <param name="order_id">Order Id</param>
        /// <returns>MerchantOrder object containing order info for merchant onboarding</returns>
        public virtual MerchantOrder FindOrderById(string order_id)
        {
            throw new NotImplementedException();
        }
               
        /// <summary>
        ///  Find master account by Id
        /// </summary>
        /// <param name="account_id">Account Id</param>
        /// <returns>MasterAccount object containing Id to be queried</returns>
        public virtual MasterAccount FindAccountById(string account_id)
        {
            // EnvConfig gives FindAccounts and FindAccountById the same v1/accounts address.
            throw new NotImplementedException();
        }

        /// <summary>
        ///  Get auto login token
        /// </summary>
        /// <param name="realmId">realmId</param>
        /// <returns>string AutoLogin token</returns>
        public virtual string GetAutoLogin(string realmId)
        {
            // GetAutoLogin and RecoverAutoLogin map to addresses on the PAAF base, not the
            // onboarding base.
            throw new NotImplementedException  ();
        }

        /// <summary>
        ///  Recover auto login token
        /// </summary>
        /// <param name="realmId">realmId</param>
        /// <returns>AutoLogin token</returns>
        public virtual string RecoverAutoLogin(string realmId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        ///  Recommend Qb Desktop
        /// </summary>
        /// <param name="realmId">realmId</param>
        /// <param name="emailId">emailId</param>
        /// <returns>bool</returns>
        public virtual bool Recommend(string realmId, string emailId)
        {
            // EnvConfig maps no SyncService for this operation.
            throw new NotImplementedException();
        }

    }
}
