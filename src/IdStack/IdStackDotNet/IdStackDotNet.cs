namespace IdStackDotNet.Units {
    [Borland.Delphi.TUnitNameAttribute("IdStackDotNet")]
    public sealed class IdStackDotNet {
        /// <summary>
        /// Turns a failure into the library's error family: a socket failure becomes an
        /// EIdSocketError with its error code, a library error stays as it is, and any other
        /// failure becomes an EIdException that keeps it as inner exception.
        /// </summary>
        public static System.Exception BuildException(System.Exception AException) {
            if (AException is IdException.EIdException) {
                return AException;
            }
            System.Net.Sockets.SocketException socketError = AException as System.Net.Sockets.SocketException;
            if (socketError != null) {
                return (System.Exception)IdStack.EIdSocketError.MetaEIdSocketError.Instance.CreateError(socketError.ErrorCode, socketError.Message, default(IdStack.ao));
            }
            return (System.Exception)IdException.EIdException.c.bg.__n44d8890f883820620ec58307(AException.Message, AException);
        }
    }
}
