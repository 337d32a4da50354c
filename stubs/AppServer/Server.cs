// Stand-in for the application server (the product's business back end, which can't be had here):
// it serves the IAppServerWcf contract over net.tcp, answering from what earlier calls stored in memory.
// Usage: mono AppServer.exe PORT USER PASSWORD
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using AppServerClient.ServiceReference;

namespace AppServer
{
    public class Server : ServiceHost
    {
        public readonly string User;
        public readonly string Password;
        public readonly Dictionary<string, List<object>> Providers = new Dictionary<string, List<object>>();

        public static Server Start(string port, string user, string password)
        {
            Server server = new Server(port, user, password);
            server.Open();
            return server;
        }

        private Server(string port, string user, string password) : base(typeof(AppServerService))
        {
            User = user;
            Password = password;
            AddServiceEndpoint(typeof(IAppServerWcf), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/");
            Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
        }

        public static void Main(string[] args)
        {
            Server server = Start(args[0], args[1], args[2]);
            Console.WriteLine("Listening on " + server.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class AppServerService : IAppServerWcf
    {
        private object company = "";

        private static Server Host
        {
            get { return (Server)OperationContext.Current.Host; }
        }

        private static List<object> Provider(string name)
        {
            List<object> records;
            if (!Host.Providers.TryGetValue(name, out records))
                Host.Providers[name] = records = new List<object>();
            return records;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Provider(ProviderName).Add(Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            List<object> records;
            if (!Host.Providers.TryGetValue(ProviderName, out records))
                throw new FaultException("Proveedor desconocido: " + ProviderName);
            string filter = Params[0].ToString();
            List<object> found = records.Where(r => r.ToString().Contains(filter)).Take(Count < 0 ? int.MaxValue : Count).ToList();
            RecsOut = found.Count;
            return string.Join(",", found);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            return string.Join(",", Host.Providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Provider(ProviderName).Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Provider(ProviderName)[Convert.ToInt32(Row)];
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            object removed = Params;
            Provider(ProviderName).RemoveAll(r => r.Equals(removed));
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (Equals(pDataIN[0], Host.User) && Equals(pDataIN[1], Host.Password))
            {
                pDataOUT = new object[] { pDataIN[0] };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Usuario o clave no válidos";
            return 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Provider("SALIDAS").Add(pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(p => (object)(pStTipUsua + "/" + p)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            company = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (string.IsNullOrEmpty((string)pDataIN[0]))
            {
                pDataOUT = new object[0];
                pStError = "Sentencia vacía";
                return 1;
            }
            pDataOUT = new object[] { company, pDataIN[0] };
            pStError = "";
            return 0;
        }
    }
}
