namespace DLP.UI.Helpers.Constants
{
    /// <summary>The create-group wizard's steps, by their stage numbers (Stage.Number).</summary>
    public enum StageType
    {
        GroupInfoStage = 1,
        AttributeInfoStage = 2,
        RecordInfoStage = 3
    }
}
