/*
 * Declares the COM-visible contract, under a fixed interface GUID, that COM clients use to set the
 * server address, log in and call each service operation. Arguments are typed as object so that
 * COM variants and arrays can cross the boundary.
 */
using Midas;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Security;
using System.ServiceModel.Description;
using System.ServiceModel.Security;


namespace KAcRequiBD
{
    [ComVisible(true)]
    [Guid("0E64C9B6-31B2-405C-9C9E-1FB656CC0A2A")]
    public interface IKAcRequi
    {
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
