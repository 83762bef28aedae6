namespace DLP.UI.Model
{
    /// <summary>A model that records whether it has changed since it was loaded (BaseViewModel&lt;T&gt;).</summary>
    public interface IDirty
    {
        bool IsDirty { get; set; }
    }
}
