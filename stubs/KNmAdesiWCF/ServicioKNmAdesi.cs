// Stand-in for the Kactus application server: the IKNmAdesiWCF service, one instance a session, answers computed from each call.
using KNmAdesiBD.ServiceReference;

namespace KNmAdesiWCF
{
	[System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class ServicioKNmAdesi : IKNmAdesiWCF
	{
		private static System.Collections.Generic.Dictionary<string, object> g_paquetes = new System.Collections.Generic.Dictionary<string, object>();

		private string g_usuario;
		private string g_empresa;

		private void ValidaIngreso()
		{
			if (g_usuario == null)
			{
				throw new System.ServiceModel.FaultException("No hay un ingreso en esta sesion: llame primero a ProgramLogin");
			}
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			ValidaIngreso();
			lock (g_paquetes)
			{
				g_paquetes[ProviderName] = Delta;
			}
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			ValidaIngreso();
			object tmpPaquete;
			lock (g_paquetes)
			{
				g_paquetes.TryGetValue(ProviderName, out tmpPaquete);
			}
			RecsOut = tmpPaquete == null ? 0 : 1;
			return tmpPaquete;
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			ValidaIngreso();
			return string.Join(",", Data);
		}

		public object AS_GetProviderNames()
		{
			ValidaIngreso();
			lock (g_paquetes)
			{
				return string.Join(",", g_paquetes.Keys);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			ValidaIngreso();
			return ProviderName;
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			ValidaIngreso();
			return Row;
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			ValidaIngreso();
			System.Console.WriteLine("AS_Execute " + ProviderName + ": " + CommandText);
			OwnerData = CommandText;
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			string tmpUsuario = System.Convert.ToString(pDataIN[0]);
			if (string.IsNullOrEmpty(tmpUsuario))
			{
				pDataOUT = null;
				pStError = "Falta el usuario";
				return 1;
			}
			g_usuario = tmpUsuario;
			pDataOUT = new object[] { g_usuario };
			pStError = "";
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			ValidaIngreso();
			System.Collections.Generic.List<object> tmpSalida = new System.Collections.Generic.List<object> { g_usuario, g_empresa };
			tmpSalida.AddRange(pDataIN);
			pDataOUT = tmpSalida.ToArray();
			return pDataIN.Length;
		}

		public System.DateTime BuscarFechaServidor()
		{
			return System.DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			ValidaIngreso();
			System.Console.WriteLine("ActualizarSalidas " + pStCodProg + " usuario " + g_usuario);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			ValidaIngreso();
			string tmpCarpeta = System.AppDomain.CurrentDomain.BaseDirectory;
			pDataOUT = new object[pArrPrograma.Length];
			for (int i = 0; i < pArrPrograma.Length; i++)
			{
				pDataOUT[i] = System.IO.Path.Combine(tmpCarpeta, pArrPrograma[i] + ".exe");
			}
		}

		public int GenerarRMT(object[] pDataIN)
		{
			ValidaIngreso();
			System.Console.WriteLine("GenerarRMT " + string.Join(",", pDataIN));
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			ValidaIngreso();
			g_empresa = System.Convert.ToString(pDataIN[0]);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			ValidaIngreso();
			string tmpSentencia = System.Convert.ToString(pDataIN[0]);
			if (string.IsNullOrEmpty(tmpSentencia))
			{
				pDataOUT = null;
				pStError = "La sentencia esta vacia";
				return 1;
			}
			pDataOUT = new object[] { tmpSentencia, g_empresa };
			pStError = "";
			return 0;
		}
	}
}
