/*
 * Adds a metaclass for the .NET socket list, chained under the base socket list's metaclass.
 * Besides a factory that returns a new list, it overrides Select. Select hands the three lists'
 * Sockets collections to System.Net.Sockets.Socket.Select, which leaves in each collection only
 * the sockets that became readable, writable or raised an error, and then reports whether any
 * socket is left in any list.
 */
namespace IdStackDotNet {
    [Borland.Delphi.TUnitNameAttribute("IdStackDotNet")]
    public partial class TIdSocketListDotNet : IdStack.TIdSocketList {
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class MetaTIdSocketListDotNet : IdStack.TIdSocketList.MetaTIdSocketList {
            public static new MetaTIdSocketListDotNet Instance;
            public MetaTIdSocketListDotNet() {
                FInstanceTypeHandle = typeof(TIdSocketListDotNet).TypeHandle;
                FClassParent = IdStack.TIdSocketList.MetaTIdSocketList.Instance;
            }
            static MetaTIdSocketListDotNet() {
                Instance = new TIdSocketListDotNet.MetaTIdSocketListDotNet();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TIdSocketListDotNet).TypeHandle);
            }
            public override object __n44d8890f883820620ec58307() {
                return new TIdSocketListDotNet();
            }
            public override bool Select(IdStack.TIdSocketList AReadList, IdStack.TIdSocketList AWriteList, IdStack.TIdSocketList AExceptList, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue(-2)] int ATimeout) {
                bool result;
                try {
                    // The default of -2 means wait with no limit, so int.MaxValue microseconds is
                    // passed; any other value is taken as milliseconds, e.g. 250 becomes 250000
                    // microseconds.
                    if (ATimeout == -2) {
                        System.Net.Sockets.Socket.Select((AReadList as TIdSocketListDotNet).Sockets, (AWriteList as TIdSocketListDotNet).Sockets, (AExceptList as TIdSocketListDotNet).Sockets, int.MaxValue);
                    } else {
                        // Because of checked, a timeout above 2147483 ms throws OverflowException,
                        // which the general catch below rethrows through BuildException.
                        System.Net.Sockets.Socket.Select((AReadList as TIdSocketListDotNet).Sockets, (AWriteList as TIdSocketListDotNet).Sockets, (AExceptList as TIdSocketListDotNet).Sockets, checked(ATimeout * 1000));
                    }
                    int found;
                    if ((AReadList as TIdSocketListDotNet).Sockets.Count <= 0 && (AWriteList as TIdSocketListDotNet).Sockets.Count <= 0 && (AExceptList as TIdSocketListDotNet).Sockets.Count <= 0) {
                        found = 0;
                    } else {
                        found = 1;
                    }
                    result = found != 0;
                } catch (System.ArgumentNullException nullError) {
                    Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = nullError;
                    result = false;
                    Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = null;
                } catch (System.Exception otherError) {
                    Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = otherError;
                    // Any other failure is rethrown as the exception BuildException builds from
                    // it.
                    throw IdStackDotNet.Units.IdStackDotNet.BuildException(otherError);
                }
                return result;
            }
        }
    }
}
