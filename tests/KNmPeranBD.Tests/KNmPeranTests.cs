using System;
using System.Net;
using System.Net.Sockets;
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
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            gPuerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            gHost = KNmPeranWCF.KNmPeranWCF.Abrir(gPuerto);
        }

        public void Dispose()
        {
            gHost.Abort();
        }

        KNmPeran Conectar()
        {
            var peran = new KNmPeran();
            peran.Set_Appserver("localhost", gPuerto.ToString());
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
        }
    }
}
