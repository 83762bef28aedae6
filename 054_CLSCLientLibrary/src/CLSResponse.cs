namespace CLSCLientLibrary
{
    /// <summary>
    /// The service's answer to one record: Success on a 2xx reply, and the reply body as Payload.
    /// </summary>
    public class CLSResponse
    {
        public Status CLSStatus { get; set; }

        public string Payload { get; set; }
    }
}
