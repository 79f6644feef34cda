/*
 * Gives TIdStreamVCL one constructor, which passes AStream and AFreeStream unchanged to its base.
 */
namespace IdStreamVCL {
    public partial class TIdStreamVCL {
        public TIdStreamVCL(Borland.Vcl.TStream AStream, bool AFreeStream) : base(AStream, AFreeStream) {
        }
    }
}
