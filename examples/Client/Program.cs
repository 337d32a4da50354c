// Plays the Delphi client's part: mono Client.exe HOST PORT USER PASSWORD RECORD...
using System;
using System.Linq;
using AppServerClient;

namespace Client
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (AppServerBridge bridge = new AppServerBridge())
            {
                // The first two arguments name the server host and port, and the third and fourth
                // are the login user and password.
                bridge.Set_Appserver(args[0], args[1]);
                object dataOut;
                string error;
                // A nonzero login result means failure, so the server's error text is printed and
                // the process exits with 1 before any provider call.
                if (bridge.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error) != 0)
                {
                    Console.WriteLine(error);
                    return 1;
                }
                object ownerData = null;
                int count;
                // Each argument after the first four is applied as one update to the EMPLE
                // provider, and its error count is printed; ownerData goes by ref through every
                // call.
                foreach (string record in args.Skip(4))
                {
                    bridge.AS_ApplyUpdates("EMPLE", record, 0, out count, ref ownerData);
                    Console.WriteLine("AS_ApplyUpdates " + record + ": " + count + " errors");
                }
                object parameters = DBNull.Value;
                // Reads EMPLE back with a count of -1 and DBNull parameters, then prints the
                // record count and the returned value as text.
                object records = bridge.AS_GetRecords("EMPLE", -1, out count, 0, "", ref parameters, ref ownerData);
                Console.WriteLine("AS_GetRecords EMPLE: " + count + " records: " + records);
                Console.WriteLine("BuscarFechaServidor: " + bridge.BuscarFechaServidor());
            }
            return 0;
        }
    }
}
