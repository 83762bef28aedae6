/*
 * Enumerates message kinds; None is zero, so a default value means no kind is set.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    public enum MessageType
    {
        None = 0,

        AddConnection,

        RemoveConnection,

        AddSubcription,

        DeleteSubcription,

        PublishEvent
    }
}
