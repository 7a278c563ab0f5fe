namespace Autodesk.ETO.AssemblyConnectors.Connectors
{
    /// <summary>
    /// NotSet is the default value, 0. Stored as integers; the other names are aliases used by
    /// callers: Unspecified and Undefined for NotSet, PlusPreferred for Plug, MinusPreferred for
    /// Socket, DropConnector for Neutral.
    /// </summary>
    public enum Polarity
    {
        NotSet,
        Plug,
        Socket,
        Neutral,
        Unspecified = NotSet,
        Undefined = NotSet,
        PlusPreferred = Plug,
        MinusPreferred = Socket,
        DropConnector = Neutral
    }
}
