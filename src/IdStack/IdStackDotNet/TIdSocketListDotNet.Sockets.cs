namespace IdStackDotNet {
    public partial class TIdSocketListDotNet {
        /// <summary>
        /// The .NET sockets of the list; Select keeps in it only the sockets that are ready.
        /// </summary>
        public System.Collections.ArrayList Sockets = new System.Collections.ArrayList();
    }
}
