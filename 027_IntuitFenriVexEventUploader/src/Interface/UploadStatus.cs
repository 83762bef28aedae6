namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// UploadStatus holds the status of upload operation
    /// </summary>
    public enum UploadStatus
    {
           /// <summary>
           /// Failed to upload the file
           /// </summary>
           Failed,

           /// <summary>
           /// Successfully uploaded 
           /// </summary>
           Succeeded
    }
}
