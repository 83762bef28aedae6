/*
 * Handles the local service's WSS connection requests (create, subscribe, unsubscribe, query,
 * terminate and reconnect) for company realms. The constructor attaches one handler to each local
 * service event, Start only starts that service, and Dispose detaches the handlers again. Each
 * handler checks realm and app state in the configuration manager, then drives the remote
 * connection collection, and answers with a ServiceResponse that carries a status code and
 * message. Every handler except the terminate one catches exceptions and turns them into an error
 * response holding the exception's HResult and message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.QBDT.Webconnector.BusinessModel.Core;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper;
using Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService;
using ServiceResponse = Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel.ServiceResponse;
using System.Net;
using Intuit.QBDT.Webconnector.BusinessModel.Core.APIHelper;
using Newtonsoft.Json;
using Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel;
using Intuit.QBDT.Webconnector.Logger;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Decoder;
using Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService;
using WCAppstatus = Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel.WCAppstatus;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services
{
	public class RealmSink: IWorker, IDisposable
	{
		/// <summary>
		/// Makes Dispose run once, so repeated calls do not try to detach the handlers a second
		/// time.
		/// </summary>
		bool disposed = false;
		IRemoteConnectionCollection RemoteConnectionCollection;
		public IConfigurationManager ConfigManager { get; private set; }
		public IService LocalService { get; private set; }
		public RealmSink(IConfigurationManager configManager, IService loclService, IRemoteConnectionCollection remoteConnectionCollection)
		{
			RemoteConnectionCollection = remoteConnectionCollection;
			ConfigManager = configManager;
			this.LocalService = loclService;
			// The handlers are attached here, before Start, so requests that arrive once the local
			// service runs reach this class; a null loclService fails with a
			// NullReferenceException on this line.
			LocalService.OnCreateWssConnection += OnCreateWssConnection;
			LocalService.OnSubscribeApp += OnSubscribeApp;
			LocalService.OnUnSubscribeApp += OnUnSubscribeApp;
			LocalService.OnQueryWssConnection += OnQueryWssConnection;
			LocalService.OnTerminateWssConnection += OnTerminateWssConnection;
			LocalService.OnReconnectWssConnection += OnReconnectWssConnection;
		}
		public  void Start()
		{
			Log.Debug("Initializing worker");
			this.LocalService.Start();
		}

		public  void Dispose()
		{
			// Detaches the handlers only; neither the local service nor the remote connections are
			// disposed here.
			if(!disposed)
			{
				LocalService.OnCreateWssConnection -= OnCreateWssConnection;
				LocalService.OnSubscribeApp -= OnSubscribeApp;
				LocalService.OnUnSubscribeApp -= OnUnSubscribeApp;
				LocalService.OnQueryWssConnection -= OnQueryWssConnection;
				LocalService.OnTerminateWssConnection -= OnTerminateWssConnection;
				LocalService.OnReconnectWssConnection -= OnReconnectWssConnection;
				disposed = true;
			}
		}
		/// <summary>
		/// The realm is written to the configuration first, and any existing connection is removed
		/// before a new one is added, so the realm is never left with a stale connection beside the
		/// new one.
		/// </summary>
		ServiceResponse CreateNewWSSConnection(CreateWssConnectionRequest request)
		{
			ServiceResponse response = new ServiceResponse();
			ConfigManager.AddRealm(request.RealmId, request.CompanyFilepath,request.IdSlot );
			RemoteConnectionCollection.RemoveConnection(request.RealmId);
			RemoteConnectionCollection.AddConnection (request.RealmId, TimeSpan.FromSeconds(5));
			// The return value of this timed call is ignored; the untimed check on the next line
			// alone decides success or error.
			RemoteConnectionCollection.IsConnected(request.RealmId, TimeSpan.FromSeconds(7));
			if (RemoteConnectionCollection.IsConnected(request.RealmId))
			{
				Log.Debug(string.Format("WSS connection established for RealmId: {0}", request.RealmId));
				response.Message = "Create WSSConnection Request Processed";
				response.StatusCode = ResponseStatusCodes.StatusSuccess;
			}
			else
			{
				Log.Error(string.Format("Failed to create WSS connection for RealmId: {0}", request.RealmId));
				response.Message = "Failed to process create WSS connection request";
				response.StatusCode = ResponseStatusCodes.StatusError;
			}

			return response;
		}

		/// <summary>
		/// There are three cases. A realm that is not enabled gets a new connection. An enabled,
		/// connected realm is answered with success and left untouched. An enabled but disconnected
		/// realm has its connection rebuilt.
		/// </summary>
		ServiceResponse OnCreateWssConnection(CreateWssConnectionRequest request)
		{
			ServiceResponse response=null;
			string realmId = "";
			try
			{
				// realmId is copied before anything else can throw, so the catch block can log it;
				// if RealmId cannot be read, the log shows an empty id.
				realmId = request.RealmId;
				LogTrackingHelper.AddTracking("Setup Request.", "SetupRequest", "RealmId", realmId);

				if (!ConfigManager.IsRealmEnabled(request.RealmId))
				{
					Log.Debug(string.Format("Received CreateWssConnection request for RealmId: {0}", request.RealmId));
					response = CreateNewWSSConnection(request);
				}
				else if (RemoteConnectionCollection.IsConnected(request.RealmId))
				{
					Log.Debug(string.Format("CreateWssConnection: Wss connection exists for RealmId: {0}", request.RealmId));
					response = new  ServiceResponse();
					response.StatusCode = ResponseStatusCodes.StatusSuccess;
					response.Message = "Wss connection exists for this Realm";
				}
				else
				{
					Log.Debug(string.Format("CreateWssConnection: Wss connection is not connected for RealmId: {0}", request.RealmId));
					response = CreateNewWSSConnection(request);
				}

			}
			catch (Exception ex)

			{
				Log.Error(string.Format("Failed to create wss connection for RealmId: {0}", realmId), ex);
				response = new  ServiceResponse();
				response.StatusCode = ResponseStatusCodes.StatusError;
				response.HResult = ex.HResult;
				response.Message = ex.Message;
			}

			return response;
		}

		/// <summary>
		/// Subscribing works only for an enabled realm. The app data is saved to the configuration
		/// before the remote subscriber is added, and the call then waits up to 7 seconds for the
		/// subscription to be confirmed.
		/// </summary>
		ServiceResponse OnSubscribeApp(SubscribeAppRequest request)
		{
			// The response is created up front so the catch block can fill in the same object.
			ServiceResponse response = new ServiceResponse();
			string realmId = "";
			string AppId = "";
			try
			{
				realmId = request.RealmId;
				// A null AppInfo throws here and ends in the catch block with AppId still empty.
				AppId = request.AppInfo.Id;
				if (ConfigManager.IsRealmEnabled(request.RealmId))
				{
					Log.Debug(string.Format("Received subscription request for App: {0}, RealmId: {1}", request.AppInfo.Id, request.RealmId));
					QBAppData appData = new QBAppData();
					appData.AppId = request.AppInfo.Id;
					appData.AppName = request.AppInfo.Name;
					appData.OwnerId = request.AppInfo.OwnerId;
					ConfigManager.AddQBAppData (request.RealmId, appData);
					RemoteConnectionCollection.AddSubscriber (request.RealmId, appData.AppId);

					if (RemoteConnectionCollection.IsAppSubscribed (request.RealmId, appData.AppId, TimeSpan.FromSeconds (7)))
					{
						Log.Debug(string.Format("App subscribed successfully. RealmId: {0}, AppId: {1}", request.RealmId, request.AppInfo.Id));
						response.StatusCode = ResponseStatusCodes.StatusSuccess;
						response.Message = "App Subscription Successful";
						// The tracking entry is written only when the subscription is confirmed.
						LogTrackingHelper.AddTracking("Setup Done.","AppSubscribed" , "RealmId", realmId, "AppId", AppId);
					}
					else
					{
						Log.Error(string.Format("Failed to subscribe App. RealmId: {0}, AppId: {1}", request.RealmId, request.AppInfo.Id));
						response.StatusCode = ResponseStatusCodes.StatusError;
						response.Message = "Failed to process App Subscription request";
					}
				}
				else
				{
					Log.Error(string.Format("Connection subscription request for a realm which is disabled. RealmId: {0}, AppID: {1}",realmId, AppId ));
					response.StatusCode = ResponseStatusCodes.StatusError;
					response.Message = "Connection subscription request for a realm which is disabled";
				}
			}
			catch (Exception ex)
			{
				Log.Error(string.Format("Failed to subscribe for RealmId: {0}, AppId {1}", realmId, AppId), ex);
				response.StatusCode = ResponseStatusCodes.StatusError;
				response.HResult = ex.HResult;
				response.Message = ex.Message;
			}
			return response;
		}

		/// <summary>
		/// Removes the app from the configuration and then from the remote subscriptions. It
		/// reports success with an empty message and does not wait for any confirmation.
		/// </summary>
		ServiceResponse OnUnSubscribeApp(UnSubscribeAppRequest request)
		{
			ServiceResponse response = new ServiceResponse();
			try
			{
				if (ConfigManager.IsRealmEnabled(request.RealmId))
				{

					Log.Debug(string.Format("Received unsubscription request for App: {0}, RealmId: {1}", request.AppId, request.RealmId));
					ConfigManager.RemoveQBAppData (request.RealmId, request.AppId);
					RemoteConnectionCollection.UnSubscribe (request.RealmId, request.AppId);
					response.StatusCode = ResponseStatusCodes.StatusSuccess;
					response.Message = string.Empty;
				}
				else
				{
					Log.Error(string.Format("Connection unsubscription request for a realm which is disabled. RealmId: {0}", request.RealmId));
					response.StatusCode = ResponseStatusCodes.StatusError;
					response.Message = "Connection unsubscription request for a realm which is disabled";
				}
			}
			catch (Exception ex)
			{
				Log.Error("Failed to unsubscribe", ex);
				response.StatusCode = ResponseStatusCodes.StatusError;
				response.HResult = ex.HResult;
				response.Message = ex.Message;
			}
			return response;
		}
		ServiceResponse OnQueryWssConnection(QueryWssConnectionRequest request)
		{
			ServiceResponse response = new ServiceResponse();
			try
			{
				// A null realm is only logged, and the response goes back without any status or
				// message set by this method.
				if (request.RealmId == null) {
					Log.Warning ("Received Query wss connection request but Realm is empty");
				} else {
					Log.Debug (string.Format ("Received Query wss connection request RealmId: {0}", request.RealmId));
					ConnectedAppStatus status = new ConnectedAppStatus () {
						RealmId = request.RealmId,
						authStatus = new AuthStatus (),
						AnyAppUnableToConnect = false,
						AppStatuses = null
					};
					// The connection must already exist. If it does not, the exception below is
					// caught at the end of this method and becomes an error response with that
					// message.
					IRemoteConnection connection = RemoteConnectionCollection.GetConnection (request.RealmId);
					if (connection == null) {
						throw new Exception ("Status request received for a realm which is not enabled");
					}
					bool isTokenValid = connection.ConnectionMetadata.AuthProvider.IsTokenValid (request.RealmId);
					// With an invalid token the remote status call is skipped and the realm is
					// marked as unable to connect.
					if (! isTokenValid)
					{
						status.AnyAppUnableToConnect= true;
					}
					else {
						IEnumerable<string> subscribedApps = null;
						// The ids of the apps stored for the realm in the configuration are the
						// apps whose status is asked for.
						subscribedApps = ConfigManager.GetQBAppData (request.RealmId).Select (appData => appData.AppId);
						var headers = connection.ConnectionMetadata.AuthProvider.GetAuthHeaders (request.RealmId);
						var AppStatusAPIresult = WebConnectorAPIs.getAppStatus (request.RealmId, headers, subscribedApps);
						// Item1 is the HTTP status code and Item2 the response body; only OK
						// counts as connected.
						if (AppStatusAPIresult.Item1 == HttpStatusCode.OK) {
							status.AnyAppUnableToConnect = false;
							response.StatusCode = ResponseStatusCodes.StatusSuccess;
							if (request.IncludeAppStatus) {
								RealmAppStatus realmStatus = null;
								// If the body cannot be parsed, the error is logged and
								// AppStatuses stays null instead of failing the whole query.
								try {
									realmStatus = JsonConvert.DeserializeObject<RealmAppStatus> (AppStatusAPIresult.Item2);
								} catch (Exception ex) {
									Log.Error ("Failed to deserialize GetStatusAPI response", ex);
								}
								status.AppStatuses = realmStatus?.AppStatus;
							}
						}
						else {
							status.AnyAppUnableToConnect = true;
						}
					}
					// This runs on every branch. The status code is success even when
					// AnyAppUnableToConnect is true, so callers must read the JSON in Message. For
					// example, with an expired token the JSON has IsTokenExpired true and
					// AnyAppUnableToConnect true, while StatusCode is still StatusSuccess.
					status.authStatus.IsTokenExpired = ! isTokenValid;
					status.authStatus.DaysToTokenExpire = connection.ConnectionMetadata.AuthProvider.GetDaysUntilAutomaticSignOut(request.RealmId);
					response.Message = JsonConvert.SerializeObject (status);
					response.StatusCode = ResponseStatusCodes.StatusSuccess;
				}
			}
			catch (Exception ex)
			{
				Log.Error("Failed to create wss connection", ex);
				response.StatusCode = ResponseStatusCodes.StatusError;
				response.HResult = ex.HResult;
				response.Message = ex.Message;
			}
			return response;
		}
		ServiceResponse OnTerminateWssConnection(TerminateWssConnectionRequest request)
		{
			throw new Exception("Request Not Implemented");
		}
		/// <summary>
		/// Reconnecting needs both the realm and the app in the configuration. The connection is
		/// rebuilt only when the stored id slot differs from the request's, or when the realm is
		/// not connected; otherwise success is returned with no change.
		/// </summary>
		ServiceResponse OnReconnectWssConnection(ReconnectWssConnectionRequest request)
		{
			ServiceResponse response = new ServiceResponse();
			string realmId="";
			string appId = "";
			try
			{
				realmId = request.RealmId;
				appId = request.AppInfo.Id;
				LogTrackingHelper.AddTracking("Reconnect Request","ReconnectRequest", "RealmId", realmId, "AppId", appId);
				RealmGroup configRealm = ConfigManager.GetRealm(request.RealmId);
				QBAppData configApp = ConfigManager.GetQBAppData (request.RealmId, request.AppInfo.Id);
				if ( configRealm != null && configApp != null)
				{
					Log.Debug(string.Format("ReconnectWssConnection: Received Reconnect wss connection request for App: {0}, RealmId: {1}", request.AppInfo.Id, request.RealmId));
					// The stored id slot is held in protected form and the request's in base64, so
					// each is decoded before they are compared.
					string Unprotect_Id_slot = DataProtection.Unprotect(configRealm.IdSlot);
					if ((Unprotect_Id_slot != Base64CodecHelper.DecodeBase64(request.IdSlot)) || !RemoteConnectionCollection.IsConnected(request.RealmId))
					{
						// The configuration gets the request's still-encoded id slot; after that,
						// the old connection is dropped, a new one is added, and all of the
						// realm's configured subscribers are re-added, not only this app.
						ConfigManager.UpdateRealm (request.RealmId, request.IdSlot, true);
						RemoteConnectionCollection.RemoveConnection(request.RealmId);
						RemoteConnectionCollection.AddConnection(request.RealmId,TimeSpan.FromSeconds(5));
						RemoteConnectionCollection.AddSubscribers(request.RealmId);
						// Each timed wait may take up to 3.5 seconds, 7 seconds at most in all,
						// and both results are ignored; the untimed checks in the next condition
						// decide the outcome.
						RemoteConnectionCollection.IsConnected(request.RealmId, TimeSpan.FromSeconds(3.5));
						RemoteConnectionCollection.IsAppSubscribed(request.RealmId, request.AppInfo.Id, TimeSpan.FromSeconds(3.5));
						if (RemoteConnectionCollection.IsConnected(request.RealmId) && RemoteConnectionCollection.IsAppSubscribed(request.RealmId, request.AppInfo.Id))
						{
							response.Message = "App Reconnect Request Processed successfully";
							response.StatusCode = ResponseStatusCodes.StatusSuccess;
							Log.Debug(string.Format("Reconnect successful for RealmId:{0}, AppId: {1}", request.RealmId, request.AppInfo.Id));
							LogTrackingHelper.AddTracking("Reconnect Success", "ReconnectSuccess", "RealmId", realmId, "AppId", appId);
						}
						else
						{
							response.Message = "App Reconnect Request Processed with error or timeout";
							response.StatusCode = ResponseStatusCodes.StatusError;
							Log.Error(string.Format("Reconnect Failed or timedout for RealmId:{0}, AppId: {1}", request.RealmId, request.AppInfo.Id));
						}
					}
					else
					{
						// Same id slot and an existing connection: nothing is rebuilt, and the
						// tracking entry uses the same ReconnectSuccess key as a real reconnect.
						response.StatusCode = ResponseStatusCodes.StatusSuccess;
						response.Message = "Connection Already exists";
						Log.Debug(string.Format("Same connection exists for RealmId: {0}, AppId: {1}", request.RealmId, request.AppInfo.Id));
						LogTrackingHelper.AddTracking("Reconnect with same credentials", "ReconnectSuccess", "RealmId", realmId, "AppId", appId);
					}
				}
				else
				{
					// Reached when the realm or the app is missing from the configuration.
					Log.Error(string.Format("Wss connection does not exists for RealmId: {0}, AppId: {1}", request.RealmId, request.AppInfo.Id));
					response.StatusCode = ResponseStatusCodes.StatusError;
					response.Message = "Wss connection does not exist for this AppId";
				}
			}
			catch (Exception ex)
			{
				Log.Error(string.Format("Failed to reconnect wss connection for RealmId: {0}, AppId: {1}", realmId, appId), ex);
				response.StatusCode = ResponseStatusCodes.StatusError;
				response.HResult = ex.HResult;
				response.Message = ex.Message;
			}
			return response;
		}
	}

}
