using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// Diagnostics store used by the uploader, persisted under the "DiagnosticInfo" context.
    /// </summary>
    class UploaderDiagnostics : ContextPersist, IUploaderDiagnostics
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="UploaderDiagnostics"/> class.
        /// </summary>
        public UploaderDiagnostics() : base("UploaderDiagnostics", "DiagnosticInfo")
        {
        }
        
    }
}
