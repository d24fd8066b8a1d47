/*
 * Checks the bridge's calls that are not provider calls against RequiService, each test on a
 * freshly logged-in session of the shared server. Most expectations follow from the service
 * echoing its input. Generic prefixes the session's user and company, EjecutarSQL returns the text
 * and the company, and BuscarPathProgramaArreglo joins the service assembly's folder with each
 * code plus ".exe".
 */
using System;
using System.IO;
using Xunit;

namespace KAcRequiBD.Tests
{
    public class CallTests : ServerTest
    {
        public CallTests(Server server) : base(server)
        {
        }

        [Fact]
        public void GenericSendsItsArrayAndDBNullAsOneEmptyItem()
        {
            KAcRequi requi = LoggedIn("ana");
            object dataOut;
            Assert.Equal(2, requi.Generic(new object[] { "x", 7 }, out dataOut));
            // The company is null because AsignaEmpresa was never called on this session, and the
            // service keeps one instance per session.
            Assert.Equal(new object[] { "ana", null, "x", 7 }, (object[])dataOut);
            // DBNull.Value is expected to reach the service as a one-item array holding an empty
            // string, so Length is 1 and the echo ends in "".
            Assert.Equal(1, requi.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "ana", null, "" }, (object[])dataOut);
        }

        [Fact]
        public void BuscarFechaServidorReturnsTheServersDate()
        {
            KAcRequi requi = LoggedIn("ana");
            DateTime before = DateTime.Now.AddSeconds(-1);
            Assert.InRange(requi.BuscarFechaServidor(), before, DateTime.Now.AddSeconds(1));
        }

        [Fact]
        public void ActualizarSalidasIsServed()
        {
            KAcRequi requi = LoggedIn("ana");
            // Passes as long as no exception comes back; the service faults only on a null or
            // empty program code.
            requi.ActualizarSalidas("NOM001");
        }

        [Fact]
        public void BuscarPathProgramaArregloReturnsAPathForEachProgram()
        {
            KAcRequi requi = LoggedIn("ana");
            object dataOut;
            requi.BuscarPathProgramaArreglo(new object[] { "NOM001", "NOM002" }, "", "A", "ana", out dataOut);
            // The service runs inside the test process, so the expected paths are built from its
            // assembly's folder exactly as the service builds them.
            string folder = Path.GetDirectoryName(typeof(RequiServer.Program).Assembly.Location);
            Assert.Equal(new object[] { Path.Combine(folder, "NOM001.exe"), Path.Combine(folder, "NOM002.exe") }, (object[])dataOut);
        }

        [Fact]
        public void GenerarRMTAddsRowsReadableFromTheRMTProvider()
        {
            KAcRequi requi = LoggedIn("ana");
            Assert.Equal(2, requi.GenerarRMT(new object[] { "rmt1", "rmt2" }));
            object owner = null, parameters = null;
            int records;
            string rows = (string)requi.AS_GetRecords("RMT", -1, out records, 0, "", ref parameters, ref owner);
            // Uses Contains rather than Equal because the RMT provider is shared by every session,
            // so rows added by other tests may come before these.
            Assert.Contains("rmt1\nrmt2", rows);
        }

        [Fact]
        public void AsignaEmpresaSetsTheSessionsCompany()
        {
            KAcRequi requi = LoggedIn("ana");
            requi.AsignaEmpresa(new object[] { "EMP01" });
            object dataOut;
            requi.Generic(DBNull.Value, out dataOut);
            Assert.Equal("EMP01", ((object[])dataOut)[1]);
        }

        [Fact]
        public void EjecutarSQLReturnsItsAnswerOrTheErrorOfAnEmptyText()
        {
            KAcRequi requi = LoggedIn("ana");
            object dataOut;
            string error;
            Assert.Equal(1, requi.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            // The second item is null because this session has no company assigned.
            Assert.Equal(new object[] { "SELECT 1", null }, (object[])dataOut);
            // An empty text returns 0, and the reason comes back through the error out parameter
            // rather than as an exception.
            Assert.Equal(0, requi.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("El texto SQL esta vacio", error);
        }
    }
}
