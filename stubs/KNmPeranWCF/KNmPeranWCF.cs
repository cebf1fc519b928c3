// Plain stand-in for the Kactus application server's KNmPeranWCF service, which can't be had here:
// it answers each call from the call's own input, keeping records in memory, so that KNmPeran can be run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmPeranBD.ServiceReference;

namespace KNmPeranWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmPeranWCF : IKNmPeranWCF
    {
        static readonly Dictionary<string, List<string>> gRegistros = new Dictionary<string, List<string>>();
        string gUsuario, gEmpresa;

        public static ServiceHost Abrir(int pPuerto)
        {
            var host = new ServiceHost(typeof(KNmPeranWCF));
            host.AddServiceEndpoint(typeof(IKNmPeranWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + pPuerto + "/KNmPeranWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Abrir(int.Parse(args[0]));
            Console.WriteLine("KNmPeranWCF escuchando en el puerto " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        void ValidarSesion()
        {
            if (gUsuario == null)
                throw new FaultException("Sesión no iniciada");
        }

        List<string> BuscarRegistros(string pProveedor)
        {
            ValidarSesion();
            lock (gRegistros)
            {
                List<string> registros;
                if (!gRegistros.TryGetValue(pProveedor, out registros))
                    gRegistros[pProveedor] = registros = new List<string>();
                return registros;
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            var usuario = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (usuario == "")
            {
                pStError = "Usuario no válido";
                return 1;
            }
            gUsuario = usuario;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            var registros = BuscarRegistros(ProviderName);
            lock (gRegistros) registros.Add(Convert.ToString(Delta));
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            var registros = BuscarRegistros(ProviderName);
            lock (gRegistros)
            {
                var leidos = Count < 0 ? registros.ToList() : registros.Take(Count).ToList();
                RecsOut = leidos.Count;
                return string.Join("\n", leidos);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            ValidarSesion();
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            ValidarSesion();
            lock (gRegistros) return string.Join(",", gRegistros.Where(p => p.Value.Count > 0).Select(p => p.Key));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            var registros = BuscarRegistros(ProviderName);
            lock (gRegistros) return registros.Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            ValidarSesion();
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            var registros = BuscarRegistros(ProviderName);
            lock (gRegistros)
            {
                registros.Add(CommandText);
                Params = registros.Count;
            }
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            ValidarSesion();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            ValidarSesion();
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Programa no válido");
            Console.WriteLine("Salida del programa " + pStCodProg + " por " + gUsuario);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            ValidarSesion();
            pDataOUT = pArrPrograma.Select(p => (object)string.Format("{0}/{1}/{2}?{3}", pStTipUsua, pStCodUsua, p, pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            ValidarSesion();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            ValidarSesion();
            gEmpresa = Convert.ToString(pDataIN[0]);
            Console.WriteLine("Empresa de " + gUsuario + ": " + gEmpresa);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            ValidarSesion();
            pDataOUT = null;
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pStError = "Sentencia vacía";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
