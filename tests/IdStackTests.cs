/*
 * Tests the .NET socket stack classes: Select on socket lists, whether the VCL stream wrapper owns
 * its stream, and errors and the stack built through their metaclass Instance objects. Every
 * object comes from the metaclass method __n44d8890f883820620ec58307 and is cast to its class.
 * Connected supplies an accepted loopback socket pair to the tests that need live sockets.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Borland.Vcl;
using IdStackDotNet;
using Xunit;

public class IdStackTests
{
    /// <summary>
    /// The list is built through its metaclass and then filled, so Select sees exactly the given
    /// sockets.
    /// </summary>
    static TIdSocketListDotNet NewList(params Socket[] sockets)
    {
        var list = (TIdSocketListDotNet)TIdSocketListDotNet.MetaTIdSocketListDotNet.Instance.__n44d8890f883820620ec58307();
        list.Sockets.AddRange(sockets);
        return list;
    }

    static void Connected(Action<Socket, Socket> body)
    {
        using (var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            // Port 0 lets the system pick a free port, and Connect succeeds before Accept because
            // the backlog of one holds the connection.
            listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            listener.Listen(1);
            using (var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                client.Connect(listener.LocalEndPoint);
                using (var server = listener.Accept())
                    body(client, server);
            }
        }
    }

    [Fact]
    public void SelectReportsReadySocketsAndTimesOut()
    {
        Connected((client, server) =>
        {
            var select = TIdSocketListDotNet.MetaTIdSocketListDotNet.Instance;
            var read = NewList(server, client);
            // Select shrinks each list to its ready sockets: with nothing sent it returns false
            // after 100 ms and empties the read list, so a fresh list is built for the second
            // call.
            Assert.False(select.Select(read, NewList(), NewList(), 100));
            Assert.Empty(read.Sockets);

            client.Send(new byte[] { 1 });
            read = NewList(server, client);
            // After one byte from the client, only the server end has data to read.
            Assert.True(select.Select(read, NewList(), NewList(), 2000));
            Assert.Equal(new object[] { server }, read.Sockets.ToArray());
        });
    }

    [Fact]
    public void SelectFailuresComeOutAsLibraryErrors()
    {
        var select = TIdSocketListDotNet.MetaTIdSocketListDotNet.Instance;
        // Three empty lists: nothing to wait on is no failure.
        Assert.False(select.Select(NewList(), NewList(), NewList(), 10));
        Connected((client, server) =>
        {
            // A timeout too large for microseconds overflows.
            var error = Record.Exception(() => select.Select(NewList(server), NewList(), NewList(), 3000000));
            // The overflow is wrapped in the library's exception, and the original stays reachable
            // as InnerException.
            Assert.IsAssignableFrom<IdException.EIdException>(error);
            Assert.IsType<OverflowException>(error.InnerException);
        });
    }

    [Fact]
    public void StreamWrapperFreesTheStreamOnlyWhenAsked()
    {
        var kept = new TMemoryStream();
        // With false the wrapper leaves the stream alone, so writing after Dispose still works;
        // with true the stream is disposed with the wrapper and its Size throws.
        var wrapper = (IdStreamVCL.TIdStreamVCL)IdStreamVCL.TIdStreamVCL.MetaTIdStreamVCL.Instance.__n44d8890f883820620ec58307(kept, false);
        wrapper.Dispose();
        kept.Write(new byte[] { 1, 2 }, 0, 2);
        Assert.Equal(2, kept.Size);

        var owned = new TMemoryStream();
        ((IDisposable)IdStreamVCL.TIdStreamVCL.MetaTIdStreamVCL.Instance.__n44d8890f883820620ec58307(owned, true)).Dispose();
        Assert.Throws<ObjectDisposedException>(() => owned.Size);
    }

    [Fact]
    public void ErrorsAreMadeThroughTheirMetaclasses()
    {
        // CreateError stores the code in LastError and the text in Message.
        var socketError = (IdStack.EIdSocketError)IdStack.EIdSocketError.MetaEIdSocketError.Instance.CreateError(10061, "refused", default(IdStack.ao));
        Assert.Equal(10061, socketError.LastError);
        Assert.Equal("refused", socketError.Message);
        Assert.Same(IdException.EIdException.c.bg, IdStack.EIdSocketError.MetaEIdSocketError.Instance.FClassParent);

        var end = IdStreamVCLBase.EIdEndOfStream.MetaEIdEndOfStream.Instance;
        // The end-of-stream error takes either a message alone or a message and an inner
        // exception.
        Assert.Equal("end", ((Exception)end.__n44d8890f883820620ec58307("end")).Message);
        var cause = new InvalidOperationException();
        var wrapped = (IdStreamVCLBase.EIdEndOfStream)end.__n44d8890f883820620ec58307("end", cause);
        Assert.Same(cause, wrapped.InnerException);

        // BuildException turns a SocketException into the library's socket error and keeps the
        // same code.
        var built = (IdStack.EIdSocketError)IdStackDotNet.Units.IdStackDotNet.BuildException(new SocketException(10054));
        Assert.Equal(10054, built.LastError);
    }

    [Fact]
    public void StackIsMadeThroughItsMetaclass()
    {
        Assert.IsType<TIdStackDotNet>(TIdStackDotNet.MetaTIdStackDotNet.Instance.__n44d8890f883820620ec58307());
        // The stack metaclass names the base stack metaclass as its parent.
        Assert.Same(IdStack.TIdStack.MetaTIdStack.Instance, TIdStackDotNet.MetaTIdStackDotNet.Instance.FClassParent);
    }
}
