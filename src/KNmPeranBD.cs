/*
 * Exposes a COM object that forwards each call to an IKNmPeranWCF service channel. It turns COM
 * variants (DBNull, plain objects) into the object arrays the contract expects, and turns WCF
 * exceptions into COMException. Set_Appserver must run first, since every method uses the channel
 * it creates. ProgramLogin records its input so that InicializaServer can rebuild the channel and
 * log in again. Some methods then retry once after a CommunicationException or TimeoutException.
 * The others only report the failure. Dispose closes the channel, or aborts it if it has faulted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using KNmPeranBD.ServiceReference;


using KactusDiscovery;
using System.ServiceModel;
using System.Runtime.InteropServices;
using Midas;



using System.ServiceModel.Description;
namespace KNmPeranBD
{
    /// <summary>
    /// With AutoDual, the class's public members are exposed on a dual interface generated from the
    /// class itself. The ProgId lets script or late-bound clients create the object by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("FD3D65FF-CB59-42D0-8563-F74999538B2C")]
    [ProgId("KNmPeranBD.KNmPeran")]
    public class KNmPeran : IKNmPeran, IAppServer, IDisposable { 

        /// <summary>
        /// User-facing text appended to the exception type name when a timeout or communication
        /// failure is reported rather than retried; it asks the user to log in again.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// COM creation by ProgId or GUID needs a public parameterless constructor; the object is
        /// unusable until Set_Appserver is called.
        /// </summary>
        public KNmPeran() { }

        /// <summary>
        /// Service channel; null until Set_Appserver runs, and replaced each time it runs or
        /// InicializaServer rebuilds it. Dispose casts it to IClientChannel.
        /// </summary>
        IKNmPeranWCF com;
        /// <summary>
        /// g_data_in keeps the last input passed to ProgramLogin so it can be replayed; g_data_out
        /// receives the replayed login's output.
        /// </summary>
        private object g_data_in, g_data_out;
        /// <summary>
        /// g_Servidor and g_Puerto hold the last server and port given to Set_Appserver; g_Txterror
        /// receives the replayed login's error text.
        /// </summary>
        string g_Txterror, g_Servidor, g_Puerto;

        /// <summary>
        /// Rebuilds the channel from the stored server and port, then logs in again with the stored
        /// input. The order matters, because ProgramLogin calls through the new channel. A result
        /// of 1 becomes a COMException carrying the login's error text.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_Servidor, g_Puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }
        /// <summary>
        /// Stores the endpoint first so InicializaServer can reuse it, then takes the Channel of a
        /// ServiceWrapper built from the same server and port.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_Servidor = pStServidor; g_Puerto = pStPuerto;

            com = new ServiceWrapper<IKNmPeranWCF>(pStServidor, pStPuerto).Channel;
        }
        


                    /// <summary>
                    /// Sends the update delta and maps a null result to DBNull.Value, so the COM
                    /// caller gets a Null variant. After a communication failure or timeout, it
                    /// reconnects and repeats the call once.
                    /// </summary>
                    public Object AS_ApplyUpdates(String ProviderName, Object Delta, Int32 MaxErrors, out Int32 ErrorCount, ref Object OwnerData)
            {
                try
                {
                    var data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                    return (data == null) ? System.DBNull.Value : data;
                }
                catch (FaultException ex)
                {
                    // FaultException derives from CommunicationException, so it must be caught
                    // first. A fault reported by the service is therefore passed on as a
                    // COMException and never triggers a reconnect.
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    // The repeated call sits outside the try block, so an exception it raises
                    // leaves the method as the original WCF exception type.
                    InicializaServer();
                    var data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                    return (data == null) ? System.DBNull.Value : data;
                }
                catch (TimeoutException)
                {
                    InicializaServer();
                    var data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                    return (data == null) ? System.DBNull.Value : data;
                }
                catch (Exception Ex)
                {
                    // Example: an invalid cast yields the message "System.InvalidCastException"
                    // followed directly by the exception text, with no separator.
                    throw new COMException(Ex.GetType().FullName + Ex.Message);
                }
            }


            public Object AS_GetRecords(System.String ProviderName, System.Int32 Count, out System.Int32 RecsOut, System.Int32 Options, System.String CommandText, [System.Runtime.InteropServices.InAttribute()] ref System.Object Params, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(null)] ref System.Object OwnerData)
            {
                // The contract takes a string and an object array, so null CommandText and DBNull
                // Params are replaced by empty strings before wrapping.
                if (CommandText == null) CommandText = "";

                if (Params is DBNull) Params = "";

                object[] json;
                // An array is passed through as-is; any other value is wrapped in a one-element
                // array. Example: Params = 5 gives {5}, and DBNull gives {""}.
                if (Params is object[] && !(Params is System.DBNull))
                    json = (object[])Params;
                else
                {
                    json = new object[1];
                    json[0] = Params;
                }

                try
                {
                    var data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref json, ref OwnerData);
                    // The caller's Params comes back as an empty string, and any values the
                    // service returned in json are not copied back to it.
                    Params = "";
                    return data;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    var data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref json, ref OwnerData);
                    Params = "";
                    return data;
                }
                catch (TimeoutException)
                {
                    InicializaServer();
                    var data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref json, ref OwnerData);
                    Params = "";
                    return data;
                }
                catch (Exception Ex)
                {
                    throw new COMException(Ex.GetType().FullName + Ex.Message);
                }
            }


            /// <summary>
            /// Data must be DBNull, which becomes {""}, or an object array. Any other type fails
            /// this cast before the try block, so the error is not turned into a COMException.
            /// </summary>
            public Object AS_DataRequest(String ProviderName, Object Data)
            {
                object[] json;
                if (!(Data is System.DBNull))
                    json = (object[])Data;
                else
                {
                    json = new object[1];
                    json[0] = "";
                }
                try
                {
                    return com.AS_DataRequest(ProviderName, json);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    return com.AS_DataRequest(ProviderName, json);
                }
                catch (TimeoutException tiex)
                {
                    // Unlike AS_ApplyUpdates and AS_GetRecords, a timeout here is not retried; the
                    // caller gets the type name followed by Message.
                    throw new COMException(tiex.GetType().FullName + Message);
                }
                catch (Exception Ex)
                {
                    throw new COMException(Ex.GetType().FullName + Ex.Message);
                }
            }


            /// <summary>
            /// Reconnects and retries once only on a communication failure; a timeout is reported
            /// with Message.
            /// </summary>
            public Object AS_GetProviderNames()
            {
                try
                {
                    return com.AS_GetProviderNames();
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    return com.AS_GetProviderNames();
                }
                catch (TimeoutException tiex)
                {
                    throw new COMException(tiex.GetType().FullName + Message);
                }
                catch (Exception Ex)
                {
                    throw new COMException(Ex.GetType().FullName + Ex.Message);
                }
            }


            /// <summary>
            /// Same retry rule as AS_GetProviderNames; OwnerData is passed by reference both times.
            /// </summary>
            public Object AS_GetParams(String ProviderName, ref Object OwnerData)
            {
                try
                {
                    return com.AS_GetParams(ProviderName, ref OwnerData);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    return com.AS_GetParams(ProviderName, ref OwnerData);
                }
                catch (TimeoutException tiex)
                {
                    throw new COMException(tiex.GetType().FullName + Message);
                }
                catch (Exception Ex)
                {
                    throw new COMException(Ex.GetType().FullName + Ex.Message);
                }
            }


            /// <summary>
            /// Same retry rule as AS_GetProviderNames.
            /// </summary>
            public Object AS_RowRequest(String ProviderName, Object Row, Int32 RequestType, ref Object OwnerData)
            {
                try
                {
                    return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
                }
                catch (TimeoutException tiex)
                {
                    throw new COMException(tiex.GetType().FullName + Message);
                }
                catch (Exception Ex)
                {
                    throw new COMException(Ex.GetType().FullName + Ex.Message);
                }
            }

            /// <summary>
            /// Never reconnects: a communication failure is reported with the WCF message, and a
            /// timeout with Message.
            /// </summary>
            public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
            {
                try
                {
                    com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
                }
                catch (FaultException exrm)
                {
                    throw new COMException(exrm.Message);
                }
                catch (CommunicationException cex)
                {
                    throw new COMException(cex.Message);
                }
                catch (TimeoutException tiex)
                {
                    throw new COMException(tiex.GetType().FullName + Message);
                }
                catch (Exception Ex)
                {
                    throw new COMException(Ex.GetType().FullName + Ex.Message);
                }
            }


            /// <summary>
            /// Saves the input before calling so InicializaServer can replay it. The input must be
            /// an object array. A communication failure or timeout does not throw; it returns 1,
            /// sets p_data_out to 0 and puts the exception message in p_txtError.
            /// </summary>
            public Int32 ProgramLogin(System.Object p_data_in, [System.Runtime.InteropServices.OutAttribute()] out System.Object p_data_out, [System.Runtime.InteropServices.OutAttribute()] out System.String p_txtError)
            {
                try
                {
                    g_data_in = p_data_in;
                    object[] json;
                    int result = com.ProgramLogin((object[])p_data_in, out json, out p_txtError);
                    p_data_out = json;
                    return result;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException cex) { p_data_out = 0; p_txtError = cex.Message; return 1; }
                catch (TimeoutException tiex) { p_data_out = 0; p_txtError = tiex.Message; return 1; }
                catch (Exception Ex) { throw new COMException(Ex.Message); }
            }

            /// <summary>
            /// DBNull input becomes {""}; any other input must be an object array. Communication
            /// failures and timeouts are reported with Message and not retried.
            /// </summary>
            public Int32 Generic(System.Object pDataIN, [System.Runtime.InteropServices.OutAttribute()] out System.Object pDataOUT)
            {
                object[] json;
                if (pDataIN is System.DBNull)
                {
                    json = new object[1];
                    json[0] = "";
                }
                else
                    json = (object[])pDataIN;
                try
                {
                    object[] data;
                    int result = com.Generic(json, out data);
                    pDataOUT = data;
                    return result;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException cex) { throw new COMException(cex.GetType().FullName + Message); }
                catch (TimeoutException tiex) { throw new COMException(tiex.GetType().FullName + Message); }
                catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
            }

            /// <summary>
            /// This method and the ones after it, up to AsignaEmpresa, never reconnect. Each error
            /// text puts two spaces between the type name and the message.
            /// </summary>
            public DateTime BuscarFechaServidor()
            {
                try
                {
                    return com.BuscarFechaServidor();
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException cex) { throw new COMException(cex.GetType().FullName + "  " + Message); }
                catch (TimeoutException tiex) { throw new COMException(tiex.GetType().FullName + "  " + Message); }
                catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
            }
            public void ActualizarSalidas(string pStCodProg)
            {
                try
                {
                    com.ActualizarSalidas(pStCodProg);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException cex) { throw new COMException(cex.GetType().FullName + "  " + Message); }
                catch (TimeoutException tiex) { throw new COMException(tiex.GetType().FullName + "  " + Message); }
                catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
            }

            /// <summary>
            /// The program data must be an object array; the path data comes back through pDataOUT.
            /// </summary>
            public void BuscarPathProgramaArreglo(System.Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, [System.Runtime.InteropServices.OutAttribute()] out System.Object pDataOUT)
            {
                try
                {
                    object[] result;
                    com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out result);
                    pDataOUT = result;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException cex) { throw new COMException(cex.GetType().FullName + "  " + Message); }
                catch (TimeoutException tiex) { throw new COMException(tiex.GetType().FullName + "  " + Message); }
                catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
            }

            public Int32 GenerarRMT(System.Object pDataIN)
            {
                try
                {
                    return com.GenerarRMT((object[])pDataIN);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException cex) { throw new COMException(cex.GetType().FullName + "  " + Message); }
                catch (TimeoutException tiex) { throw new COMException(tiex.GetType().FullName + "  " + Message); }
                catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
            }
            public void AsignaEmpresa(System.Object pDataIN)
            {
                try
                {
                    com.AsignaEmpresa((object[])pDataIN);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException cex) { throw new COMException(cex.GetType().FullName + "  " + Message); }
                catch (TimeoutException tiex) { throw new COMException(tiex.GetType().FullName + "  " + Message); }
                catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
            }
            /// <summary>
            /// The input must be an object array. Like AS_ApplyUpdates, it reconnects and repeats
            /// the call once after a communication failure or timeout. The service sets pStError.
            /// </summary>
            public Int32 EjecutarSQL(System.Object pDataIN, [System.Runtime.InteropServices.OutAttribute()] out System.Object pDataOUT, [System.Runtime.InteropServices.OutAttribute()] out System.String pStError)
            {
                try
                {
                    object[] data;
                    int result = com.EjecutarSQL((object[])pDataIN, out data, out pStError);
                    pDataOUT = data;
                    return result;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException)
                {
                    InicializaServer();
                    object[] data;
                    int result = com.EjecutarSQL((object[])pDataIN, out data, out pStError);
                    pDataOUT = data;
                    return result;
                }
                catch (TimeoutException)
                {
                    InicializaServer();
                    object[] data;
                    int result = com.EjecutarSQL((object[])pDataIN, out data, out pStError);
                    pDataOUT = data;
                    return result;
                }
                catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
            }

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Does nothing if Set_Appserver was never called. A faulted WCF channel cannot be closed
        /// normally, so it is aborted; any other channel is closed.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
        }
    }
}
