/*
 * Runs each test against an AppServer host opened on a free loopback port, driving it only through
 * KSlCremp and checking what the client returns for server answers, faults, a restarted host and
 * disposal. xUnit builds a new instance for each test, so each test gets its own host, which
 * Dispose closes. The server keeps providers in static fields, so stored data outlives a host
 * restart in the same process, while a session's user and company do not.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KSlCrempBD;
using Xunit;

namespace KSlCrempBD.Tests
{
    public class KSlCrempTests : IDisposable
    {
        private readonly int port;
        private ServiceHost host;

        public KSlCrempTests()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped so the host can
            // bind that same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = AppServer.KSlCrempWCF.Open(port);
        }

        public void Dispose()
        {
            host.Close();
        }

        /// <summary>
        /// Logs the new client in as user and asserts the login code, which is 1 for a login meant
        /// to fail; the caller owns and disposes the client.
        /// </summary>
        private KSlCremp Client(string user, int expected = 0)
        {
            var client = new KSlCremp();
            client.Set_Appserver("localhost", port.ToString());
            object dataOut;
            string error;
            Assert.Equal(expected, client.ProgramLogin(new object[] { user }, out dataOut, out error));
            return client;
        }

        [Fact]
        public void Login_AnswersTheUserOrTheServersError()
        {
            using (var client = Client("ana"))
            {
                object dataOut;
                string error;
                // A second login on the same client replaces the user, and the server answers with
                // the new name in dataOut.
                Assert.Equal(0, client.ProgramLogin(new object[] { "luis" }, out dataOut, out error));
                Assert.Equal(new object[] { "luis" }, (object[])dataOut);
                Assert.Equal(1, client.ProgramLogin(new object[] { "" }, out dataOut, out error));
                Assert.Equal("Usuario no informado", error);
            }
        }

        [Fact]
        public void Midas_RoundTrip()
        {
            using (var client = Client("ana"))
            {
                int count;
                object ownerData = null;
                // The server returns null here, and the test expects the client to hand it back as
                // DBNull.Value, with no errors counted.
                Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("Clientes", new byte[] { 1, 2, 3 }, -1, out count, ref ownerData));
                Assert.Equal(0, count);

                object parameters = DBNull.Value;
                // The bytes stored above come back with one record counted, and parameters comes
                // back as an empty string.
                Assert.Equal(new byte[] { 1, 2, 3 }, client.AS_GetRecords("Clientes", -1, out count, 0, null, ref parameters, ref ownerData));
                Assert.Equal(1, count);
                Assert.Equal("", parameters);
                Assert.Contains("Clientes", ((string)client.AS_GetProviderNames()).Split(','));

                parameters = "2026";
                // AS_Execute stores the parameters under Nomina and AS_GetParams reads them back.
                client.AS_Execute("Nomina", "UPDATE", ref parameters, ref ownerData);
                Assert.Equal("2026", client.AS_GetParams("Nomina", ref ownerData));
                Assert.Equal(new byte[] { 7 }, client.AS_RowRequest("Clientes", new byte[] { 7 }, 0, ref ownerData));
                // The server joins the array with commas, and DBNull.Value is expected to give an
                // empty string.
                Assert.Equal("a,b", client.AS_DataRequest("Clientes", new object[] { "a", "b" }));
                Assert.Equal("", client.AS_DataRequest("Clientes", DBNull.Value));
            }
        }

        [Fact]
        public void ServerCalls_AnswerFromTheirInput()
        {
            using (var client = Client("ana"))
            {
                object dataOut;
                string error;
                client.AsignaEmpresa(new object[] { "01" });
                // EjecutarSQL answers with the SQL text plus the session's user and company, so
                // AsignaEmpresa must run first for 01 to appear.
                Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
                Assert.Equal(new object[] { "SELECT 1", "ana", "01" }, (object[])dataOut);

                // Generic echoes its input and returns its length, so DBNull.Value is expected to
                // arrive as one empty string, giving 1.
                Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
                Assert.Equal(new object[] { "" }, (object[])dataOut);
                Assert.Equal(2, client.Generic(new object[] { "x", 5 }, out dataOut));
                Assert.Equal(new object[] { "x", 5 }, (object[])dataOut);

                Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
                client.ActualizarSalidas("NM001");
                // Each code becomes type/user/code?params, so A, ana, NM001 and p give
                // A/ana/NM001?p.
                client.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p", "A", "ana", out dataOut);
                Assert.Equal(new object[] { "A/ana/NM001?p", "A/ana/NM002?p" }, (object[])dataOut);
                Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));
            }
        }

        [Fact]
        public void ServerFault_ReachesTheCallerAsComException()
        {
            using (var client = Client("ana"))
            {
                int count;
                object parameters = DBNull.Value, ownerData = null;
                // Vacio never received data, so the server faults, and the fault's text is
                // expected inside the COMException.
                var error = Assert.Throws<COMException>(() => client.AS_GetRecords("Vacio", -1, out count, 0, "", ref parameters, ref ownerData));
                Assert.Contains("Provider Vacio has no data", error.Message);
            }
        }

        [Fact]
        public void DroppedConnection_ReconnectsAndLogsInAgain()
        {
            // Five clients log in before the restart, one of them with an empty name so that its
            // login fails.
            using (var sql = Client("ana"))
            using (var records = Client("ana"))
            using (var failed = Client("", 1))
            using (var login = Client("ana"))
            using (var generic = Client("ana"))
            {
                int count;
                object dataOut, parameters = DBNull.Value, ownerData = null;
                string error;
                records.AS_ApplyUpdates("Caida", new byte[] { 9 }, -1, out count, ref ownerData);
                // Reopening on the same port drops every session along with its user, while the
                // static provider data stays.
                host.Close();
                host = AppServer.KSlCrempWCF.Open(port);

                // The user still comes back as ana, so the client is expected to reconnect and
                // repeat its login.
                Assert.Equal(0, sql.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
                Assert.Equal("ana", ((object[])dataOut)[1]);
                parameters = new object[] { "x" };
                // The bytes for Caida outlived the restart, and parameters sent as an array comes
                // back as an empty string.
                Assert.Equal(new byte[] { 9 }, records.AS_GetRecords("Caida", -1, out count, 0, "", ref parameters, ref ownerData));
                Assert.Equal("", parameters);
                // A client whose login failed is expected to get that login's error as the
                // exception message on its next call.
                Assert.Equal("Usuario no informado", Assert.Throws<COMException>(() => failed.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error)).Message);
                Assert.Equal(1, login.ProgramLogin(new object[] { "ana" }, out dataOut, out error));
                Assert.NotEmpty(error);
                // Unlike EjecutarSQL above, Generic after the restart is expected to fail instead
                // of answering.
                Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => generic.Generic(DBNull.Value, out dataOut)).Message);
            }
        }

        [Fact]
        public void Dispose_ClosesTheChannel()
        {
            var client = Client("ana");
            client.Dispose();
            Assert.Throws<COMException>(() => client.BuscarFechaServidor());
        }
    }
}
