using System.ServiceModel;

namespace KactusDiscovery
{
    // Conecta con el servicio {T sin la I inicial} del servidor de aplicaciones por net.tcp.
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress(string.Format("net.tcp://{0}:{1}/{2}", servidor, puerto, typeof(T).Name.Substring(1))));
            Channel = factory.CreateChannel();
        }
    }
}
