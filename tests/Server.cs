using KAcRequiBD;
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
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

        /// <summary>
        /// A bridge as the desktop client leaves it: Set_Appserver, then ProgramLogin as user.
        /// </summary>
        public KAcRequi LoggedIn(string user)
        {
            KAcRequi requi = new KAcRequi();
            requi.Set_Appserver("localhost", Port);
            object dataOut;
            string error;
            Assert.Equal(1, requi.ProgramLogin(new object[] { user }, out dataOut, out error));
            return requi;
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
}
