/*
 * Adapts a WCF service channel to COM. KAcRequi implements IKAcRequi and IAppServer, and each
 * service operation forwards to the IKAcRequiWCF channel held in com. On the way in it turns COM
 * variants into object arrays, and on the way out it turns exceptions into COMException.
 * Set_Appserver must run first because it creates the channel, and ProgramLogin then logs in; both
 * record their inputs in the g_ fields, which InicializaServer replays to rebuild the channel and
 * log in again. The AS_ methods other than AS_Execute use that replay to retry once after a
 * CommunicationException. Dispose closes the channel, or aborts it when it is faulted.
 */
using Midas;
using KAcRequiBD.ServiceReference;
using System;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Runtime.InteropServices;
using System.Security;

namespace KAcRequiBD
{
    /// <summary>
    /// Registered for COM under this class GUID and ProgId, with an AutoDual class interface that
    /// exposes the public members, including the IAppServer ones, to early- and late-bound clients.
    /// </summary>
    [Guid("EB0D9A6E-AC60-4436-9560-7BA8CD599267")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KAcRequiBD.KAcRequi")]
    
    /// <summary> 
    /// Clase que se conecta al Epl para trablajar con la BD.
    /// </summary> 

    public class KAcRequi : IKAcRequi, IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the service, which stays null until Set_Appserver runs; a call made before
        /// then throws NullReferenceException inside the try blocks, and the catch-all handlers
        /// turn it into a COMException.
        /// </summary>
        IKAcRequiWCF com;
        /// <summary>
        /// Inactivity notice placed after the exception type name when a call times out or, in
        /// several non-retrying methods, when communication fails; ProgramLogin never uses it.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Leaves com null, so Set_Appserver has to be called before any service method.
        /// </summary>
        public KAcRequi()
        {
        }

        /// <summary>
        /// Rebuilds the channel from the last address and port and logs in again with the last
        /// login input. Needs a prior Set_Appserver and ProgramLogin, because it reuses the values
        /// they stored. A failed login (zero) becomes a COMException carrying the service error
        /// text.
        /// </summary>
        private void InicializaServer()
        {
            // Callers run this from inside their CommunicationException handler, so anything it
            // throws reaches the COM caller directly rather than going to the sibling catch
            // clauses.
            Set_Appserver(g_host, g_port);
            // If this replayed login times out, ProgramLogin returns zero with the timeout text,
            // so the COMException below carries that text.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 0)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Last login input, kept so that InicializaServer can replay it.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the outputs of a replayed login; g_Txterror supplies the error text on failure.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Last host and port given to Set_Appserver, passed back to it by InicializaServer.
        /// </summary>
        private string g_host;
        private string g_port;

        #region IAppServer Members
        /// <summary>
        /// Forwards to the service and returns DBNull.Value in place of a null result. On a
        /// CommunicationException the channel is rebuilt, the login is replayed and the call is
        /// repeated once with the same arguments; an error from that second attempt is thrown
        /// inside a catch block, so it leaves unwrapped.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object ret;

            try
            {
                ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (ret == null)
                    return DBNull.Value;
                return ret;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this handler has to stay
                // first; if it came later, service faults would take the reconnect-and-retry path.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (ret == null)
                    return DBNull.Value;
                return ret;
            }
            catch (TimeoutException ex)
            {
                // TimeoutException is not a CommunicationException, so timeouts are never retried;
                // the text is the type name, two spaces and the inactivity notice.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Normalises the COM arguments before forwarding: a null CommandText becomes an empty
        /// string and Params becomes an object array. It retries once after a
        /// CommunicationException, as AS_ApplyUpdates does.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut,
                                    int Options, string CommandText, ref object Params,
                                    ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";
            if (Params is DBNull)
                Params = "";

            // An array passes through unchanged and any other value is wrapped in a one-element
            // array; for example, DBNull (already replaced by "") becomes {""} and 5 becomes {5}.
            object[] Paramss;
            if (Params is object[] && !(Params is System.DBNull))
                Paramss = (object[])Params;
            else
            {
                Paramss = new object[1];
                Paramss[0] = Params;
            }
            object ret;
            try
            {
                ret = com.AS_GetRecords(ProviderName, Count, out RecsOut,
                                               Options, CommandText, ref Paramss, ref OwnerData);
                // The caller's Params is reset to an empty string, so values the service returns
                // in Paramss are not copied back.
                Params = "";
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                ret = com.AS_GetRecords(ProviderName, Count, out RecsOut,
                                               Options, CommandText, ref Paramss, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] Datas;
            // DBNull becomes a one-element array holding an empty string; any other value is cast
            // before the try, so a non-array raises an InvalidCastException that is not converted
            // to a COMException.
            if (!(Data is DBNull))
                Datas = (object[])Data;
            else
            {
                Datas = new object[1];
                Datas[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, Datas);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, Datas);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Plain forward with a single reconnect-and-retry on CommunicationException, like the
        /// other AS_ lookups.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Unlike the other AS_ methods, this does not reconnect: a CommunicationException is
        /// reported at once as a COMException carrying its own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params,
                               ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText,
                               ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }
        #endregion
       

        /// <summary> 
        /// Set_Appserver asigna la url de conexion del appserver y el puerto en que se conectará 
        /// </summary> 
        /// <param name="host">url del appserver </param>  
        /// <param name="port">puerto del appserver </param>  
        /// <returns>void</returns>
        public void Set_Appserver(string host, string port)
        {
            // Stored so that InicializaServer can call back here to rebuild the channel.
            g_host = host;
            g_port = port;
            // The previous channel, if any, is aborted before it is replaced.
            if (com != null)
                ((IClientChannel)com).Abort();
            // A new channel replaces the old one, and the service contract requires sessions, so a
            // login made on the old channel does not carry over; InicializaServer follows this
            // call with ProgramLogin.
            com = (new KactusDiscovery.ServiceWrapper<IKAcRequiWCF>(host, port)).Channel;
        }

        /// <summary> 
        /// ProgramLogin valida que la conexion bd exista 
        /// </summary> 
        /// <param name="p_data_in">arreglo de variables de entrada </param>  
        /// <param name="p_data_out">arreglo de variables de salida </param>
        /// <param name="p_txtError">mensaje de error (si es que existe)</param>
        /// <returns>numerico > 0 si esta todo ok, numerico = 0 error.</returns>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            // The return value comes straight from the service.
            try
            {
                // Stored before the cast, so even input that fails the cast replaces the login
                // that InicializaServer will replay.
                g_data_in = p_data_in;
                object[] data_in = (object[])p_data_in;
                object[] data_out;
                int ret = com.ProgramLogin(data_in, out data_out, out p_txtError);
                p_data_out = data_out;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException ex)
            {
                if (((IClientChannel)com).State != CommunicationState.Opened)
                    throw new COMException(ex.Message);
                throw new COMException(ex.Message);
            }

            catch (TimeoutException ex)
            {
                // A timeout is the only failure reported through the return value: zero, an output
                // holding a boxed 0 instead of an array, and the timeout text. Every other failure
                // throws a COMException.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }

            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary> 
        /// Generic ejecuta el metodo Generic en el EPL de RequiBD
        /// </summary> 
        /// <param name="pDataIN">arreglo de variables de entrada</param>  
        /// <param name="pDataOUT">arreglo de variables de salida </param>
        /// <returns>numerico, 0 si ocurre un error y mayor a 0 si ocurre algun error</returns>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            // DBNull input becomes a one-element array holding an empty string; any other value is
            // cast outside the try, so a non-array raises an InvalidCastException that is not
            // turned into a COMException.
            object[] Datas;
            if (pDataIN is DBNull)
            {
                Datas = new object[1];
                Datas[0] = "";
            }
            else
                Datas = (object[])pDataIN;
            try
            {
                object[] pArrDataOut;
                int ret = com.Generic(Datas, out pArrDataOut);
                pDataOUT = pArrDataOut;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // No reconnect here: a dropped channel surfaces as the type name followed directly
                // by the inactivity notice.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary> 
        /// BuscarFechaServidor ejecuta el metodo BuscarFechaServidor en el EPL de RequiBD
        /// </summary> 
        /// <returns>devuelve fecha del servidor </returns>
        public DateTime BuscarFechaServidor()
        {
            // Takes no input. Every failure becomes a COMException, and non-fault failures are
            // prefixed with the exception type name and two spaces.
            try
            {        
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary> 
        /// ActualizarSalidas ejecuta el metodo ActualizarSalidas en el EPL de RequiBD
        /// </summary> 
        /// <param name="pStCodProg">string con el codigo del programa</param>  
        public void ActualizarSalidas(string pStCodProg)
        {
            // Nothing comes back on success; failures map as in BuscarFechaServidor.
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary> 
        /// BuscarPathProgramaArreglo ejecuta el metodo BuscarPathProgramaArreglo en el EPL de RequiBD
        /// </summary> 
        /// <param name="pArrPrograma">arreglo de valores del programa</param>  
        /// <param name="pStParams">string con parametros</param>
        /// <param name="pStTipUsua">string con el tipo de usuario</param>
        /// <param name="pStCodUsua">string con el codigo de usuario</param>
        /// <param name="pDataOUT">arreglo de salida</param>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
               
                // The cast sits inside the try here, so a pArrPrograma that is not an array
                // reaches the COM caller as a COMException naming InvalidCastException.
                object[] pArrProg = (object[])pArrPrograma;
                object[] pArrData;
                com.BuscarPathProgramaArreglo(pArrProg, pStParams, pStTipUsua, pStCodUsua, out pArrData);
                pDataOUT = pArrData;
                
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {               
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary> 
        /// GenerarRMT ejecuta el metodo GenerarRMT en el EPL de RequiBD
        /// </summary> 
        /// <param name="pDataIN">arreglo de datos de entrada</param>  
        /// <returns>int con return del metodo</returns>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // A null pDataIN casts to null and is passed to the service as is; a non-array
                // fails the cast and becomes a COMException.
                object[] pArrData = (object[])pDataIN;
                return com.GenerarRMT(pArrData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary> 
        /// AsignaEmpresa ejecuta el metodo AsignaEmpresa en el EPL de RequiBD
        /// </summary> 
        /// <param name="pDataIN">arreglo de datos de entrada</param>  
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Same input handling as GenerarRMT, but nothing is returned.
                object[] pArrData = (object[])pDataIN;
                com.AsignaEmpresa(pArrData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Casts the input inside the try, returns the service's integer result, and fills pDataOUT
        /// and pStError from the service's outputs. Like the other non-AS_ methods, it does not
        /// reconnect after a communication failure.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pArrData = (object[])pDataIN;
                object[] pArrDataOut;
                int ret = com.EjecutarSQL( pArrData, out pArrDataOut, out pStError);
                pDataOUT = pArrDataOut;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary> 
        /// Dispose cierra el canal de comunicacion con el EPL
        /// </summary> 
        public void Dispose()
        {
            if (com != null)
            {
                // Calling Close on a faulted channel would throw, so a faulted channel is aborted
                // instead. com is left set afterwards, so later calls go to the closed channel and
                // fail through the catch-all handlers.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

    }
}
