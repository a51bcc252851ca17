// Stand-in for the application server behind IKSlCrempWCF, which is the maker's back end and can't be had.
// It answers each call from its input, in memory: it runs no SQL and keeps no database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KSlCrempBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KSlCrempWCF : IKSlCrempWCF
    {
        private class Provider { public object Data; public object Params; }

        // Providers and program exits are shared by all sessions.
        private static readonly Dictionary<string, Provider> Providers = new Dictionary<string, Provider>();
        private static readonly List<string> Salidas = new List<string>();

        private string user;
        private string company;

        public static ServiceHost Open(int port)
        {
            var host = new ServiceHost(typeof(KSlCrempWCF));
            host.AddServiceEndpoint(typeof(IKSlCrempWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/" + typeof(IKSlCrempWCF).Name);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var host = Open(int.Parse(args[0]));
            Console.WriteLine("AppServer listening on " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        private static Provider GetProvider(string name)
        {
            Provider provider;
            if (!Providers.TryGetValue(name, out provider))
            {
                Providers[name] = provider = new Provider();
            }
            return provider;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            lock (Providers) { GetProvider(ProviderName).Data = Delta; }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Provider provider;
            lock (Providers)
            {
                if (!Providers.TryGetValue(ProviderName, out provider) || provider.Data == null)
                {
                    throw new FaultException("Provider " + ProviderName + " has no data");
                }
            }
            RecsOut = 1;
            return provider.Data;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            lock (Providers) { return string.Join(",", Providers.Keys); }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            lock (Providers) { return GetProvider(ProviderName).Params; }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            lock (Providers) { GetProvider(ProviderName).Params = Params; }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string name = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            if (string.IsNullOrEmpty(name))
            {
                pDataOUT = new object[0];
                pStError = "Usuario no informado";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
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
            lock (Salidas) { Salidas.Add(pStCodProg); }
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(code => (object)(pStTipUsua + "/" + pStCodUsua + "/" + code + "?" + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            company = pDataIN[0] as string;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[] { pDataIN[0], user, company };
            pStError = "";
            return 0;
        }
    }
}
