/*
 * Gives TForm constructors that pass straight to TCustomForm, and a class factory that records
 * TForm's type handle and its parent factory and creates forms for an owner. The factory's static
 * constructor first makes the single Instance and then runs TForm's static constructor. That
 * static constructor runs the Forms unit's static constructor, so unit setup is done before a form
 * is made through the factory.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Forms")]
    public class TForm : TCustomForm
    {
        public TForm(Component AOwner) : base(AOwner)
        {
        }

        public TForm(Component AOwner, int Dummy = 0, Marker marker = 0) : base(AOwner, Dummy, marker)
        {
        }

        [CLSCompliant(false), ComVisible(false)]
        public class FormClassFactory : TCustomForm.CustomFormFactory
        {
            public static new TForm.FormClassFactory Instance;

            public FormClassFactory()
            {
                this.FInstanceTypeHandle = typeof(TForm).TypeHandle;
                // The parent link is the TCustomForm factory's Instance as it stands at the moment
                // this constructor runs.
                this.FClassParent = TCustomForm.CustomFormFactory.Instance;
            }

            static FormClassFactory()
            {
                Instance = new TForm.FormClassFactory();
                RuntimeHelpers.RunClassConstructor(typeof(TForm).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                // Always uses the one-argument constructor, so Dummy and marker are never set
                // through the factory.
                return new TForm(AOwner);
            }
        }

        static TForm()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
        }
    }
}
