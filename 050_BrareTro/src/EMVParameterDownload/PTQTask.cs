/*
 * Ties the EMV parameter download to the persistent task queue. AddEMVParameterFileDownloadTask
 * tries to make sure one unexpired machine-specific EMV_PARAMETER_UPDATE task exists for this
 * machine, checking the queue database before inserting one. DownloadAndApplyUpdates does the
 * task's work: it downloads the file through FileDownloader, applies it with ParameterUpdater and
 * deletes it. The three collaborators are public settable properties, so they can be replaced
 * after construction.
 */
using System;
using System.Data.EntityClient;
using System.IO;
using System.Linq;
using TaskQueue;
using TaskQueue.DataAccess;
using TaskQueue.PTQTaskFactory;

namespace BrareTro.EMVParameterDownload
{
    public class PTQTask
    {
        public ParameterUpdater EmvParameterUpdater { get; set; }
        public FileDownloader Downloader { get; set; }
        public IEmvLogger Logger { get; set; }

        /// <summary>
        /// Static, so the flag is shared by every PTQTask in the process. Once a task has been
        /// found or added, later calls return true without touching the database.
        /// </summary>
        static private bool TaskAdded = false;

        public PTQTask()
        {
            EmvParameterUpdater = new ParameterUpdater();
            Downloader = new FileDownloader();
            Logger = new EmvLogger();
        }

        /// <summary>
        /// The task's stored data is sent as the last update time. A failed download or a
        /// not-modified answer is returned as is; after a successful download the file is deleted
        /// whatever status the device update returns.
        /// </summary>
        public UpdateStatus DownloadAndApplyUpdates(ITask taskObj)
        {
            UpdateStatus ret = Downloader.DownloadAndSaveParameterFile(taskObj.tqTaskObject.task_data);
            if (ret == UpdateStatus.DOWNLOAD_FAILED || ret == UpdateStatus.FILE_NOT_MODIFIED)
                return ret;

            if (ret == UpdateStatus.DOWNLOAD_SUCCEEDED)
            {
                ret = EmvParameterUpdater.UpdateDevice(Downloader.FilePath);
                if (ret == UpdateStatus.UPDATE_SUCCEEDED)
                {
                    Logger.Info("Successfully applied updates to EMV device.");
                }
                File.Delete(Downloader.FilePath);
            }

            return ret;
        }

        //add task PTQTask
        virtual public bool AddEMVParameterFileDownloadTask()
        {
            bool ret;

            if (TaskAdded == true)
            {
                ret = true;
            }
            else
            {
                string STR_MSPECIFIC = TaskHelper.GetTaskOwnerTypeAsString(TASK_OWNER_TYPE.MACHINE_SPECIFIC);
                string machineID = AddTask.GetMachineID();
                string taskTypeString = TaskHelper.GetTaskTypeString(TASK_TYPE.EMV_PARAMETER_UPDATE);

                /* PTQ is running every minute, trying to avoid adding multiple instance of emv download task in queue */
                TQDataAccessLayer tqdal = new TQDataAccessLayer(new DbConnectionData(TaskQueue.QBProxy.Instance.DBConnectionString, true));
                // Both connections are disposed when the block ends, including on the early
                // return.
                using (var tmpCon = new Sap.Data.SQLAnywhere.SAConnection(tqdal.Connection))
                using (var conn = new System.Data.EntityClient.EntityConnection(tqdal.workspace, tmpCon))
                {
                    PTQModel.TQEntities tq = new PTQModel.TQEntities(conn);
                    // Counts tasks of this type owned by this machine whose expiry is still in the
                    // future, so an expired task does not stop a new one from being added.
                    var tqListCount = (from x in tq.tq_task_queue
                                       where x.task_owner_type == STR_MSPECIFIC &&
                                             x.task_owner_value == machineID &&
                                             x.task_type == taskTypeString &&
                                             DateTime.UtcNow < x.expiry_date
                                       select x.task_id).LongCount();
                    if (tqListCount != 0)
                    {
                        TaskAdded = true;
                        ret = TaskAdded;
                        return ret;
                    }
                }

                // Start and expiry are computed in UTC from the delay and validity constants.
                DateTime PTQStartDateTime = DateTime.UtcNow.AddMinutes(EMVDownloadTaskGeneric.START_DELAY_MINS);;
                DateTime PTQEndDateTime = DateTime.UtcNow.AddDays(EMVDownloadTaskGeneric.VALIDITY_DAYS);

                TaskAdded = false;

                // An exception here is logged and leaves TaskAdded false, so the method returns
                // false and a later call tries again.
                try
                {
                    TaskAdded = AddTask.AddMachineSpecificTask
                        (
                            TASK_TYPE.EMV_PARAMETER_UPDATE,        //TaskType
                            EMVDownloadTaskGeneric.DUMMY_TQ_DATA,                   //TaskData is currently ignored for this task
                            LINKED_ENTITY_TYPE.NONE,               //Linked TABLE_TYPE
                            machineID,                             //target machine-id
                            EMVDownloadTaskGeneric.RETRY_CNT,       //RetryCnt
                            PTQStartDateTime.ToString("yyyy-MM-dd HH:mm:ss"),    //Start_dt
                            PTQEndDateTime.ToString("yyyy-MM-dd HH:mm:ss")    //Expiry_dt
                        );
                }
                catch (Exception e)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error(e.Message);
                }

                ret = TaskAdded;
            }
            return ret;
        }
    }
}
