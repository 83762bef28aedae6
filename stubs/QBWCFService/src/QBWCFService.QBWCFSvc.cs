// Stands in for the WCF service client (QBWCFService) (namespace QBWCFService.QBWCFSvc): a plain stand-in for the
// product's screen/service assembly that the features bridge (040) drives. No WCF service is hosted here: the manager
// keeps whether it was started and records each call in ScreenCalls.log.
namespace QBWCFService.QBWCFSvc
{
    public class QBWCFSvcManager
    {
        private static readonly QBWCFSvcManager instance = new QBWCFSvcManager();

        private bool running;

        public static QBWCFSvcManager Instance
        {
            get { return instance; }
        }

        /// <summary>Starts the service; true once it runs (also when it ran already).</summary>
        public bool InitQBWCFService()
        {
            running = true;
            ScreenCalls.Record("QBWCFSvcManager.InitQBWCFService");
            return running;
        }

        public void StopQBWCFService()
        {
            running = false;
            ScreenCalls.Record("QBWCFSvcManager.StopQBWCFService");
        }
    }
}
