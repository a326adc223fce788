namespace PeldaTec.Entities.Common
{
    /// <summary>
    /// A master whose records each take effect from a date.
    /// </summary>
    public interface IEffectiveFrom
    {
        DateTime EffectiveFrom { get; }
    }
}
