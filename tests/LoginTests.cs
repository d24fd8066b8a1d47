using System;
using Xunit;

namespace KAcRequiBD.Tests
{
    [Collection("Server")]
    public class LoginTests
    {
        readonly Server server;

        public LoginTests(Server server)
        {
            this.server = server;
        }

        [Fact]
        public void AnAcceptedLoginKeepsTheUserAndARejectedOneReturnsTheServiceError()
        {
            KAcRequi requi = new KAcRequi();
            requi.Set_Appserver("localhost", server.Port);
            object dataOut;
            string error;
            Assert.Equal(1, requi.ProgramLogin(new object[] { "ana" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, (object[])dataOut);
            requi.Generic(DBNull.Value, out dataOut);
            Assert.Equal("ana", ((object[])dataOut)[0]);

            KAcRequi rejected = new KAcRequi();
            rejected.Set_Appserver("localhost", server.Port);
            Assert.Equal(0, rejected.ProgramLogin(new object[] { "" }, out dataOut, out error));
            Assert.Equal("El codigo de usuario es obligatorio", error);
        }
    }
}
