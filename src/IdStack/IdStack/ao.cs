namespace IdStack {
    /// <summary>
    /// The kind of a socket error, as EIdSocketError.MetaEIdSocketError.CreateError takes it.
    /// </summary>
    public enum ao {
    }
}
