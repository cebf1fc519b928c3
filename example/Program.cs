// Hace la parte del cliente Delphi: Ejemplo <servidor> <puerto> <usuario> <proveedor> [registro ...]
using System;
using KNmPeranBD;

namespace Ejemplo
{
    class Program
    {
        static int Main(string[] args)
        {
            var peran = new KNmPeran();
            peran.Set_Appserver(args[0], args[1]);
            // Both values are passed by ref below, so the calls can replace them.
            object datos, propietario = null, parametros = DBNull.Value;
            string error;
            // A result of 1 means the login failed and error holds the message. The program prints
            // it and exits with code 1.
            if (peran.ProgramLogin(new object[] { args[2] }, out datos, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            int errores, leidos;
            // Every argument from the fifth on is sent as one update to the provider named by the
            // fourth argument.
            for (int i = 4; i < args.Length; i++)
                peran.AS_ApplyUpdates(args[3], args[i], 0, out errores, ref propietario);
            // A count of -1 asks for all of the provider's records.
            var registros = peran.AS_GetRecords(args[3], -1, out leidos, 0, null, ref parametros, ref propietario);
            Console.WriteLine("Registros: " + leidos);
            Console.WriteLine(registros);
            Console.WriteLine("Proveedores: " + peran.AS_GetProviderNames());
            Console.WriteLine("Fecha del servidor: " + peran.BuscarFechaServidor());
            peran.Dispose();
            return 0;
        }
    }
}
