/*
 * Checks ProgramLogin. An accepted code returns 1, is echoed in dataOut and becomes the session's
 * user, which Generic returns first. An empty code returns 0 with the service's error text.
 */
using System;
using Xunit;

namespace KAcRequiBD.Tests
{
    public class LoginTests : ServerTest
    {
        public LoginTests(Server server) : base(server)
        {
        }

        [Fact]
        public void AnAcceptedLoginKeepsTheUserAndARejectedOneReturnsTheServiceError()
        {
            KAcRequi requi = Connected();
            object dataOut;
            string error;
            Assert.Equal(1, requi.ProgramLogin(new object[] { "ana" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, (object[])dataOut);
            requi.Generic(DBNull.Value, out dataOut);
            Assert.Equal("ana", ((object[])dataOut)[0]);

            // A second bridge opens its own session, so the first bridge's login does not apply to
            // it.
            KAcRequi rejected = Connected();
            Assert.Equal(0, rejected.ProgramLogin(new object[] { "" }, out dataOut, out error));
            Assert.Equal("El codigo de usuario es obligatorio", error);
        }
    }
}
