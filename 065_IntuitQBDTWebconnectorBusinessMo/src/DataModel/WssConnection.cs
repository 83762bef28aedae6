/*
 * Describes one connection by id, with its status code, message and the status of each attached
 * application.
 */
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel
{
    public class WssConnection
    {
        public string Id { get; set; }
        public int StatusCode { get; set; }
        public string Message { get; set; }
        public List<ApplicationStatus> ApplicationStatusList { get; set; }

    }
}
