using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Abre el canal de sesion al servicio T sobre net.tcp, en net.tcp://host:port/NombreDeT.
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// Canal de sesion hacia el servicio.
        /// </summary>
        public T Channel { get; private set; }

        /// <param name="host">url del appserver</param>
        /// <param name="port">puerto del appserver</param>
        public ServiceWrapper(string host, string port)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }
    }
}
