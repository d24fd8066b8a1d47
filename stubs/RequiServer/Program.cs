// Plain stand-in for the application server behind KAcRequiBD.KAcRequi, which can't be had here.
// It hosts the IKAcRequiWCF contract on net.tcp://localhost:PORT/IKAcRequiWCF, one instance per
// session, keeps everything in memory and prints one line per call it serves. No database stands
// behind it: a provider is a named list of rows, one row a line of a data packet.
using KAcRequiBD.ServiceReference;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace RequiServer
{
    public static class Program
    {
        /// <summary>
        /// Builds the host at the address KactusDiscovery.ServiceWrapper uses for localhost.
        /// </summary>
        public static ServiceHost Host(string port)
        {
            ServiceHost host = new ServiceHost(typeof(RequiService));
            host.AddServiceEndpoint(typeof(IKAcRequiWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IKAcRequiWCF");
            return host;
        }

        public static void Main(string[] args)
        {
            ServiceHost host = Host(args[0]);
            host.Open();
            Console.WriteLine("RequiServer escuchando en " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    // Mono's dispatcher sends a fault's own message only when exception details are included.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class RequiService : IKAcRequiWCF
    {
        /// <summary>
        /// Providers shared by every session: name and rows.
        /// </summary>
        static readonly Dictionary<string, List<string>> providers = new Dictionary<string, List<string>>();

        string user;
        object company;

        /// <summary>
        /// Prints the call and, unless it is the login, refuses a session that has not logged in.
        /// </summary>
        void Serve(string call, params object[] args)
        {
            Console.WriteLine(call + " [" + user + "] " + string.Join(", ", args.Select(Show)));
            if (user == null && call != "ProgramLogin")
                throw new FaultException("La sesion no ha ingresado (ProgramLogin)");
        }

        /// <summary>
        /// An argument in the call's line; a data packet's rows stay on that line, joined by \n.
        /// </summary>
        static string Show(object value)
        {
            object[] items = value as object[];
            return items == null ? Convert.ToString(value).Replace("\n", "\\n") : "{" + string.Join(", ", items.Select(Show)) + "}";
        }

        /// <summary>
        /// The rows of a provider; an unknown one is a fault. Callers lock providers.
        /// </summary>
        static List<string> Rows(string provider)
        {
            List<string> rows;
            if (!providers.TryGetValue(provider, out rows))
                throw new FaultException("Proveedor desconocido: " + provider);
            return rows;
        }

        static void Append(string provider, IEnumerable<string> rows)
        {
            lock (providers)
            {
                if (!providers.ContainsKey(provider))
                    providers[provider] = new List<string>();
                providers[provider].AddRange(rows);
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Serve("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            Append(ProviderName, Convert.ToString(Delta).Split('\n'));
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Serve("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            lock (providers)
            {
                List<string> rows = Rows(ProviderName);
                List<string> records = Count < 0 ? rows : rows.Take(Count).ToList();
                RecsOut = records.Count;
                return string.Join("\n", records);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Serve("AS_DataRequest", ProviderName, Data);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Serve("AS_GetProviderNames");
            lock (providers)
                return string.Join("\n", providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Serve("AS_GetParams", ProviderName, OwnerData);
            lock (providers)
                return Rows(ProviderName).Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Serve("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            lock (providers)
                return Rows(ProviderName)[Convert.ToInt32(Row)];
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Serve("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            lock (providers)
                Rows(ProviderName).RemoveAll(row => row == CommandText);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Serve("ProgramLogin", (object)pDataIN);
            string code = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (code == "")
            {
                pDataOUT = new object[0];
                pStError = "El codigo de usuario es obligatorio";
                return 0;
            }
            user = code;
            pDataOUT = new object[] { user };
            pStError = "";
            return 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Serve("Generic", pDataIN);
            pDataOUT = new object[] { user, company }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Serve("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Serve("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("El codigo del programa es obligatorio");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Serve("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            string folder = Path.GetDirectoryName(typeof(RequiService).Assembly.Location);
            pDataOUT = pArrPrograma.Select(code => (object)Path.Combine(folder, code + ".exe")).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Serve("GenerarRMT", pDataIN);
            Append("RMT", pDataIN.Select(Convert.ToString));
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Serve("AsignaEmpresa", pDataIN);
            company = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Serve("EjecutarSQL", pDataIN);
            string sql = Convert.ToString(pDataIN[0]);
            if (sql == "")
            {
                pDataOUT = new object[0];
                pStError = "El texto SQL esta vacio";
                return 0;
            }
            pDataOUT = new object[] { sql, company };
            pStError = "";
            return 1;
        }
    }
}
