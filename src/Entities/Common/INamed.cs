namespace PeldaTec.Entities.Common
{
    /// <summary>
    /// A master whose records a drop-down list shows by name.
    /// </summary>
    public interface INamed
    {
        string Name { get; }
    }
}
