/*
 * Gives TIdStreamVCLDotNET one constructor, which hands AStream and AFreeStream to
 * TIdStreamVCLBase.
 */
namespace IdStreamVCLDotNET {
    public partial class TIdStreamVCLDotNET {
        public TIdStreamVCLDotNET(Borland.Vcl.TStream AStream, bool AFreeStream) : base(AStream, AFreeStream) {
        }
    }
}
