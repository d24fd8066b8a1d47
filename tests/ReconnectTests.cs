/*
 * Checks that the bridge recovers from a dropped channel. The test swaps the bridge's private com
 * field for a proxy whose every call throws CommunicationException. A provider call is then
 * expected to log in again with the data of the last ProgramLogin and retry on a new channel. If
 * that login is rejected, the call should fail with the service's error.
 */
using KAcRequiBD.ServiceReference;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using Xunit;

namespace KAcRequiBD.Tests
{
    public class ReconnectTests : ServerTest
    {
        public ReconnectTests(Server server) : base(server)
        {
        }

        /// <summary>
        /// A dropped channel: every call but Abort throws CommunicationException.
        /// </summary>
        class Dropped : RealProxy, IRemotingTypeInfo
        {
            public Dropped() : base(typeof(IKAcRequiWCF))
            {
            }

            public string TypeName { get; set; }

            /// <summary>
            /// Like a real channel, it is also an IClientChannel.
            /// </summary>
            public bool CanCastTo(Type fromType, object o)
            {
                // Returning true for every type lets the transparent proxy be cast to
                // IClientChannel as well as to IKAcRequiWCF.
                return true;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                if (call.MethodName == "Abort")
                    return new ReturnMessage(null, null, 0, null, call);
                return new ReturnMessage(new CommunicationException("Canal caido"), call);
            }
        }

        /// <summary>
        /// Hands the bridge a dropped channel; its own channel is closed after the test.
        /// </summary>
        void Drop(KAcRequi requi)
        {
            // The test depends on KAcRequi keeping its channel in a private instance field named
            // com.
            FieldInfo com = typeof(KAcRequi).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance);
            opened.Add((IClientChannel)com.GetValue(requi));
            com.SetValue(requi, new Dropped().GetTransparentProxy());
        }

        [Fact]
        public void AProviderCallOnADroppedChannelLogsInAgainAndReturnsTheRetriedResult()
        {
            KAcRequi requi = LoggedIn("ana");
            object owner = null, parameters = null;
            int errors, records;
            requi.AS_ApplyUpdates("RECONEXION", "a\nb", 0, out errors, ref owner);
            Drop(requi);
            // The first attempt hits the dropped channel. Getting back exactly the written rows
            // shows the retry ran on a new session, and Generic then confirms that session is
            // logged in as ana.
            Assert.Equal("a\nb", requi.AS_GetRecords("RECONEXION", -1, out records, 0, "", ref parameters, ref owner));
            object dataOut;
            requi.Generic(DBNull.Value, out dataOut);
            Assert.Equal("ana", ((object[])dataOut)[0]);
        }

        [Fact]
        public void ARejectedLoginOnReconnectFailsWithTheServiceError()
        {
            KAcRequi requi = LoggedIn("ana");
            object dataOut;
            string error;
            // The service rejects this login without clearing ana's session, but it becomes the
            // last login data that a reconnect is expected to replay.
            requi.ProgramLogin(new object[] { "" }, out dataOut, out error);
            Drop(requi);
            Assert.Equal("El codigo de usuario es obligatorio",
                Assert.Throws<COMException>(() => requi.AS_GetProviderNames()).Message);
        }
    }
}
