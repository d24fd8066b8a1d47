/*
 * Drives a KAcRequi bridge from the command line. It points the bridge at the app server and logs
 * in as the given user, stopping with the service's error when ProgramLogin returns 0. It then
 * writes the remaining arguments as rows of the named provider, reads back every row (Count -1)
 * and prints them with the server's date.
 */
using KAcRequiBD;
using System;

namespace Example
{
    /// <summary>
    /// Hace la parte del cliente de escritorio: Example.exe HOST PORT USER PROVIDER ROW...
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            KAcRequi requi = new KAcRequi();
            requi.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            int code = requi.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
            if (code == 0)
            {
                Console.WriteLine("ProgramLogin: " + code + " " + error);
                return;
            }
            object owner = null;
            int errors, records;
            // Joins the arguments from index 4 to the end, so "a" "b" becomes the single packet
            // "a\nb"; with only four arguments the packet is empty.
            requi.AS_ApplyUpdates(args[3], string.Join("\n", args, 4, args.Length - 4), 0, out errors, ref owner);
            object parameters = DBNull.Value;
            Console.WriteLine(requi.AS_GetRecords(args[3], -1, out records, 0, null, ref parameters, ref owner));
            Console.WriteLine(requi.BuscarFechaServidor());
            requi.Dispose();
        }
    }
}
