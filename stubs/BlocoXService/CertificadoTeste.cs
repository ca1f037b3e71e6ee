// Stand-in for the store's signing certificate: makes a self-signed test certificate with its private key
// in the current user's My store (FriendlyName "", as CertificadoDigital looks it up) when none is there.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace BlocoXService
{
    public static class CertificadoTeste
    {
        public static void Garantir()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            if (!store.Certificates.OfType<X509Certificate2>().Any(c => c.FriendlyName == "" && c.HasPrivateKey))
            {
                var chave = new RSACryptoServiceProvider(2048);
                var construtor = new Mono.Security.X509.X509CertificateBuilder(3)
                {
                    SerialNumber = Guid.NewGuid().ToByteArray(),
                    IssuerName = "CN=Certificado de teste Bloco X",
                    SubjectName = "CN=Certificado de teste Bloco X",
                    NotBefore = DateTime.UtcNow.AddDays(-1),
                    NotAfter = DateTime.UtcNow.AddYears(1),
                    SubjectPublicKey = chave,
                    Hash = "SHA256"
                };
                var certificado = construtor.Sign(chave);
                // Mono's store finds a certificate's private key in the key container named after its hash.
                var container = BitConverter.ToString(new Mono.Security.X509.X509Certificate(certificado).Hash).Replace("-", "");
                var persistida = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = container });
                persistida.ImportParameters(chave.ExportParameters(true));
                persistida.PersistKeyInCsp = true;
                store.Add(new X509Certificate2(certificado));
            }
            store.Close();
        }
    }
}
