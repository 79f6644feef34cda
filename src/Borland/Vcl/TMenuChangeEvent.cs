namespace Borland.Vcl
{
    /// <summary>
    /// Source is the item that changed (null for the whole menu); Rebuild asks for a new handle.
    /// </summary>
    public delegate void TMenuChangeEvent(object Sender, TMenuItem Source, bool Rebuild);
}
