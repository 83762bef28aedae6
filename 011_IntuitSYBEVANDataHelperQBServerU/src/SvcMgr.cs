using System;
using System.Threading;
using System.Windows.Forms;
using System.Security.Principal;
using System.ServiceProcess;

using Intuit.SYBEVAN.ManagedUtilities;

namespace Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr
{
	/// <summary>
	/// Thin wrapper over ServiceController that turns exceptions and odd states into smReturnCodes.
	/// </summary>
	class SvcMgr
	{
		public enum smReturnCodes
		{
			/* 0 */ GeneralFailure,    
			/* 1 */ Success,        
			/* 2 */ Timeout,
			/* 3 */ NotAuthorized,
			/* 4 */ AlreadyStarted,
			/* 5 */ AlreadyStopped
		};

		/// <summary>
		/// Passing int.MinValue instead of a number of seconds to StartService or StopService means
		/// waiting with no time limit.
		/// </summary>
		internal const int SERVICE_TIMEOUT = 10; //seconds

		[STAThread]
		public static bool isRunning(ServiceController service)
		{
			if (service != null)
			{
				// Compares the enum's name as text, which is the same as checking
				// ServiceControllerStatus.Running.
				if(service.Status.ToString().Equals("Running"))
				{
					return true;
				}
			}
			return false;
		}
		/////////////////////////////////////////////////////////////////////////
		// Name:        GetServiceControlObject
		// Description: This function returns a ServiceController object 
		// Arguments:   string serviceName - service name
		//              


		public static ServiceController GetServiceControlObject(string serviceName)
		{
			// The name match is exact and case-sensitive; the display name is not checked. Returns
			// null when no service matches.
			foreach(ServiceController service in ServiceController.GetServices(Environment.MachineName))
			{
				if(service.ServiceName.Equals(serviceName))
					return service;
			}
			return null;
		}
		/////////////////////////////////////////////////////////////////////////
		// Name:        StartService
		// Description: This function starts a service by passing it a service 
		//				controller.
		// Arguments:   ServiceController service - a Service Controller instance
		//              int timeout - seconds to wait before time out
		//				the timeout of infinity will wait until the service
		//				specified either stops or the specified time runs out.

		public static smReturnCodes StartService(ServiceController service, int timeout)
		{
			if(null == service)
				return smReturnCodes.GeneralFailure;
			try
			{
				// Status is the value cached by the controller, so this may differ from the live
				// state if it was not refreshed.
				if(ServiceControllerStatus.Running == service.Status)
				{
					//already running
					return smReturnCodes.Success;
				}
				else if(ServiceControllerStatus.Stopped == service.Status)
				{
					service.Start();
					if(int.MinValue != timeout)
					{
						TimeSpan span = TimeSpan.FromSeconds(timeout);
						service.WaitForStatus(ServiceControllerStatus.Running, span);
					}
					else
						service.WaitForStatus(ServiceControllerStatus.Running);

					// A wait that ends without reaching the target throws and is returned as
					// Timeout, so reaching this check normally means success.
					if(ServiceControllerStatus.Running == service.Status)
					{
						return smReturnCodes.Success;
					}
					else
					{
						return smReturnCodes.GeneralFailure;
					}
				}
				else if(ServiceControllerStatus.Paused == service.Status)
				{
					// A paused service is resumed, not restarted.
					service.Continue();

					if(int.MinValue != timeout)
					{
						TimeSpan span = TimeSpan.FromSeconds(timeout);
						service.WaitForStatus(ServiceControllerStatus.Running, span);
					}
					else
						service.WaitForStatus(ServiceControllerStatus.Running);

					if(ServiceControllerStatus.Running == service.Status)
					{
						return smReturnCodes.Success;
					}
					else
					{
						return smReturnCodes.GeneralFailure;
					}
				}
				else
				{
					//Stop Pending
					//Start Pending
					//Continue Pending
					//Pause Pending
					//not in a state we can act on, so return fail
					return smReturnCodes.GeneralFailure;
				}
			}
			catch (System.ServiceProcess.TimeoutException)
			{
				return smReturnCodes.Timeout;
			}
			catch (Exception)
			{
				return smReturnCodes.GeneralFailure;
			}
		}

		/////////////////////////////////////////////////////////////////////////
		// Name:        StopService
		// Description: This funciton stops a service by passing a service controller
		//				object.
		// Arguments:   ServiceController service - a valid service controller instance
		//              int timeout - seconds to wait before timeout
		//				the timeout of infinity will result in the function
		//				waiting until the service reaches stopped status
		//				(or specified timeout) then returns

		public static smReturnCodes StopService(ServiceController service, int timeout)
		{
			if(null == service)
				return smReturnCodes.GeneralFailure;

			// When the service does not accept stop, an already stopped service still counts as
			// success; otherwise NotAuthorized is returned.
			if(service.CanStop)
			{
				try
				{
					service.Stop();
					if(int.MinValue != timeout)
					{
						TimeSpan span = TimeSpan.FromSeconds(timeout);
						service.WaitForStatus(ServiceControllerStatus.Stopped, span);
					}
					else
						service.WaitForStatus(ServiceControllerStatus.Stopped);

					if(ServiceControllerStatus.Stopped == service.Status)
					{
						return smReturnCodes.Success;
					}
					else
					{
						return smReturnCodes.GeneralFailure;
					}
				}
				catch (System.ServiceProcess.TimeoutException)
				{
					return smReturnCodes.Timeout;
				}
				catch (Exception)
				{
					return smReturnCodes.GeneralFailure;
				}
			}
			else
			{
				if(service.Status == ServiceControllerStatus.Stopped)
					return smReturnCodes.Success;

				return smReturnCodes.NotAuthorized;
			}
		}
	}
}
