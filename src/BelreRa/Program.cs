/*
 * Entry point: hands the whole run to BelreRa.RunApplication on an STA thread.
 */
namespace BelreRa
{
    internal static class Program
    {
        [System.STAThread]
        private static void Main()
        {
            Units.BelreRa.RunApplication();
        }
    }
}
