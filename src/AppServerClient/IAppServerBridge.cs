/*
 * Declares the COM interface, with a fixed id, for AppServerBridge's setup, login and service
 * calls; it takes object where the WCF contract takes object arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace AppServerClient
{
    /// <summary>
    /// The AS_ provider methods are not declared here.
    /// </summary>
    [ComVisible(true)]
    [Guid("20FF60D3-232B-4948-B1B8-2F8F9C01996B")]
    public interface IAppServerBridge
    {
        // AppServer Methods
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
