namespace DLP.UI.Helpers.Constants
{
    /// <summary>
    /// Result of a group operation as the host's FeaturesBridge returns it (DeleteGroupById):
    /// 0 failed, 1 done, 2 the group is used by a data-level permission, 3 by a reminder set.
    /// </summary>
    public enum StatusCode
    {
        Failed = 0,
        Succeeded = 1,
        Used_By_DLP_Error = 2,
        Used_By_ReminderSet_Error = 3
    }
}
