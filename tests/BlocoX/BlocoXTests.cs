/*
 * Runs the full transmission flow for ReducaoZ and Estoque files against a ServicoBlocoX service
 * on a loopback port, then checks the Recibo, Mensagem and Status each object takes from the
 * answers. ServicoBlocoXFixture starts the service once for the whole class, gives BlocoXTests its
 * address through the xUnit class fixture, and disposes it at the end. Transmitir fixes the call
 * order: address, signing, writing to disk, validation, sending the zipped file, then querying by
 * the receipt that the send answer filled in.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Beltaro.BlocoX.Transmissao.PriviNia.Interfaces;
using Beltaro.BlocoX.Transmissao.PriviNia.TiposDeArquivoBlocoX;
using BlocoXService;
using Xunit;

namespace Beltaro.Tests.BlocoX
{
    public class ServicoBlocoXFixture : IDisposable
    {
        public readonly ServicoBlocoX Servico;
        public readonly EndpointAddress Endereco;

        public ServicoBlocoXFixture()
        {
            CertificadoTeste.Garantir();
            // Binding to port 0 lets the OS choose a free port. The listener is stopped right away
            // so that the service can bind that number.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            var porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            Servico = ServicoBlocoX.Start(porta);
            Endereco = new EndpointAddress("http://127.0.0.1:" + porta + "/");
        }

        public void Dispose() => Servico.Dispose();
    }

    public class BlocoXTests : IClassFixture<ServicoBlocoXFixture>
    {
        const string Cnpj = "12345678000195";
        readonly EndpointAddress endereco;

        public BlocoXTests(ServicoBlocoXFixture fixture) => endereco = fixture.Endereco;

        /// <summary>The flow in the order the point-of-sale program runs it; returns the validation answer.</summary>
        string Transmitir(IBlocoX blocoX, string cnpj)
        {
            blocoX.AtualizarEnderecoWebService(endereco);
            // The signed text is stored back in XmlEnvio, so the disk write below gets the signed
            // XML. ZiparXml packs the file that was written, as the Estoque test shows.
            blocoX.XmlEnvio = blocoX.AssinarXml();
            blocoX.GravarArquivoNoDisco(blocoX.XmlEnvio);
            // The validation answer is returned instead of being converted, so Status after
            // Transmitir comes only from the send and query answers.
            var validacao = blocoX.ValidarArquivo();
            blocoX.ConvertResponseToProperty(blocoX.EnviarArquivo(cnpj, blocoX.ZiparXml()));
            // Recibo was set by converting the send answer on the line above. The query answer is
            // then converted the same way.
            blocoX.ConvertResponseToProperty(blocoX.ConsultarArquivo(blocoX.Recibo));
            return validacao;
        }

        [Fact]
        public void ReducaoZ_AssinadaEnviadaEConsultada()
        {
            var reducaoZ = new ReducaoZ("<ReducaoZ><CRZ>312</CRZ></ReducaoZ>", new DateTime(2024, 3, 17));

            Assert.StartsWith("SUCESSO", Transmitir(reducaoZ, Cnpj));
            Assert.NotEmpty(reducaoZ.Recibo);
            Assert.Equal(StatusRetornoBlocoX.Sucesso, reducaoZ.Status);
        }

        [Fact]
        public void Estoque_AssinadoEnviadoEConsultado()
        {
            var estoque = new Estoque("<Estoque><Produto>CAMISETA</Produto></Estoque>", new DateTime(2024, 2, 17));

            Assert.StartsWith("SUCESSO", Transmitir(estoque, Cnpj));
            Assert.NotEmpty(estoque.Recibo);
            Assert.Equal(StatusRetornoBlocoX.Sucesso, estoque.Status);

            // Not transmitted: the file written is still the one zipped.
            var xml = "<Estoque><Id>" + Guid.NewGuid() + "</Id></Estoque>";
            // A fresh Guid makes this content unique, so the zip can only match if it holds the
            // file just written. Single also checks that there is exactly one entry.
            var naoTransmitido = new Estoque(xml, new DateTime(2024, 2, 17), false);
            naoTransmitido.GravarArquivoNoDisco(xml);
            using (var zip = new ZipArchive(new MemoryStream(naoTransmitido.ZiparXml())))
            using (var leitor = new StreamReader(zip.Entries.Single().Open()))
                Assert.Equal(xml, leitor.ReadToEnd());
        }

        [Fact]
        public void Estoque_PeriodoEOMesDaReferencia()
        {
            // The time of day is dropped and the period covers the whole reference month, so a
            // leap-year February ends on the 29th.
            var estoque = new Estoque("<Estoque/>", new DateTime(2024, 2, 17, 15, 30, 0));

            Assert.Equal(new DateTime(2024, 2, 1), estoque.DataInicial);
            Assert.Equal(new DateTime(2024, 2, 29), estoque.DataFinal);
        }

        [Fact]
        public void CnpjSemQuatorzeDigitos_TerminaEmErroComAMensagemDoServico()
        {
            var reducaoZ = new ReducaoZ("<ReducaoZ><CRZ>313</CRZ></ReducaoZ>", new DateTime(2024, 3, 18));

            // The seven-digit CNPJ still goes through the whole flow, and the error text is read
            // from the service's answer.
            Transmitir(reducaoZ, "1234567");

            Assert.Equal(StatusRetornoBlocoX.Erro, reducaoZ.Status);
            Assert.Contains("14 dígitos", reducaoZ.Mensagem);
        }

        [Fact]
        public void ReciboDesconhecido_Erro()
        {
            var estoque = new Estoque("<Estoque/>", DateTime.Today);
            estoque.AtualizarEnderecoWebService(endereco);

            // Only the query is made, with a receipt the service never issued, so no signing or
            // sending is needed first.
            estoque.ConvertResponseToProperty(estoque.ConsultarArquivo("999999"));

            Assert.Equal(StatusRetornoBlocoX.Erro, estoque.Status);
            Assert.Contains("não encontrado", estoque.Mensagem);
        }

        [Fact]
        public void ConvertResponseToProperty_XmlOuTexto()
        {
            // Both file types are checked through IBlocoX with empty XML, because the parsing
            // rules are exercised with no transmission.
            foreach (IBlocoX blocoX in new IBlocoX[] { new ReducaoZ("", DateTime.Today), new Estoque("", DateTime.Today) })
            {
                // The XML form: Recibo is trimmed of its spaces, and EstadoProcessamentoCodigo 1
                // maps to EmProcessamento.
                blocoX.ConvertResponseToProperty("<R><Recibo> 42 </Recibo><Mensagem>ok</Mensagem><EstadoProcessamentoCodigo>1</EstadoProcessamentoCodigo></R>");
                Assert.Equal("42", blocoX.Recibo);
                Assert.Equal("ok", blocoX.Mensagem);
                Assert.Equal(StatusRetornoBlocoX.EmProcessamento, blocoX.Status);

                // The plain-text form: this text gives Erro, SUCESSO gives Sucesso, and text it
                // does not recognise throws a plain Exception.
                blocoX.ConvertResponseToProperty("XML INVÁLIDO: sem assinatura");
                Assert.Equal(StatusRetornoBlocoX.Erro, blocoX.Status);
                blocoX.ConvertResponseToProperty("SUCESSO");
                Assert.Equal(StatusRetornoBlocoX.Sucesso, blocoX.Status);
                Assert.Throws<Exception>(() => blocoX.ConvertResponseToProperty("recebido"));
            }
        }
    }
}
