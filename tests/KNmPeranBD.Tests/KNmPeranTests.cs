/*
 * Runs the KNmPeran client against the KNmPeranWCF service hosted in this process over net.tcp on
 * a free loopback port. xUnit builds a new instance of the class for each test, so each test opens
 * its own host and aborts it in Dispose. Conectar only points a client at that host, while Entrar
 * also logs in as "ana", which the service needs before every call except ProgramLogin and
 * BuscarFechaServidor. The tests check values that the service derives from its own input, that
 * service faults arrive as COMException carrying the fault message, and how clients behave once
 * the host is aborted or reopened.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmPeranBD;
using Xunit;

namespace KNmPeranBD.Tests
{
    public class KNmPeranTests : IDisposable
    {
        readonly int gPuerto;
        ServiceHost gHost;

        public KNmPeranTests()
        {
            // Port 0 makes the system pick a free port. The listener is stopped straight away so
            // the host can bind that port.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            gPuerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            // The service keeps its records in a static dictionary shared by every host in the
            // process. That is why each test uses its own provider name, so its counts start from
            // zero.
            gHost = KNmPeranWCF.KNmPeranWCF.Abrir(gPuerto);
        }

        public void Dispose()
        {
            // Abort drops open sessions at once instead of waiting for them to close.
            gHost.Abort();
        }

        KNmPeran Conectar()
        {
            var peran = new KNmPeran();
            peran.Set_Appserver("localhost", gPuerto.ToString());
            return peran;
        }

        KNmPeran Entrar()
        {
            var peran = Conectar();
            object datos;
            string error;
            Assert.Equal(0, peran.ProgramLogin(new object[] { "ana" }, out datos, out error));
            return peran;
        }

        [Fact]
        public void ProgramLogin_DevuelveElUsuarioOElError()
        {
            object datos;
            string error;
            Assert.Equal(0, Conectar().ProgramLogin(new object[] { "ana" }, out datos, out error));
            Assert.Equal(new object[] { "ana" }, (object[])datos);
            Assert.Equal(1, Conectar().ProgramLogin(new object[] { "" }, out datos, out error));
            Assert.Equal("Usuario no válido", error);
            // This client logs in, and then its host is aborted. ProgramLogin is expected to
            // report the lost connection as code 1 rather than throw.
            var sinServidor = Entrar();
            gHost.Abort();
            Assert.Equal(1, sinServidor.ProgramLogin(new object[] { "ana" }, out datos, out error));
        }
    
        [Fact]
        public void AS_ApplyUpdatesYAS_GetRecords_GuardanYLeenLosRegistros()
        {
            var peran = Entrar();
            object propietario = null, parametros = DBNull.Value;
            int errores, leidos;
            // The service returns null for an update, and the client is expected to hand back
            // DBNull.Value instead.
            Assert.Equal(DBNull.Value, peran.AS_ApplyUpdates("clientes", "1;Pérez", 0, out errores, ref propietario));
            peran.AS_ApplyUpdates("clientes", "2;Gómez", 0, out errores, ref propietario);
            Assert.Equal(0, errores);
            Assert.Equal("1;Pérez\n2;Gómez", peran.AS_GetRecords("clientes", -1, out leidos, 0, null, ref parametros, ref propietario));
            Assert.Equal(2, leidos);
            // Params sent as DBNull.Value are expected to come back as an empty string.
            Assert.Equal("", parametros);
            Assert.Contains("clientes", ((string)peran.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void AS_GetParamsAS_ExecuteYAS_RowRequest_DevuelvenLasRespuestasDelServidor()
        {
            var peran = Entrar();
            object propietario = null, parametros = null;
            peran.AS_Execute("cargos", "insert", ref parametros, ref propietario);
            // AS_Execute stores the command text as a record and returns the provider's record
            // count in Params, so one insert gives 1. AS_GetParams then reads the same count.
            Assert.Equal(1, parametros);
            Assert.Equal(1, peran.AS_GetParams("cargos", ref propietario));
            Assert.Equal("fila", peran.AS_RowRequest("cargos", "fila", 0, ref propietario));
        }

        [Fact]
        public void AS_DataRequestYGeneric_EnvianDBNullComoVacioYElArregloEntero()
        {
            var peran = Entrar();
            object salida;
            // DBNull.Value reaches the service as a one-element array holding "". DataRequest
            // joins it to "", and Generic returns its length 1 and echoes it.
            Assert.Equal("", peran.AS_DataRequest("datos", DBNull.Value));
            Assert.Equal("a,b", peran.AS_DataRequest("datos", new object[] { "a", "b" }));
            Assert.Equal(1, peran.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, (object[])salida);
            Assert.Equal(2, peran.Generic(new object[] { "x", 7 }, out salida));
            Assert.Equal(new object[] { "x", 7 }, (object[])salida);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            // The service runs on the same machine. The one-minute margin on each side only
            // absorbs the time the call takes.
            Assert.InRange(Entrar().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasAsignaEmpresaGenerarRMTYBuscarPathProgramaArreglo_LleganAlServidor()
        {
            var peran = Entrar();
            var consola = Console.Out;
            var salida = new StringWriter();
            // The service writes to the console in this process, so redirecting it captures those
            // lines. The finally block restores the real console even if a call fails.
            Console.SetOut(salida);
            try
            {
                peran.ActualizarSalidas("NM001");
                peran.AsignaEmpresa(new object[] { "420" });
            }
            finally
            {
                Console.SetOut(consola);
            }
            Assert.Contains("NM001", salida.ToString());
            Assert.Contains("420", salida.ToString());
            Assert.Equal(2, peran.GenerarRMT(new object[] { "a", "b" }));
            object paths;
            peran.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p=1", "A", "ana", out paths);
            // The service builds each path as type/user/program?params, for example
            // "A/ana/NM001?p=1".
            Assert.Equal(new object[] { "A/ana/NM001?p=1", "A/ana/NM002?p=1" }, (object[])paths);
            // An empty program code makes the service throw a FaultException, which is expected to
            // surface as a COMException with the same message.
            Assert.Equal("Programa no válido", Assert.Throws<COMException>(() => peran.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void EjecutarSQL_DevuelveLasFilasOElError()
        {
            var peran = Entrar();
            object filas;
            string error;
            Assert.Equal(0, peran.EjecutarSQL(new object[] { "select 1" }, out filas, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])filas);
            Assert.Equal(1, peran.EjecutarSQL(new object[] { "" }, out filas, out error));
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void FallaDelServidor_SeVuelveCOMExceptionConSuMensaje()
        {
            // A client that has not logged in hits the session check in the service.
            Assert.Equal("Sesión no iniciada", Assert.Throws<COMException>(() => Conectar().AS_GetProviderNames()).Message);
        }

        [Fact]
        public void ConexionPerdida_AS_GetRecordsSeReconectaYGenericNo()
        {
            KNmPeran primero = Entrar(), segundo = Entrar();
            gHost.Abort();
            // The new host reuses the same port, so both clients are left with channels to a host
            // that no longer exists.
            gHost = KNmPeranWCF.KNmPeranWCF.Abrir(gPuerto);
            object propietario = null, parametros = DBNull.Value, salida;
            int leidos;
            // The first client is expected to recover on the new host. Because the service checks
            // the login on each session, the read only succeeds if the client reconnects with a
            // logged-in session. "perdida" has no records, so the result is empty.
            Assert.Equal("", primero.AS_GetRecords("perdida", -1, out leidos, 0, null, ref parametros, ref propietario));
            // The second client gets no such recovery: Generic is expected to fail with a
            // COMException.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => segundo.Generic(new object[] { "x" }, out salida)).Message);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            var peran = Entrar();
            peran.Dispose();
            // After Dispose, even a call that needs no login is expected to fail with a
            // COMException.
            Assert.Throws<COMException>(() => peran.BuscarFechaServidor());
        }
    }
}
