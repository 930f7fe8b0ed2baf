// Stand-in for the Kactus application server: hosts ServicioKNmAdesi on net.tcp and stays up until it is killed.
namespace KNmAdesiWCF
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string tmpDireccion = args.Length > 0 ? args[0] : "net.tcp://localhost:8090/KNmAdesiWCF";
			AbreHost(tmpDireccion);
			System.Console.WriteLine("Escuchando en " + tmpDireccion);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}

		public static System.ServiceModel.ServiceHost AbreHost(string pDireccion)
		{
			System.ServiceModel.ServiceHost tmpHost = new System.ServiceModel.ServiceHost(typeof(ServicioKNmAdesi));
			tmpHost.AddServiceEndpoint(typeof(KNmAdesiBD.ServiceReference.IKNmAdesiWCF), new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.Transport), pDireccion);
			tmpHost.Open();
			return tmpHost;
		}
	}
}
