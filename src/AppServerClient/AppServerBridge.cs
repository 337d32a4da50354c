/*
 * Exposes a WCF service contract to COM callers: every public method forwards its arguments to the
 * channel field and turns WCF and other exceptions into COMException. Set_Appserver must run
 * first, since it creates the channel and records host and port; ProgramLogin then records the
 * login input. When a transport failure hits AS_ApplyUpdates, AS_GetRecords, AS_DataRequest,
 * AS_GetProviderNames, AS_GetParams or AS_RowRequest, InicializaServer uses those recorded values
 * to build a new channel, log in again and repeat the call once. The other methods report such
 * failures straight away.
 */
using System;
using AppServerClient.ServiceReference;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;

namespace AppServerClient
{
[ComVisible(true)]
    [Guid("D3A5DE1F-2660-41CA-A67F-35350B0936D3")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
[ProgId("KNmHjefeBD.KNmHjefe")]
#pragma warning disable 0618
    public class AppServerBridge : IAppServerBridge, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Proxy created by Set_Appserver and replaced on each reconnect; it is null until
        /// Set_Appserver runs, so an earlier service call fails with a NullReferenceException that
        /// the catch-all turns into a COMException.
        /// </summary>
        private IAppServerWcf channel;

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object AppServer_Result;
            try
            {
                AppServer_Result = channel.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result is replaced by DBNull.Value so the COM caller receives a null
                // variant rather than an empty one.
                if (AppServer_Result == null)
                    return DBNull.Value;
                else
            return AppServer_Result;

            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException)
            {
                // FaultException derives from CommunicationException and is caught above, so only
                // transport failures reach this branch; it reconnects, logs in again and repeats
                // the call once, and since that repeat is outside the try, its exceptions reach
                // the caller unconverted.
                InicializaServer();
                AppServer_Result = channel.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (AppServer_Result == null)
                    return DBNull.Value;
                else
                    return AppServer_Result;

            }
            catch (TimeoutException Err)
            {
                // Message is the fixed inactivity text, so the result reads as the type name, two
                // spaces, then that text; the timeout's own message is not included.
                throw new COMException(Err.GetType().FullName + "  " + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {

            // A null CommandText is sent as an empty string, and a DBNull Params becomes "" so it
            // can be wrapped below.
            if (CommandText == null) CommandText = "";
            if (Params is DBNull) Params = "";

            object[] Parameters;

            // The contract takes object[] here, so a single value is wrapped: Params = 5 gives
            // {5}, DBNull gives {""}, and an existing array is passed as is.
            if (Params is object[])
                Parameters = (object[])Params;
            else
            {
                Parameters = new object[1];
                Parameters[0] = Params;
            }

            object AppServer_Result;
            try
            {
                AppServer_Result = channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parameters, ref OwnerData);
                // The caller's Params is reset to "" after the call; values the service returns
                // through Parameters are not copied back.
                Params = "";
                return AppServer_Result;
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                AppServer_Result = channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parameters, ref OwnerData);
                Params = "";
                return AppServer_Result;
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] AppServer_parameters;

            // DBNull becomes the one-element array {""}; any other value must already be object[],
            // and because this cast sits outside the try, a mismatch escapes as
            // InvalidCastException rather than COMException.
            if (Data is DBNull)
            {
                AppServer_parameters = new object[1];
                AppServer_parameters[0] = "";
            }
            else
                AppServer_parameters = (object[])Data;


            try
            {
                return channel.AS_DataRequest(ProviderName, AppServer_parameters);

            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return channel.AS_DataRequest(ProviderName, AppServer_parameters);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return channel.AS_GetProviderNames();
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return channel.AS_GetProviderNames();
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }

        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return channel.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return channel.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return channel.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);

            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return channel.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }

        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                channel.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);

            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                // Unlike the AS_ methods above, a transport failure here is not retried; its
                // message goes straight into the COMException.
                throw new COMException(Err.Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }
        }

        /// <summary>
        /// Host and port stored by Set_Appserver so InicializaServer can rebuild the channel.
        /// </summary>
        private string g_host;
        private string g_port;
        /// <summary>
        /// Holds the last input given to ProgramLogin; g_data_out and g_Txterror receive the output
        /// and error text when InicializaServer replays that login.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;

        //constructor
        public AppServerBridge()
        { }

        /// <summary>
        /// Rebuilds the channel from the stored host and port and replays the last login; any
        /// result other than 0 raises a COMException with the server's error text, so the caller's
        /// retry only runs after a successful login.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);


            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) != 0)
                throw new COMException(g_Txterror);
        }


        /// <summary>
        /// Fixed Spanish text saying the inactivity time was exceeded and asking the user to sign
        /// in again; it is appended to the exception type name in timeout and several
        /// transport-failure paths.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Records host and port before building the channel so a later reconnect reaches the same
        /// endpoint; calling it again replaces the current channel.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;

            channel = new ServiceWrapper<IAppServerWcf>(host, port).Channel;
        }


        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A faulted WCF channel throws if closed, so it is aborted instead; otherwise Close ends
        /// the session normally.
        /// </summary>
        public void Dispose()
        {
            if (this.channel != null)
            {
                if (((IClientChannel)channel).State == CommunicationState.Faulted)
                    ((IClientChannel)channel).Abort();
                else
                    ((IClientChannel)channel).Close();

            }

        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {

                // The input is stored before the cast and call so InicializaServer can replay
                // exactly this login even if this attempt fails.
                g_data_in = p_data_in;

                // A non-array input fails this cast inside the try and comes back as a
                // COMException carrying the cast error's message.
                object[] Parametros = (object[])p_data_in;
                object[] AppServidor_Resp;
                int P_Result = channel.ProgramLogin(Parametros, out AppServidor_Resp, out p_txtError);
                p_data_out = AppServidor_Resp;
                return P_Result;
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                // A transport failure here is not retried; when this runs from InicializaServer,
                // the COMException ends the reconnect attempt.
                throw new COMException(Err.Message);
            }
            catch (TimeoutException Err)
            {
                // A timeout becomes a return code instead: -1, an out value of boxed 0 and the
                // timeout's message, so InicializaServer sees a non-zero result and throws that
                // message.
                p_data_out = 0;
                p_txtError = Err.Message;
                return -1;

            }
            catch (Exception Err)
            {
                throw new COMException(Err.Message);
            }
        }

        /// <summary>
        /// DBNull input is sent as {""}, other input must be object[] (this cast is outside the
        /// try), and the service's result code and output array are passed back.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {

            object[] Parametros;


            if (pDataIN is DBNull)
            {
                Parametros = new object[1];
                Parametros[0] = "";
            }
            else
                Parametros = (object[])pDataIN;


            try
            {
                object[] AppServidor_Resp;
                int P_Result = channel.Generic(Parametros, out AppServidor_Resp);
                pDataOUT = AppServidor_Resp;
                return P_Result;
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                // No reconnect here; the COMException carries the type name and the fixed
                // inactivity text.
                throw new COMException(Err.GetType().FullName + Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + Message);

            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + Err.Message);
            }

        }

        /// <summary>
        /// Returns the server's DateTime; transport failures and timeouts both surface as the
        /// exception type name, two spaces and the fixed inactivity text.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return channel.BuscarFechaServidor();
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Err.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                channel.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Err.Message);
            }
        }

        /// <summary>
        /// The cast is inside the try, so a non-array argument surfaces as a COMException naming
        /// InvalidCastException; the output array is handed back as a plain object for COM.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] Parametros = (object[])pArrPrograma;
                object[] AppServidor_Resp;
                channel.BuscarPathProgramaArreglo(Parametros, pStParams, pStTipUsua, pStCodUsua, out AppServidor_Resp);
                pDataOUT = AppServidor_Resp;
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Err.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Same cast rule as above; the service's integer result is returned unchanged.
                object[] Parametros = (object[])pDataIN;
                return channel.GenerarRMT(Parametros);
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Err.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] Parametros = (object[])pDataIN;
                channel.AsignaEmpresa(Parametros);
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Err.Message);
            }
        }

        /// <summary>
        /// Returns the service's result code with its output array and error text; as with the
        /// methods since Generic, there is no reconnect on transport failure.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] Parametros = (object[])pDataIN;
                object[] AppServidor_Resp;
                int P_Result = channel.EjecutarSQL(Parametros, out AppServidor_Resp, out pStError);
                pDataOUT = AppServidor_Resp;
                return P_Result;
            }
            catch (FaultException Err)
            {
                throw new COMException(Err.Message);
            }
            catch (CommunicationException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Message);
            }
            catch (Exception Err)
            {
                throw new COMException(Err.GetType().FullName + "  " + Err.Message);
            }
        }
    }
}
#pragma warning restore 0618
