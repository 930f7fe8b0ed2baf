// Example: what the Delphi client does with KNmAdesiBD.KNmAdesi, from login to one SQL statement.
namespace Cliente
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (KNmAdesiBD.KNmAdesi tmpAdesi = new KNmAdesiBD.KNmAdesi())
			{
				object tmpDataOUT;
				string tmpError;
				// Indexes args up to args[4], so the program needs five arguments: server address,
				// service name, user, company and SQL statement; with fewer it throws
				// IndexOutOfRangeException before any call is made.
				tmpAdesi.Set_Appserver(args[0], args[1]);
				// A result of 1 means the login was refused or failed, and the reason is in
				// tmpError, which is printed before exiting with 1.
				if (tmpAdesi.ProgramLogin(new object[] { args[2] }, out tmpDataOUT, out tmpError) == 1)
				{
					System.Console.WriteLine(tmpError);
					return 1;
				}
				System.Console.WriteLine("Fecha del servidor: " + tmpAdesi.BuscarFechaServidor());
				tmpAdesi.AsignaEmpresa(new object[] { args[3] });
				int tmpRes = tmpAdesi.EjecutarSQL(new object[] { args[4] }, out tmpDataOUT, out tmpError);
				System.Console.WriteLine("EjecutarSQL: " + tmpRes);
				// tmpDataOUT can come back null, as it does when the statement is refused, so it
				// is joined only when present.
				if (tmpDataOUT != null)
				{
					System.Console.WriteLine(string.Join(System.Environment.NewLine, (object[])tmpDataOUT));
				}
				System.Console.WriteLine(tmpError);
				return 0;
			}
		}
	}
}
