namespace GCoreX.Activities
{
    /// <summary>
    /// Classes
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>
    /// <term>PPathActivity</term>
    /// </item>
    /// <item>
    /// <term>PPositionPathActivity</term>
    /// </item>
    /// </list>
    /// </remarks>
    public class NamespaceDoc
    {
    }
}
