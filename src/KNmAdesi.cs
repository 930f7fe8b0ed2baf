/*
 * Exposes a WCF session to COM clients: each IAppServer and IKNmAdesi call goes to an IKNmAdesiWCF
 * channel, with COM variants turned into object arrays on the way in. Set_Appserver must run
 * first, since it builds the channel, and ProgramLogin next, since it keeps the login data in
 * g_data_in. When several calls hit a CommunicationException, InicializaServer rebuilds the
 * channel from the stored server and service and replays that login, because the contract requires
 * a session and a new channel starts a new one; the call is then retried once. Service faults and
 * other errors reach the caller as COMException.
 */
using System;
using System.Runtime.InteropServices;
using KNmAdesiBD.ServiceReference;
using KactusDiscovery;

namespace KNmAdesiBD
{
	[Guid("256909F1-8FB9-4FC8-B5B5-CEE18B025DEC"),ProgId("KNmAdesiBD.KNmAdesi"),ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
	public class KNmAdesi: IKNmAdesi, global::Midas.IAppServer, System.IDisposable
	{
        /// <summary>
        /// Channel that every forwarded call uses; it is null until Set_Appserver runs and is
        /// replaced on each reconnect.
        /// </summary>
        private IKNmAdesiWCF com;

		/// <summary>
		/// Last login payload, kept by ProgramLogin so InicializaServer can replay it; g_data_out
		/// and g_Txterror only receive the replay's results.
		/// </summary>
		private object g_data_in;
		private object g_data_out;
		private string g_Txterror;

		/// <summary>
		/// Endpoint arguments from the last Set_Appserver call, reused to rebuild the channel.
		/// </summary>
		private string g_servidor;
		private string g_servicio;
        /// <summary>
        /// Text appended to the exception type name when a call times out or, in several methods,
        /// loses its connection, asking the user to log in again.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

		/// <summary>
		/// COM activation by ProgId needs a public parameterless constructor; no channel exists
		/// until Set_Appserver is called.
		/// </summary>
		public KNmAdesi()
		{ 
		}

		/// <summary>
		/// Rebuilds the channel and logs in again with the stored payload, so Set_Appserver and
		/// ProgramLogin must each have run once before. A login result of 1 becomes a COMException
		/// carrying the error text; ProgramLogin also returns 1 for connection and timeout errors.
		/// </summary>
		private void InicializaServer()
		{ 
			Set_Appserver(g_servidor,g_servicio);
			if (ProgramLogin(g_data_in,out g_data_out,out g_Txterror) == 1)
			{
				throw new COMException(g_Txterror);
			}
		}

		/// <summary>
		/// Each call builds a fresh channel, so this method also serves as the reconnect step of
		/// InicializaServer.
		/// </summary>
		public void Set_Appserver(string pStServidor,string pStServicio)
		{
			g_servidor = pStServidor;
			g_servicio = pStServicio;
            
             com = new ServiceWrapper<IKNmAdesiWCF>(pStServidor, pStServicio).Channel;
		}

		private void OnChannelFaulted(object sender, EventArgs e)
		{
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			object tmpResult;

			try
			{
				tmpResult = com.AS_ApplyUpdates(ProviderName, Delta,  MaxErrors, out ErrorCount, ref OwnerData);
				// A null result goes back to COM as DBNull.Value, that is, a Null variant.
				if (tmpResult == null)
				{
					return System.DBNull.Value;
				}
				else
				{
					return tmpResult;
				}
			}
			catch (System.ServiceModel.FaultException err)
			{
				// FaultException derives from CommunicationException, so this clause must stay
				// first. Otherwise service faults would trigger a reconnect and retry.
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				// Connection lost: reconnect and retry once. An exception from the retry or from
				// InicializaServer leaves the method as it is, because sibling catch clauses do
				// not handle it.
				InicializaServer();
				tmpResult = com.AS_ApplyUpdates(ProviderName, Delta,  MaxErrors, out ErrorCount, ref OwnerData);
				if (tmpResult == null)
				{
					return System.DBNull.Value;
				}
				else
				{
					return tmpResult;
				}
			}
			catch (System.TimeoutException err)
			{
				// After a timeout the channel is rebuilt for later calls, but this call is not
				// retried. The message is the type name followed directly by Message, with no
				// space between.
				InicializaServer();
				throw new COMException(err.GetType().FullName + Message);
			}
			catch (System.Exception err)
			{
				// Any other error keeps its type name in the text, because COM clients only see
				// the COMException.
				throw new COMException(err.GetType().FullName + err.Message);
			}
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{
			// A null CommandText is sent as an empty string.
			if (CommandText == null)
			{
				CommandText = "";
			}
			// A DBNull Params turns into an empty string, so the next step sends a one-element
			// array holding "".
			if (Params is System.DBNull)
			{
				Params = "";
			}

			object[] tmpParams;

			// The contract takes an object array: an array passes through unchanged and any other
			// value is wrapped, so Params = 5 is sent as {5}.
			if (Params is object[]) {
				tmpParams = (object[])Params;
			} else {
				tmpParams = new object[1];
				tmpParams[0] = Params;
			}

			object tmpResult;

			
			try
			{
				tmpResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmpParams, ref OwnerData);
				// Params is handed back as an empty string, so any change the service made to
				// tmpParams does not reach the COM caller.
				Params = "";
				return tmpResult;
			}
			catch (System.ServiceModel.FaultException err)
			{
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				tmpResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmpParams, ref OwnerData);
				Params = "";
				return tmpResult;
			}
			catch (System.TimeoutException)
			{
				// Unlike AS_ApplyUpdates, a timeout here reconnects and retries the read once
				// instead of reporting the inactivity message.
				InicializaServer();
				tmpResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmpParams, ref OwnerData);
				Params = "";
				return tmpResult;
			}
			catch (System.Exception err)
			{
				throw new COMException(err.GetType().FullName + err.Message);
			}
		}

		public object AS_DataRequest(string ProviderName, object Data)
		{		
			object[] tmpData;

			// Data must be DBNull or an object array, because the cast runs before the try; DBNull
			// is sent as a one-element array holding an empty string.
			if (!(Data is System.DBNull)) {
				tmpData = (object[])Data;
			} else {
				tmpData = new object[1];
				tmpData[0] = "";
			}

			try
			{
				return com.AS_DataRequest(ProviderName, tmpData);
			}
			catch (System.ServiceModel.FaultException err)
			{
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				// Retried once after reconnecting, whereas a timeout is reported without
				// reconnecting, unlike AS_ApplyUpdates.
				InicializaServer();
				return com.AS_DataRequest(ProviderName, tmpData);	
			}
			catch (System.TimeoutException err)
			{
				throw new COMException(err.GetType().FullName + Message);
			}
			catch (System.Exception err)
			{
				throw new COMException(err.GetType().FullName + err.Message);
			}
		}

		public object AS_GetProviderNames()
		{                       	
			try
			{
				return com.AS_GetProviderNames();
			}
			catch (System.ServiceModel.FaultException err)
			{
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				// Same pattern as AS_DataRequest: one reconnect and retry on a lost connection,
				// and no reconnect on timeout.
				InicializaServer();
				return com.AS_GetProviderNames();	
			}
			catch (System.TimeoutException err)
			{
				throw new COMException(err.GetType().FullName + Message);
			}
			catch (System.Exception err)
			{
				throw new COMException(err.GetType().FullName + err.Message);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{			
			try
			{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (System.ServiceModel.FaultException err)
			{
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				// Reconnect and retry once, as in AS_DataRequest.
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);	
			}
			catch (System.TimeoutException err)
			{
				throw new COMException(err.GetType().FullName + Message);
			}
			catch (System.Exception err)
			{
				throw new COMException(err.GetType().FullName + err.Message);
			}
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{		
			try
			{
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (System.ServiceModel.FaultException err)
			{
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row,  RequestType, ref OwnerData);	
			}
			catch (System.TimeoutException err)
			{
				throw new COMException(err.GetType().FullName + Message);
			}
			catch (System.Exception err)
			{
				throw new COMException(err.GetType().FullName + err.Message);
			}
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{		
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
			catch (System.ServiceModel.FaultException err)
			{
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException err)
			{
				// AS_Execute never reconnects. A lost connection is reported with its own message,
				// and the channel stays as it is until another call rebuilds it or Set_Appserver
				// runs.
				throw new COMException(err.Message);	
			}
			catch (System.TimeoutException err)
			{
				throw new COMException(err.GetType().FullName + Message);
			}
			catch (System.Exception err)
			{
				throw new COMException(err.GetType().FullName + err.Message);
			}
		}

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
				// Stored before the cast and the call, so even a failed login leaves this payload
				// for InicializaServer to replay.
				g_data_in = p_data_in;
				// p_data_in must be an object array or null; any other value throws
				// InvalidCastException, which the last clause wraps.
				object[] tmpDataIN = (object[])p_data_in;
				object[] tmpDataOUT;
				int functionReturnValue = com.ProgramLogin(tmpDataIN, out tmpDataOUT, out  p_txtError);
                p_data_out = tmpDataOUT;
                return functionReturnValue;
            }
            catch (System.ServiceModel.FaultException err)
            {
                throw new COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                // Connection and timeout errors are not thrown. They return 1, the value
                // InicializaServer treats as failure, with the message in p_txtError and
                // p_data_out set to 0.
                p_data_out = 0;
				p_txtError = err.Message;
                return 1;
            }
            catch (System.TimeoutException err)
            {
                p_data_out = 0;
				p_txtError = err.Message;
                return 1;
            }
            catch (System.Exception err)
            {
                throw new COMException(err.Message);
            }
        }
        
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] tmpDataIN;
            // A DBNull input is sent as {""}; any other value must be an object array, because the
            // cast runs before the try.
            if (pDataIN is System.DBNull)
            {
                tmpDataIN = new object[1];
                tmpDataIN[0] = "";
            }else{
                tmpDataIN = (object[])pDataIN;
            }            
            try
            {
                object[] tmpDataOUT;
                int functionReturnValue = com.Generic(tmpDataIN, out tmpDataOUT);
                pDataOUT = tmpDataOUT;
                return functionReturnValue;
            }
            catch (System.ServiceModel.FaultException err)
            {
                throw new COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                // No reconnect here: both connection loss and timeout report the inactivity
                // message, leaving the caller to log in again.
                throw new COMException(err.GetType().FullName + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new COMException(err.GetType().FullName + Message);
            }
            catch (System.Exception err)
            {
                throw new COMException(err.GetType().FullName + err.Message);
            }
        }
               
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                // This method and the four after it share one error shape: no reconnect, with the
                // type name and text separated by two spaces.
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException err)
            {
                throw new COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
                throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
                throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
                throw new COMException(err.GetType().FullName + "  " + err.Message); 
            }
        }
        
        public void ActualizarSalidas(string pStCodProg)
        {
			try
            {
				com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException err)
            {
                throw new COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
				throw new COMException(err.GetType().FullName + "  " + err.Message);
            }
        }
        
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
			try
            {
				// The cast is inside the try, so a non-array argument surfaces as a COMException
				// naming InvalidCastException.
				object[] tmpArrPrograma = (object[])pArrPrograma;
				object[] tmpDataOUT;
				com.BuscarPathProgramaArreglo(tmpArrPrograma, pStParams, pStTipUsua, pStCodUsua, out tmpDataOUT);
                pDataOUT = tmpDataOUT;
            }
            catch (System.ServiceModel.FaultException err)
            {
                throw new COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
				throw new COMException(err.GetType().FullName + "  " + err.Message);
            }
        }
        
        public int GenerarRMT(object pDataIN)
        {
			try
            {
				object[] tmpDataIN = (object[])pDataIN;
                return com.GenerarRMT(tmpDataIN);
            }
            catch (System.ServiceModel.FaultException err)
            {
                throw new COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
				throw new COMException(err.GetType().FullName + "  " + err.Message);
            }
        }
        
        public void AsignaEmpresa(object pDataIN)
        {
			try
            {
				object[] tmpDataIN = (object[])pDataIN;
				com.AsignaEmpresa(tmpDataIN);
			}
            catch (System.ServiceModel.FaultException err)
            {
                throw new COMException(err.Message);
            }
            catch (System.ServiceModel.CommunicationException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException err)
            {
				throw new COMException(err.GetType().FullName + "  " + Message);
            }
            catch (System.Exception err)
            {
				throw new COMException(err.GetType().FullName + "  " + err.Message);
            }
        }
        
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
			object[] tmpDataIN;
			object[] tmpDataOUT;
			int tmpRes;

			try
			{
				tmpDataIN = (object[])pDataIN;
                tmpRes = com.EjecutarSQL(tmpDataIN, out tmpDataOUT, out pStError);
                pDataOUT = tmpDataOUT;
				return tmpRes;
			}
			catch (System.ServiceModel.FaultException err)
			{
				throw new COMException(err.Message);
			}
			catch (System.ServiceModel.CommunicationException)
			{
				// As in AS_ApplyUpdates, a lost connection reconnects and retries once with the
				// input cast again, while a timeout reconnects and then throws.
				InicializaServer();
				tmpDataIN = (object[])pDataIN;
                tmpRes = com.EjecutarSQL(tmpDataIN, out tmpDataOUT, out pStError);
				pDataOUT = tmpDataOUT;
				return tmpRes;			
			}
			catch (System.TimeoutException err)
			{
				InicializaServer();
				throw new COMException(err.GetType().FullName + "  " + Message);
			}
			catch (System.Exception err)
			{
                throw new COMException(err.GetType().FullName + "  " + err.Message);
			}
		}

        public void Dispose()
        {
            if (com != null)
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead. The
                // cast requires com to be a WCF client channel.
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }
        }
	}
}
