/*
 * Gives TFrame a constructor that passes to TCustomFrame, and a class factory that stores TFrame's
 * type handle and the TCustomFrame factory as its parent, and creates frames for an owner. Its
 * static constructor sets Instance and then runs TFrame's static constructor, which in turn runs
 * the Forms unit's, so unit setup precedes frame creation.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Forms")]
    public class TFrame : TCustomFrame
    {
        public TFrame(Component AOwner) : base(AOwner)
        {
        }

        [CLSCompliant(false), ComVisible(false)]
        public class FrameClassInfo : TCustomFrame.CustomFrameFactory
        {
            public static new TFrame.FrameClassInfo Instance;

            public FrameClassInfo()
            {
                this.FInstanceTypeHandle = typeof(TFrame).TypeHandle;
                this.FClassParent = TCustomFrame.CustomFrameFactory.Instance;
            }

            static FrameClassInfo()
            {
                Instance = new TFrame.FrameClassInfo();
                // Runs TFrame's static setup once the factory Instance exists.
                RuntimeHelpers.RunClassConstructor(typeof(TFrame).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TFrame(AOwner);
            }
        }

        static TFrame()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
        }
    }
}
