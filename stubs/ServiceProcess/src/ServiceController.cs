// Stands in for System.ServiceProcess.ServiceController and the Windows service control manager it talks to (Mono's
// ServiceController has no service manager here). The services of this machine and their states are the lines
// "Name=State" (State: a ServiceControllerStatus name, e.g. Running, Stopped, Paused) of the file named by the
// environment variable QBSERVICES_FILE. Start, Stop and Continue write the new state to that file; the state is read
// again by Refresh and WaitForStatus, as the real controller caches it between those calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message)
        {
        }
    }

    public class ServiceController : IDisposable
    {
        private ServiceControllerStatus? _status;

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; }

        public ServiceControllerStatus Status
        {
            get
            {
                if (_status == null)
                {
                    Refresh();
                }
                return _status.Value;
            }
        }

        /// <summary>
        /// Worked out here from the state alone (Running or Paused), whereas the real CanStop
        /// reports whether the service accepts stop requests, whatever its state.
        /// </summary>
        public bool CanStop => Status == ServiceControllerStatus.Running || Status == ServiceControllerStatus.Paused;

        /// <summary>
        /// machineName is ignored: every name in the state file comes back, and none when
        /// QBSERVICES_FILE is unset or its file is missing, whereas the real GetServices asks that
        /// machine's service control manager.
        /// </summary>
        public static ServiceController[] GetServices(string machineName)
        {
            return ReadStates().Keys.Select(name => new ServiceController(name)).ToArray();
        }

        public void Refresh()
        {
            if (!ReadStates().TryGetValue(ServiceName, out ServiceControllerStatus status))
            {
                throw new InvalidOperationException("Service " + ServiceName + " was not found on computer '.'.");
            }
            _status = status;
        }

        public void Start()
        {
            Refresh();
            if (_status != ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException("Cannot start service " + ServiceName + ": it is " + _status + ".");
            }
            // The state goes straight to Running, with no StartPending step, where a real service
            // passes through StartPending first.
            WriteState(ServiceControllerStatus.Running);
        }

        public void Stop()
        {
            Refresh();
            if (!CanStop)
            {
                throw new InvalidOperationException("Cannot stop service " + ServiceName + ": it is " + _status + ".");
            }
            WriteState(ServiceControllerStatus.Stopped);
        }

        public void Continue()
        {
            Refresh();
            if (_status != ServiceControllerStatus.Paused)
            {
                throw new InvalidOperationException("Cannot resume service " + ServiceName + ": it is " + _status + ".");
            }
            WriteState(ServiceControllerStatus.Running);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            WaitForStatus(desiredStatus, TimeSpan.MaxValue);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime start = DateTime.UtcNow;
            Refresh();
            while (_status != desiredStatus)
            {
                if (timeout != TimeSpan.MaxValue && DateTime.UtcNow - start >= timeout)
                {
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(250);
                Refresh();
            }
        }

        public void Dispose()
        {
        }

        private static string StateFile => Environment.GetEnvironmentVariable("QBSERVICES_FILE");

        private static Dictionary<string, ServiceControllerStatus> ReadStates()
        {
            Dictionary<string, ServiceControllerStatus> states = new Dictionary<string, ServiceControllerStatus>();
            string file = StateFile;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return states;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && Enum.TryParse(line.Substring(eq + 1).Trim(), true, out ServiceControllerStatus status))
                {
                    states[line.Substring(0, eq).Trim()] = status;
                }
            }
            return states;
        }

        private void WriteState(ServiceControllerStatus status)
        {
            Dictionary<string, ServiceControllerStatus> states = ReadStates();
            states[ServiceName] = status;
            File.WriteAllLines(StateFile, states.Select(s => s.Key + "=" + s.Value));
            _status = status;
        }
    }
}
