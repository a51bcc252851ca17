// Does what a COM client program does with KSlCremp: Example.exe HOST PORT USER
using System;
using KSlCrempBD;

public static class Program
{
    public static void Main(string[] args)
    {
        // Disposing the client at the end of the block closes its connection to the server.
        using (var client = new KSlCremp())
        {
            client.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            // A non-zero result means the login was refused, with the reason in error, so the
            // program stops before any other call.
            int login = client.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + error);
            if (login != 0)
            {
                return;
            }

            int errorCount, recsOut;
            object ownerData = null, parameters = DBNull.Value;
            // Stores the three bytes under Clientes first, because AS_GetRecords faults on a
            // provider that holds no data.
            client.AS_ApplyUpdates("Clientes", new byte[] { 1, 2, 3 }, -1, out errorCount, ref ownerData);
            var records = (byte[])client.AS_GetRecords("Clientes", -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + BitConverter.ToString(records) + " (" + recsOut + ")");
            Console.WriteLine("BuscarFechaServidor: " + client.BuscarFechaServidor());
            // The answer lands in dataOut as an object array, which is cast for printing below.
            client.EjecutarSQL(new object[] { "SELECT * FROM Clientes" }, out dataOut, out error);
            Console.WriteLine("EjecutarSQL: " + string.Join(" | ", (object[])dataOut));
        }
    }
}
