namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// NotSet is the default value, 0.
    /// </summary>
    public enum Polarity
    {
        NotSet,
        Plug,
        Socket,
        Neutral
    }
}
