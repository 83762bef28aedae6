namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// The two payload ids of a chunked write-back: the request written by the sync manager and the response it reads back.
    /// </summary>
    public class ChunkedSession
    {
        public int RequestId { get; set; }

        public int ResponseId { get; set; }
    }
}
