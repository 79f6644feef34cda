/*
 * Builds the form's data layer in code: two ADO connections over the OLE DB provider for ODBC,
 * each with its own query, plus the activation handler. FormFactory lets the framework create the
 * form by class rather than by constructor.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;

namespace BBAutoUpdate_DBAbgleich
{
    /// <summary>
    /// The form's view: the update connection (data source LORNEREX-Update) and the local one
    /// (BBSytetra), a query on each, and FormActivate as OnActivate. It has no controls.
    /// </summary>
    public partial class TFDBAbgleich
    {
        internal TADOConnection ADOConnection1;
        internal TADOConnection ADOConnection2;
        internal TADOQuery ADOQuery1;
        internal TADOQuery ADOQuery2;

        /// <summary>
        /// Connections are made before the queries because each query is bound to its connection
        /// right away. Setting LoginPrompt to false means opening a connection shows no login
        /// dialog.
        /// </summary>
        protected override void InitializeComponent()
        {
            ADOConnection1 = new TADOConnection(this);
            ADOConnection1.ConnectionString = "Provider=MSDASQL.1;Persist Security Info=False;Data Source=LORNEREX-Update";
            ADOConnection1.LoginPrompt = false;
            ADOConnection2 = new TADOConnection(this);
            ADOConnection2.ConnectionString = "Provider=MSDASQL.1;Persist Security Info=False;Data Source=BBSytetra";
            ADOConnection2.LoginPrompt = false;
            ADOQuery1 = new TADOQuery(this);
            ADOQuery1.Connection = ADOConnection1;
            ADOQuery2 = new TADOQuery(this);
            ADOQuery2.Connection = ADOConnection2;
            OnActivate = FormActivate;
        }

        [ComVisible(false), System.CLSCompliant(false)]
        public class FormFactory : TForm.FormClassFactory
        {
            public static new FormFactory Instance;

            public FormFactory()
            {
                // Records TFDBAbgleich's type handle and sets TForm's factory as the parent, which
                // links this factory into the chain of form factories.
                FInstanceTypeHandle = typeof(TFDBAbgleich).TypeHandle;
                FClassParent = TForm.FormClassFactory.Instance;
            }

            static FormFactory()
            {
                Instance = new FormFactory();
                // Forcing TFDBAbgleich's static constructor here means it has run before
                // CreateInstance makes the first form.
                RuntimeHelpers.RunClassConstructor(typeof(TFDBAbgleich).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TFDBAbgleich(AOwner);
            }
        }
    }
}
