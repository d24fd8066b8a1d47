using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace KAcRequiBD.Tests
{
    /// <summary>
    /// The stand-in service of stubs/RequiServer, hosted once for every test on a free port.
    /// </summary>
    public class Server : IDisposable
    {
        public readonly string Port;
        readonly ServiceHost host;

        public Server()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
            free.Stop();
            host = RequiServer.Program.Host(Port);
            host.Open();
        }

        public void Dispose()
        {
            host.Close();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<Server>
    {
    }

    /// <summary>
    /// Base of the tests against the stand-in: the bridges they open are closed after each test.
    /// </summary>
    [Collection("Server")]
    public abstract class ServerTest : IDisposable
    {
        protected readonly Server server;
        protected readonly List<IDisposable> opened = new List<IDisposable>();

        protected ServerTest(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// A bridge as the desktop client creates it, after Set_Appserver to the stand-in.
        /// </summary>
        protected KAcRequi Connected()
        {
            KAcRequi requi = new KAcRequi();
            requi.Set_Appserver("localhost", server.Port);
            opened.Add(requi);
            return requi;
        }

        /// <summary>
        /// A bridge after Set_Appserver and an accepted ProgramLogin as user.
        /// </summary>
        protected KAcRequi LoggedIn(string user)
        {
            KAcRequi requi = Connected();
            object dataOut;
            string error;
            Assert.Equal(1, requi.ProgramLogin(new object[] { user }, out dataOut, out error));
            return requi;
        }

        public void Dispose()
        {
            foreach (IDisposable item in opened)
                item.Dispose();
            // Mono's net.tcp listener can lose a client that connects some 50 ms after another
            // session closed, so the next test starts after that.
            Thread.Sleep(300);
        }
    }
}
