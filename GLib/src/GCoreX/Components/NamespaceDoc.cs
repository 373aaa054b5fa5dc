namespace GCoreX.Components
{
    /// <summary>
    /// Classes
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>
    /// <term>PCacheCanvas</term>
    /// </item>
    /// </list>
    /// </remarks>
    public class NamespaceDoc
    {
    }
}
