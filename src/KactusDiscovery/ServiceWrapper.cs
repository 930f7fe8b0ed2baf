// KactusDiscovery.ServiceWrapper: opens the WCF client channel of contract T to a service of the Kactus application server.
namespace KactusDiscovery
{
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string pStServidor, string pStServicio)
		{
			System.ServiceModel.ChannelFactory<T> tmpFactory = new System.ServiceModel.ChannelFactory<T>(
				new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.Transport),
				new System.ServiceModel.EndpointAddress("net.tcp://" + pStServidor + "/" + pStServicio));
			Channel = tmpFactory.CreateChannel();
		}
	}
}
