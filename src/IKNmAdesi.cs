/*
 * Declares the COM-visible contract, under a fixed GUID, that KNmAdesi exposes beside the
 * Midas.IAppServer members; it forwards each call to a WCF service.
 */
using System;
using System.Runtime.InteropServices;
namespace KNmAdesiBD
{
    [ComVisible(true), Guid("0B284EA2-75F1-4447-80AF-62BF69BF855C")]
    public interface IKNmAdesi
    {
        void Set_Appserver(string pStServidor, string pStServicio);
        /// <summary>
        /// A return of 1 means failure, with the reason in p_txtError; KNmAdesi relies on this when
        /// it replays a login.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
