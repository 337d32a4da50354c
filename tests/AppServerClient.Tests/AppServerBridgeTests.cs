/*
 * Runs AppServerBridge end to end against the in-memory server from stubs, listening on a loopback
 * port. xUnit builds a new instance for each test, so each test gets its own port, server and
 * logged-in bridge, and Dispose tears them down afterwards. Tests that restart the server reassign
 * the server field so that Dispose aborts the live host. The assertions check result codes, out
 * and ref values, and how faults and lost connections reach the caller.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using AppServer;
using Xunit;

namespace AppServerClient.Tests
{
    // Each test starts the stand-in application server on a free port and logs in as the Delphi client does.
    public class AppServerBridgeTests : IDisposable
    {
        /// <summary>
        /// This port is picked when the instance is built, before the constructor body runs; the
        /// restart tests reuse it so the new host listens where the bridge points.
        /// </summary>
        private readonly string port = FreePort();
        private readonly AppServerBridge bridge = new AppServerBridge();
        private Server server;
        private object dataOut;
        private string error;
        private object owner;
        /// <summary>
        /// Starts as DBNull.Value, which gives an unfiltered read; tests later put a filter or a
        /// record here, and the bridge can write back through ref.
        /// </summary>
        private object parameters = DBNull.Value;
        private int count;

        public AppServerBridgeTests()
        {
            server = Server.Start(port, "admin", "secret");
            bridge.Set_Appserver("localhost", port);
            bridge.ProgramLogin(new object[] { "admin", "secret" }, out dataOut, out error);
        }

        public void Dispose()
        {
            // The bridge is disposed first, then the host; Abort drops the host at once instead of
            // waiting for open sessions the way Close does.
            bridge.Dispose();
            server.Abort();
        }

        private static string FreePort()
        {
            // Port 0 lets the OS pick an unused port; the listener is stopped straight away so the
            // server can bind it, and only the number is kept.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free.ToString();
        }

        [Fact]
        public void ProgramLogin_AcceptsTheServersUserAndRefusesAWrongPassword()
        {
            Assert.Equal(0, bridge.ProgramLogin(new object[] { "admin", "secret" }, out dataOut, out error));
            Assert.Equal(new object[] { "admin" }, dataOut);
            Assert.Equal(1, bridge.ProgramLogin(new object[] { "admin", "wrong" }, out dataOut, out error));
            Assert.Equal("Usuario o clave no válidos", error);
            // After a restart on the same port, a login through this bridge is expected to fail
            // even with the credentials the server accepts.
            server.Abort();
            server = Server.Start(port, "admin", "secret");
            Assert.NotEqual(0, bridge.ProgramLogin(new object[] { "admin", "secret" }, out dataOut, out error));
        }

        [Fact]
        public void ProviderCalls_StoreReadAndRemoveRecords()
        {
            // The stub returns null here, and the bridge is expected to hand it back as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, bridge.AS_ApplyUpdates("EMPLE", "1;Ana", 0, out count, ref owner));
            bridge.AS_ApplyUpdates("EMPLE", "2;Luis", 0, out count, ref owner);
            // With no filter, both records come back joined by commas in the order they were
            // applied.
            Assert.Equal("1;Ana,2;Luis", bridge.AS_GetRecords("EMPLE", -1, out count, 0, null, ref parameters, ref owner));
            Assert.Equal(2, count);
            parameters = "Luis";
            // The filter "Luis" narrows the result to the matching record, and the bridge is
            // expected to leave "" in parameters.
            Assert.Equal("2;Luis", bridge.AS_GetRecords("EMPLE", -1, out count, 0, null, ref parameters, ref owner));
            Assert.Equal("", parameters);
            Assert.Equal("EMPLE", bridge.AS_GetProviderNames());
            // The stub answers with the number of stored records, and AS_RowRequest takes a
            // zero-based index, so 1 gives the second record.
            Assert.Equal(2, bridge.AS_GetParams("EMPLE", ref owner));
            Assert.Equal("2;Luis", bridge.AS_RowRequest("EMPLE", 1, 0, ref owner));
            Assert.Equal("a,b", bridge.AS_DataRequest("EMPLE", new object[] { "a", "b" }));
            Assert.Equal("", bridge.AS_DataRequest("EMPLE", DBNull.Value));
            parameters = "1;Ana";
            // Removes each record equal to "1;Ana", which leaves one record.
            bridge.AS_Execute("EMPLE", "", ref parameters, ref owner);
            Assert.Equal(1, bridge.AS_GetParams("EMPLE", ref owner));
        }

        [Fact]
        public void ServerFault_ReachesTheCallerAsCOMExceptionWithTheServersText()
        {
            // NADA was never written, so the stub throws a FaultException, which is expected to
            // arrive as a COMException with the same text.
            COMException e = Assert.Throws<COMException>(() => bridge.AS_GetRecords("NADA", -1, out count, 0, "", ref parameters, ref owner));
            Assert.Contains("Proveedor desconocido: NADA", e.Message);
        }

        [Fact]
        public void LostConnection_EndsInCOMExceptionAskingToLogInAgain()
        {
            // The new host does not revive the aborted connection, so the next call is expected to
            // fail with the fixed text instead of reconnecting.
            server.Abort();
            server = Server.Start(port, "admin", "secret");
            COMException e = Assert.Throws<COMException>(() => bridge.AS_GetProviderNames());
            Assert.Contains("El tiempo de inactividad ha sido superado", e.Message);
        }

        [Fact]
        public void ServerCalls_AnswerFromTheirArguments()
        {
            Assert.Equal(2, bridge.Generic(new object[] { "a", "b" }, out dataOut));
            Assert.Equal(new object[] { "a", "b" }, dataOut);
            // The server runs in this process, so its clock should fall within a minute of the
            // test's.
            Assert.InRange(bridge.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            bridge.ActualizarSalidas("NOM01");
            Assert.Equal("NOM01", bridge.AS_GetRecords("SALIDAS", -1, out count, 0, "", ref parameters, ref owner));
            bridge.BuscarPathProgramaArreglo(new object[] { "p1", "p2" }, "", "ADM", "admin", out dataOut);
            Assert.Equal(new object[] { "ADM/p1", "ADM/p2" }, dataOut);
            Assert.Equal(3, bridge.GenerarRMT(new object[] { 1, 2, 3 }));
            // The company is held by this session's service instance and is returned ahead of the
            // statement.
            bridge.AsignaEmpresa(new object[] { "E01" });
            Assert.Equal(0, bridge.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "E01", "SELECT 1" }, dataOut);
            Assert.Equal(1, bridge.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void Dispose_ClosesTheConnection()
        {
            // After this, the fixture's Dispose disposes the bridge a second time.
            bridge.Dispose();
            Assert.Throws<COMException>(() => bridge.GenerarRMT(new object[] { 1 }));
        }
    }
}
