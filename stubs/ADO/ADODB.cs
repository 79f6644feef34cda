// Stands in for the units of Borland's data access and ADO components (Borland.Vcl.Db,
// Borland.Vcl.ADODB); the components themselves hand on to Npgsql and PostgreSQL.
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Db")]
    public sealed class Db
    {
    }

    [TUnitName("Borland.Vcl.ADODB")]
    public sealed class ADODB
    {
    }
}
