// Tests of KNmAdesiBD.KNmAdesi, driven as its COM client does, against the stand-in application server hosted in-process.
using Xunit;

namespace KNmAdesiBD.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own server on a fresh port
	/// and its own KNmAdesi, and Dispose tears that server down afterwards.
	/// </summary>
	public class KNmAdesiTests : System.IDisposable
	{
		private readonly string g_direccion;
		private System.ServiceModel.ServiceHost g_host;
		private readonly KNmAdesi g_adesi = new KNmAdesi();

		public KNmAdesiTests()
		{
			// Port 0 lets the system pick a free port; the listener is stopped at once so the
			// service host can open on the same port.
			System.Net.Sockets.TcpListener tmpLibre = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			tmpLibre.Start();
			// The address is host:port with no scheme or path, because Set_Appserver is given the
			// server and the service name separately.
			g_direccion = "localhost:" + ((System.Net.IPEndPoint)tmpLibre.LocalEndpoint).Port;
			tmpLibre.Stop();
			g_host = KNmAdesiWCF.Program.AbreHost("net.tcp://" + g_direccion + "/KNmAdesiWCF");
			g_adesi.Set_Appserver(g_direccion, "KNmAdesiWCF");
		}

		public void Dispose()
		{
			// Abort ends the host at once, including any open sessions, rather than waiting for
			// them to close.
			g_host.Abort();
		}

		private int Ingresa(string pUsuario, out object pDataOUT, out string pStError)
		{
			return g_adesi.ProgramLogin(new object[] { pUsuario }, out pDataOUT, out pStError);
		}

		private void Ingresa()
		{
			object tmpDataOUT;
			string tmpError;
			Assert.Equal(0, Ingresa("ana", out tmpDataOUT, out tmpError));
		}

		/// <summary>
		/// Aborting the host ends every session, so the per-session login and company are lost,
		/// while the static provider data survives; the new host opens on the same address, so the
		/// client sees a dropped session rather than a missing server.
		/// </summary>
		private void TumbaSesion()
		{
			g_host.Abort();
			g_host = KNmAdesiWCF.Program.AbreHost("net.tcp://" + g_direccion + "/KNmAdesiWCF");
		}

		private static string SalidaDe(System.Action pLlamada)
		{
			System.IO.TextWriter tmpAnterior = System.Console.Out;
			System.IO.StringWriter tmpSalida = new System.IO.StringWriter();
			System.Console.SetOut(tmpSalida);
			try
			{
				pLlamada();
			}
			finally
			{
				System.Console.SetOut(tmpAnterior);
			}
			return tmpSalida.ToString();
		}

		[Fact]
		public void ProgramLogin_AnswersZeroWithTheUser_AndOneWhenTheServerIsNotReached()
		{
			object tmpDataOUT;
			string tmpError;
			Assert.Equal(0, Ingresa("ana", out tmpDataOUT, out tmpError));
			Assert.Equal(new object[] { "ana" }, (object[])tmpDataOUT);
			TumbaSesion();
			// After the drop, the test expects the login to answer 1 with an error text rather
			// than throw.
			Assert.Equal(1, Ingresa("ana", out tmpDataOUT, out tmpError));
			Assert.NotEmpty(tmpError);
		}

		[Fact]
		public void BuscarFechaServidor_IsTheServersNow()
		{
			// Server and test share one clock, so a minute either side is enough slack.
			Assert.InRange(g_adesi.BuscarFechaServidor(), System.DateTime.Now.AddMinutes(-1), System.DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void Generic_CarriesTheCompanyAndSendsAnEmptyItemForDBNull()
		{
			Ingresa();
			g_adesi.AsignaEmpresa(new object[] { "EMP01" });
			object tmpDataOUT;
			Assert.Equal(2, g_adesi.Generic(new object[] { "a", "b" }, out tmpDataOUT));
			Assert.Equal(new object[] { "ana", "EMP01", "a", "b" }, (object[])tmpDataOUT);
			// The test expects DBNull as input to reach the server as a single empty item: Generic
			// then counts 1, and the output is the user, the company and "".
			Assert.Equal(1, g_adesi.Generic(System.DBNull.Value, out tmpDataOUT));
			Assert.Equal(new object[] { "ana", "EMP01", "" }, (object[])tmpDataOUT);
		}

		[Fact]
		public void ActualizarSalidas_ReachesTheServer()
		{
			Ingresa();
			Assert.Contains("ActualizarSalidas NM001 usuario ana", SalidaDe(() => g_adesi.ActualizarSalidas("NM001")));
		}

		[Fact]
		public void BuscarPathProgramaArreglo_AnswersAPathForEachProgram()
		{
			Ingresa();
			object tmpDataOUT;
			// Each path is the server's base directory combined with the program name plus ".exe",
			// one per program and in order.
			g_adesi.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "U", "ana", out tmpDataOUT);
			object[] tmpRutas = (object[])tmpDataOUT;
			Assert.Equal(2, tmpRutas.Length);
			Assert.EndsWith("NM001.exe", (string)tmpRutas[0]);
			Assert.EndsWith("NM002.exe", (string)tmpRutas[1]);
		}

		[Fact]
		public void GenerarRMT_AnswersTheServersCount()
		{
			Ingresa();
			Assert.Equal(3, g_adesi.GenerarRMT(new object[] { "x", "y", "z" }));
		}

		[Fact]
		public void EjecutarSQL_AnswersTheStatementOrTheServersError()
		{
			Ingresa();
			g_adesi.AsignaEmpresa(new object[] { "EMP01" });
			object tmpDataOUT;
			string tmpError;
			Assert.Equal(0, g_adesi.EjecutarSQL(new object[] { "select 1" }, out tmpDataOUT, out tmpError));
			Assert.Equal(new object[] { "select 1", "EMP01" }, (object[])tmpDataOUT);
			Assert.Equal(1, g_adesi.EjecutarSQL(new object[] { "" }, out tmpDataOUT, out tmpError));
			Assert.Equal("La sentencia esta vacia", tmpError);
		}

		[Fact]
		public void MidasProviders_CarryTheirValuesThrough()
		{
			Ingresa();
			object tmpOwner = null;
			int tmpErrores;
			Assert.Equal(System.DBNull.Value, g_adesi.AS_ApplyUpdates("pvEmpleados", "paquete", 0, out tmpErrores, ref tmpOwner));
			Assert.Equal(0, tmpErrores);
			object tmpParams = System.DBNull.Value;
			int tmpRegistros;
			// The delta stored by AS_ApplyUpdates is read back as the single record, and Params
			// sent as DBNull is expected back as "".
			Assert.Equal("paquete", g_adesi.AS_GetRecords("pvEmpleados", -1, out tmpRegistros, 0, null, ref tmpParams, ref tmpOwner));
			Assert.Equal(1, tmpRegistros);
			Assert.Equal("", tmpParams);
			Assert.Contains("pvEmpleados", ((string)g_adesi.AS_GetProviderNames()).Split(','));
			Assert.Equal("pvEmpleados", g_adesi.AS_GetParams("pvEmpleados", ref tmpOwner));
			Assert.Equal("fila", g_adesi.AS_RowRequest("pvEmpleados", "fila", 0, ref tmpOwner));
			Assert.Equal("a,b", g_adesi.AS_DataRequest("pvEmpleados", new object[] { "a", "b" }));
			// DBNull as Data is expected to reach the server as one empty item, which the server
			// joins to "".
			Assert.Equal("", g_adesi.AS_DataRequest("pvEmpleados", System.DBNull.Value));
			tmpParams = null;
			g_adesi.AS_Execute("pvEmpleados", "delete from t", ref tmpParams, ref tmpOwner);
			Assert.Equal("delete from t", tmpOwner);
		}

		[Fact]
		public void AFaultFromTheServer_IsACOMExceptionWithItsMessage()
		{
			object tmpDataOUT;
			string tmpError;
			// No login has been made in this test, so the server raises a fault, and the test
			// expects it as a COMException that keeps the fault's message.
			System.Runtime.InteropServices.COMException tmpExcepcion = Assert.Throws<System.Runtime.InteropServices.COMException>(() => g_adesi.EjecutarSQL(new object[] { "select 1" }, out tmpDataOUT, out tmpError));
			Assert.Contains("No hay un ingreso", tmpExcepcion.Message);
		}

		[Fact]
		public void ADroppedSession_ReconnectsAndLogsInAgain_WithoutSendingAnUpdateTwice()
		{
			Ingresa();
			object tmpOwner = null;
			int tmpErrores;
			g_adesi.AS_ApplyUpdates("pvNomina", "nomina", 0, out tmpErrores, ref tmpOwner);
			TumbaSesion();
			object tmpParams = System.DBNull.Value;
			int tmpRegistros;
			Assert.Equal("nomina", g_adesi.AS_GetRecords("pvNomina", -1, out tmpRegistros, 0, "", ref tmpParams, ref tmpOwner));
			TumbaSesion();
			Assert.Throws<System.Runtime.InteropServices.COMException>(() => g_adesi.AS_ApplyUpdates("pvNomina", "otra", 0, out tmpErrores, ref tmpOwner));
			Assert.Equal("nomina", g_adesi.AS_GetRecords("pvNomina", -1, out tmpRegistros, 0, "", ref tmpParams, ref tmpOwner));
			TumbaSesion();
			object tmpDataOUT;
			string tmpError;
			Assert.Throws<System.Runtime.InteropServices.COMException>(() => g_adesi.EjecutarSQL(new object[] { "select 1" }, out tmpDataOUT, out tmpError));
			Assert.Equal(0, g_adesi.EjecutarSQL(new object[] { "select 1" }, out tmpDataOUT, out tmpError));
		}

		[Fact]
		public void ADroppedSession_WhoseLoginIsRefused_IsACOMExceptionWithItsError()
		{
			Ingresa();
			object tmpDataOUT;
			string tmpError;
			// The empty user is refused with 1. The test then expects this refused login to be the
			// one replayed after the drop, so the server's refusal text becomes the COMException
			// message.
			Assert.Equal(1, Ingresa("", out tmpDataOUT, out tmpError));
			TumbaSesion();
			System.Runtime.InteropServices.COMException tmpExcepcion = Assert.Throws<System.Runtime.InteropServices.COMException>(() => g_adesi.EjecutarSQL(new object[] { "select 1" }, out tmpDataOUT, out tmpError));
			Assert.Equal("Falta el usuario", tmpExcepcion.Message);
		}

		[Fact]
		public void Dispose_ClosesTheChannel()
		{
			g_adesi.Dispose();
			// After Dispose the channel is closed, so even a call that needs no login is expected
			// to fail as a COMException.
			Assert.Throws<System.Runtime.InteropServices.COMException>(() => g_adesi.BuscarFechaServidor());
		}
	}
}
