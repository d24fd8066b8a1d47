using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Abre el canal de sesion al servicio T sobre net.tcp, en net.tcp://valueA:valueB/NombreDeT.
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// Canal de sesion hacia el servicio.
        /// </summary>
        public T Channel { get; private set; }

        /// <param name="valueA">url del appserver</param>
        /// <param name="valueB">puerto del appserver</param>
        public ServiceWrapper(string valueA, string valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }
    }
}
