using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenriVex.Browser.ODHydrator
{
    /// <summary>
    /// Lets the calling app decide and carry out hydration between components identified by
    /// instance ids.
    /// </summary>
    public interface IQBDTODHydrationProvider
    {
        /// <summary>
        /// Calling Appshell is "Reponsible" for performing hydration from the 
        /// data passed via "controls" and taking decision to send/not to send jsbridges to respective WBs using the senderID and targetID info.
        /// 
        /// Appshell is not supposed to maintain the ID - InstanceID assocoaition as its not supposed to mainatin the omponent implementation object reference.
        /// It does not know the InstanceID, only omponents are aware.
        /// 
        /// On receipt of the control info, AppShell finds the corresponding 
        /// implementation class object for each InstanceID using ComNATAccess objects and finding the logged in status and 
        /// potentially send data to those which are logged in "could be the sender as well" using 
        /// IQBODHydratable.handleHydration method to hydrate.
        /// 
        /// Way to find it should be similar to FindSSOInIntuitWindowWithApplicationName, FindSSOInIntuitWindowWith_CPPComRegToProcessNameMapping 
        /// in nodesign code.
        /// </summary>
        /// <returns>true if hydration was successful, else false</returns>
        bool handleHydrationRequest(string senderInstanceId, string targetInstanceId, KeyValuePair<string, object>[] controls);

        /// <summary>
        /// Sol 3 - oii and hydration 6 are async now and the reason for it is because launching an oii would close the shared worker of the 
        /// widget being logged in, disallowing it to get the logged in info - all methods need to be async as long as the same chain
        /// is being used/followed by PF/Radium.
        /// 
        /// Calring app is "Reponsible" for performing hydration from the 
        /// data passed via "controls" and taking decision to send/not to send jsbridges to respective WBs using the senderID and targetID info.
        /// 
        /// Calling App code is not supposed to maintain the ID - InstanceID assocoaition as its not supposed to mainatin the component implementation object reference.
        /// It does not know the InstanceID, only components are aware.
        /// 
        /// On receipt of the control info, Calling app finds the corresponding 
        /// implementation class object for each InstanceID using ComNATAccess objects "CPP/Dotnet" and finding the logged in status and 
        /// potentially send data to those which are logged in "could be the sender as well" using 
        /// IQBODHydratable.handleHydration method to hydrate.
        /// 
        /// Way to find it should be similar to FindSSOInIntuitWindowWithApplicationName, FindSSOInIntuitWindowWith_CPPComRegToProcessNameMapping 
        /// in nodesign code.
        /// </summary>
        /// <returns>true if hydration was successful, else false</returns>
        Task handleHydrationRequestAsync(string senderInstanceId, string targetInstanceId, KeyValuePair<string, object>[] controls);

        /// <summary>
        /// called based on "oii_init request" from JS side. in IQB app, we have the 
        /// sso like logic implemented in intuit.qb.authmgmt module, using which we should be able to detect the logged in user
        /// of the target component in given window and retururn the same object to "trigger hydration" on the target component
        /// using handleHydrationRequest.
        /// This method is not to perform but just to decide if we can or cant hydrate the given sender/target combination and return true/false.
        /// For hydration, handleHydrationRequest will be called.
        /// 
        /// This basically decides if oii _init response JS code is to be sent to a component or not not.
        /// 
        /// is also analogous to SSO logic to "find the logged in user" in nodesign.
        /// like method FindSSOInIntuitWindowWithApplicationName, FindSSOInIntuitWindowWith_CPPComRegToProcessNameMapping
        /// 
        /// Callling App code is not supposed to maintain the ID - InstanceID assocoaition as its not supposed to mainatin the omponent implementation object reference.
        /// It does not know the InstanceID, only omponents are aware.
        /// 
        /// </summary>
        /// <returns>true if you think we can send _init response to sender by finding the logged in user, else false.</returns>
        bool handleODAuthenticationRequest(string senderInstanceId, string targetInstanceId);

    }

}
