/*
 * Exposes a remote application service to COM clients by forwarding each call over a WCF channel
 * of type IKSlCrempWCF and turning WCF failures into COMException. Callers first call
 * Set_Appserver to build the channel and then ProgramLogin to open a session. Both methods record
 * their arguments in fields, so InicializaServer can rebuild the channel and replay the login. On
 * a communication or timeout failure, some methods reconnect this way and repeat the call once,
 * while the others report the failure at once. COM arguments arrive as object and are recast to
 * the object[] arrays the contract expects, with DBNull mapped to placeholders.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;
using KSlCrempBD.ServiceReference;
using Midas;
using System.ServiceModel;



namespace KSlCrempBD
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identifier for these non-provider
    /// methods.
    /// </summary>
    [Guid("598E938A-9A2C-42BB-872D-853475FAC54F"), ComVisible(true)]

    public interface IKSlCremp
    {
        void Set_Appserver(string host, string port);
        /// <summary>
        /// Returns 1 when the login fails, with the error text in p_txtError; InicializaServer
        /// relies on that value.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma,string pStParams,string pStTipUsua,string pStCodUsua, out object pDataOUT );
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }

    /// <summary>
    /// AutoDual also exposes the class's own members, including the IAppServer methods, to COM
    /// clients under the ProgId shown.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), Guid("4397377D-F026-4914-942D-32B95BF2431A"), ProgId("KSlCrempBD.KSlCremp")]
    public class KSlCremp : IKSlCremp, IAppServer, IDisposable
    {
        /// <summary>
        /// Null until Set_Appserver runs, so a call made before it fails with a
        /// NullReferenceException, which each forwarding method wraps in COMException.
        /// </summary>
        private IKSlCrempWCF com;
        /// <summary>
        /// Last login input, which InicializaServer replays; g_data_out and g_Txterror only receive
        /// the outputs of that replay.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_host;
        private string g_port;
        /// <summary>
        /// Appended to an exception type name when a failure is reported; it asks the user to log
        /// in again because the inactivity time was exceeded.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        
		/// <summary>
		/// Builds no channel, so Set_Appserver must run before any other call.
		/// </summary>
		public KSlCremp()
		{
		}
		
		/// <summary>
		/// Rebuilds the channel from the stored host and port, then replays the stored login. The
		/// contract requires a session, so a new channel has no login until this replay succeeds. A
		/// result of 1 raises COMException with the returned error text.
		/// </summary>
		private void InicializaServer() 
            { Set_Appserver(g_host, g_port);
                if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                { throw new COMException(g_Txterror); }
        }

		#region IAppServer Members
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			object result;
			// FaultException derives from CommunicationException, so its clause must stay first;
			// otherwise server faults would trigger a reconnect instead of being reported.
			try
			{
				// On a communication or timeout failure this call is repeated once after
				// reconnecting. An exception from that retry is thrown inside a catch clause, so
				// the sibling clauses don't wrap it and it reaches the caller unchanged.
				result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result == null)
				{
					// DBNull.Value reaches COM as a Null variant, where a plain null would arrive
					// as an empty one.
					result = DBNull.Value;
				}
			}
            catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException) { this.InicializaServer(); result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (result == null) { result = DBNull.Value; } }
            catch (TimeoutException) { this.InicializaServer(); result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (result == null) { result = DBNull.Value; } }
            catch (Exception error) { throw new COMException(error.GetType().FullName + error.Message); }
			return result;
		}
		
		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{
			if (CommandText == null)
			{
				CommandText = "";
			}
			if (Params is DBNull)
			{
				Params = "";
			}
			// Params reaches the service as an array. An object[] passes as is, and any other
			// value becomes a one-element array, so DBNull ends up as {""} and 7 as {7}.
			object[] MyParams;
			if ((Params is object[]) && !(Params is DBNull))
			{
				MyParams = (object[])Params;
			}
			else
			{
				MyParams = new object[]{Params};
			}
			object RESULT;
			try
			{
				RESULT = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref MyParams, ref OwnerData);
				// On success the caller's Params comes back as "", not as the array the service
				// may have changed.
				Params = "";
			}
            catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException) { this.InicializaServer(); RESULT = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref MyParams, ref OwnerData); Params = ""; }
            catch (TimeoutException) { this.InicializaServer(); RESULT = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref MyParams, ref OwnerData); Params = ""; }
            catch (Exception error) { throw new COMException(error.GetType().FullName + error.Message); }
			return RESULT;
		}
		
		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] MyData;
			// Data must be DBNull or an object[]. This cast sits outside the try, so any other
			// type throws InvalidCastException unwrapped.
			if (!(Data is DBNull))
			{
				MyData = (object[])Data;
			}
			else
			{
				MyData = new object[]{""};
			}
			// Only a communication failure triggers reconnect and retry here; a timeout is
			// reported with Message.
			try
			{
				return this.com.AS_DataRequest(ProviderName, MyData);
			}
            catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException) { this.InicializaServer(); return this.com.AS_DataRequest(ProviderName, MyData); }
            catch (TimeoutException error) { throw new COMException(error.GetType().FullName + Message); }
            catch (Exception error) { throw new COMException(error.GetType().FullName + error.Message); }
		}
		
		/// <summary>
		/// Follows the same retry rule as AS_DataRequest, as do AS_GetParams and AS_RowRequest
		/// below.
		/// </summary>
		public object AS_GetProviderNames()
		{
			try
			{
				return this.com.AS_GetProviderNames();
			}
            catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException) { this.InicializaServer(); return this.com.AS_GetProviderNames(); }
            catch (TimeoutException error) { throw new COMException(error.GetType().FullName + Message); }
            catch (Exception error) { throw new COMException(error.GetType().FullName + error.Message); }
		}
		
		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			try
			{
				return this.com.AS_GetParams(ProviderName, ref OwnerData);
			}
            catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException) { this.InicializaServer(); return this.com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (TimeoutException error) { throw new COMException(error.GetType().FullName + Message); }
            catch (Exception error) { throw new COMException(error.GetType().FullName + error.Message); }
		}
		
		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			try
			{
				return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
            catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException) { this.InicializaServer(); return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (TimeoutException error) { throw new COMException(error.GetType().FullName + Message); }
            catch (Exception error) { throw new COMException(error.GetType().FullName + error.Message); }
		}
		
		/// <summary>
		/// Never reconnects: a communication failure is reported with its own message and a timeout
		/// with Message.
		/// </summary>
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			try
			{
				this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
            catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException error) { throw new COMException(error.Message); }
            catch (TimeoutException error) { throw new COMException(error.GetType().FullName + Message); }
            catch (Exception error) { throw new COMException(error.GetType().FullName + error.Message); }
		}
		#endregion
		#region Set_Appserver
		/// <summary>
		/// Stores the host and port so InicializaServer can rebuild the channel later. Each call
		/// aborts the old channel before replacing it.
		/// </summary>
		public void Set_Appserver(string host, string port)
		{g_host = host;g_port = port;
			// Abort drops the old channel at once, whatever its state, without a closing exchange
			// with the service.
			if (this.com != null) { ((ICommunicationObject)this.com).Abort(); }
			// A new channel means a new session, so callers must log in again, as InicializaServer
			// does.
			this.com = new ServiceWrapper<IKSlCrempWCF>(host, port).Channel;
		}
		#endregion
		#region ProgramLogin
		/// <summary>
		/// The input is stored before the call so InicializaServer can replay it even if this login
		/// fails.
		/// </summary>
		public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{g_data_in = p_data_in;
			// Communication and timeout failures don't throw. They return 1 with the error text
			// and a boxed 0 as output, which is how InicializaServer detects a failed replay.
			try
			{
				// p_data_in must be an object[]; a failed cast is caught below and rethrown as
				// COMException.
				object[] dataIn = (object[])p_data_in;
				object[] temporalDataOut;
				int result = com.ProgramLogin(dataIn, out temporalDataOut, out p_txtError);
				p_data_out = temporalDataOut;
				return result;
			}
			catch (FaultException error) { throw new COMException(error.Message); }
			catch (CommunicationException error) { p_data_out = 0; p_txtError = error.Message; return 1;}
			catch (TimeoutException error) { p_data_out = 0; p_txtError = error.Message; return 1; }
			catch (Exception error) { throw new COMException(error.Message); }
		}
		#endregion

		#region Generic
		public int Generic(object pDataIN, out object pDataOUT)
		{
			object[] MyDataIN;
			// DBNull input is sent as {""}. Any other non-array value throws InvalidCastException
			// at the cast below, which sits outside the try.
			if (pDataIN is DBNull)
			{
				MyDataIN = new object[]{""};
			}
			else
			{
				MyDataIN = (object[])pDataIN;
			}
			// No reconnect here: communication and timeout failures are both reported with
			// Message.
			try
			{
				object[] temp;
				int result = this.com.Generic(MyDataIN, out temp);
				pDataOUT = temp;
				return result;
			}
			catch (FaultException error) { throw new COMException(error.Message); }
			catch (CommunicationException error) { throw new COMException(error.GetType().FullName + Message); }
			catch (TimeoutException error) { throw new COMException(error.GetType().FullName + Message); }
			catch (Exception error){ throw new COMException(error.GetType().FullName + error.Message); }
		}
		#endregion

		#region BuscarFechaServidor
		/// <summary>
		/// This method, ActualizarSalidas, BuscarPathProgramaArreglo, GenerarRMT and AsignaEmpresa
		/// never retry; their messages separate the type name and the text with two spaces.
		/// </summary>
		public DateTime BuscarFechaServidor()
		{
			try
			{
				return this.com.BuscarFechaServidor();
			}
			catch (FaultException error) { throw new COMException(error.Message); }
			catch (CommunicationException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (TimeoutException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (Exception error) { throw new COMException(error.GetType().FullName + "  " + error.Message); }
		}
		#endregion

		#region ActualizarSalidas
		public void ActualizarSalidas(string pStCodProg)
		{
			try
			{
				this.com.ActualizarSalidas(pStCodProg);
			}
			catch (FaultException error) { throw new COMException(error.Message); }
			catch (CommunicationException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (TimeoutException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (Exception error) { throw new COMException(error.GetType().FullName + "  " + error.Message); }
		}
		#endregion

		#region BuscarPathProgramaArreglo
		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{
			try
			{
				// The cast sits inside the try, so a non-array argument becomes a COMException
				// naming InvalidCastException.
				object[] MyDataIn = (object[])pArrPrograma;
				object[] MydataOut;
				this.com.BuscarPathProgramaArreglo(MyDataIn, pStParams, pStTipUsua, pStCodUsua, out MydataOut);
				pDataOUT = MydataOut;
			}
			catch (FaultException error) { throw new COMException(error.Message); }
			catch (CommunicationException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (TimeoutException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (Exception error) { throw new COMException(error.GetType().FullName + "  " + error.Message); }
		}
		#endregion

		#region GenerarRMT
		public int GenerarRMT(object pDataIN)
		{
			try
			{
				object[] MyDataIn = (object[])pDataIN;
				return this.com.GenerarRMT(MyDataIn);
			}
			catch (FaultException error) { throw new COMException(error.Message); }
			catch (CommunicationException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (TimeoutException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (Exception error) { throw new COMException(error.GetType().FullName + "  " + error.Message); }
		}
		#endregion
		#region AsignaEmpresa
		public void AsignaEmpresa(object pDataIN)
		{
			try
			{
				object[] MyDataIn = (object[])pDataIN;
				this.com.AsignaEmpresa(MyDataIn);
			
			}
			catch (FaultException error) { throw new COMException(error.Message); }
			catch (CommunicationException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (TimeoutException error) { throw new COMException(error.GetType().FullName + "  " + Message); }
			catch (Exception error) { throw new COMException(error.GetType().FullName + "  " + error.Message); }
		}
		#endregion

		#region EjecutarSQL
		/// <summary>
		/// Retries once after reconnecting on a communication or timeout failure. The catch clauses
		/// recast pDataIN because the try block's locals are out of scope there.
		/// </summary>
		public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
		{
			try
			{
				object[] MyDataIn = (object[])pDataIN;
				object[] MydataOut;
				int result = this.com.EjecutarSQL(MyDataIn,out MydataOut,out pStError);
				pDataOUT = MydataOut;
				return result;
			}
 		    catch (FaultException error) { throw new COMException(error.Message); }
            catch (CommunicationException) { this.InicializaServer(); object[] MyDataIn = (object[])pDataIN; object[] MydataOut; int result = this.com.EjecutarSQL(MyDataIn, out  MydataOut, out pStError); pDataOUT = MydataOut; return result; }
            catch (TimeoutException) { this.InicializaServer(); object[] MyDataIn = (object[])pDataIN; object[] MydataOut; int result = this.com.EjecutarSQL(MyDataIn, out  MydataOut, out pStError); pDataOUT = MydataOut; return result; }
			catch (Exception error){ throw new COMException(error.GetType().FullName + "  " + error.Message); }
		}
		#endregion

        private void OnChannelFaulted(object sender, EventArgs e) { }

        /// <summary>
        /// A faulted channel is aborted rather than closed, since Close on a faulted WCF channel
        /// throws. Otherwise Close ends the session with the service.
        /// </summary>
        public void Dispose() { if (com != null) { if (((IClientChannel)com).State == CommunicationState.Faulted) { ((IClientChannel)com).Abort(); return; } ((ICommunicationObject)com).Close(); } }
    }
}
