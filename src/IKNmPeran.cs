/*
 * Declares the COM-visible interface, with a fixed GUID, that KNmPeran implements for COM clients.
 * Each method is forwarded to the matching service operation. Values cross the boundary as
 * System.Object variants or out parameters, and the implementation casts them to object arrays.
 */
using Midas;

using System;
using System.Runtime.InteropServices;
namespace KNmPeranBD
{

    [ComVisible(true)]
    [Guid("8C18BF3F-613E-4F4C-A971-65FC0C40D10E")]
    public interface IKNmPeran
    {
        void Set_Appserver(string pStServidor, string pStPuerto);
        /// <summary>
        /// Returns 1 on failure, with the reason in p_txtError; InicializaServer relies on that
        /// value to decide whether to throw.
        /// </summary>
        int ProgramLogin(System.Object p_data_in, [System.Runtime.InteropServices.OutAttribute()] out System.Object p_data_out, [System.Runtime.InteropServices.OutAttribute()] out System.String p_txtError);
        int Generic(System.Object pDataIN, [System.Runtime.InteropServices.OutAttribute()] out System.Object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(System.Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, [System.Runtime.InteropServices.OutAttribute()] out System.Object pDataOUT);
        int GenerarRMT(System.Object pDataIN);
        void AsignaEmpresa(System.Object pDataIN);
        int EjecutarSQL(System.Object pDataIN, [System.Runtime.InteropServices.OutAttribute()] out System.Object pDataOUT, [System.Runtime.InteropServices.OutAttribute()] out System.String pStError);
    }
}
