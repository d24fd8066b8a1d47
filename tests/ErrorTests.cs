/*
 * Checks how failures reach the client. A FaultException raised in the service arrives as a
 * COMException carrying the fault's own text. Other exceptions arrive as a COMException whose
 * message starts with the exception's type name.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KAcRequiBD.Tests
{
    public class ErrorTests : ServerTest
    {
        public ErrorTests(Server server) : base(server)
        {
        }

        [Fact]
        public void ServiceFaultsComeBackAsComExceptionWithTheirOwnMessage()
        {
            // Has no ProgramLogin, so the service's Serve refuses every call except the login.
            KAcRequi notLoggedIn = Connected();
            Assert.Equal("La sesion no ha ingresado (ProgramLogin)",
                Assert.Throws<COMException>(() => notLoggedIn.BuscarFechaServidor()).Message);

            KAcRequi requi = LoggedIn("ana");
            Assert.Equal("Proveedor desconocido: NINGUNO", Assert.Throws<COMException>(() =>
            {
                object owner = null, parameters = null;
                int records;
                return requi.AS_GetRecords("NINGUNO", -1, out records, 0, "", ref parameters, ref owner);
            }).Message);
            Assert.Equal("El codigo del programa es obligatorio",
                Assert.Throws<COMException>(() => requi.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void OtherErrorsComeBackAsComExceptionNamingTheirType()
        {
            KAcRequi requi = LoggedIn("ana");
            object dataOut;
            Assert.StartsWith("System.InvalidCastException", Assert.Throws<COMException>(() =>
                requi.BuscarPathProgramaArreglo("NOM001", "", "A", "ana", out dataOut)).Message);
            Assert.StartsWith("System.NullReferenceException",
                Assert.Throws<COMException>(() => new KAcRequi().BuscarFechaServidor()).Message);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            KAcRequi requi = LoggedIn("ana");
            // After Dispose, any further call is expected to report ObjectDisposedException.
            requi.Dispose();
            Assert.StartsWith("System.ObjectDisposedException",
                Assert.Throws<COMException>(() => requi.BuscarFechaServidor()).Message);
        }
    }
}
