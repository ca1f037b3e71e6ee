// Stand-in for the Bloco X reception web service (RecepcaoSoap: SOAP 1.1 over HTTP, namespace http://tempuri.org/).
// Validates enveloped signatures, receives zipped files, keeps receipts in memory and answers their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace BlocoXService
{
    public class ServicoBlocoX : IDisposable
    {
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Tuple<int, string>> recibos = new Dictionary<string, Tuple<int, string>>();
        int ultimoRecibo;

        public static void Main(string[] args)
        {
            if (args[0] == "certificado")
            {
                CertificadoTeste.Garantir();
                return;
            }
            Start(int.Parse(args[0]));
            Console.WriteLine("Bloco X stand-in em http://127.0.0.1:" + args[0] + "/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static ServicoBlocoX Start(int porta)
        {
            var servico = new ServicoBlocoX();
            servico.listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            servico.listener.Start();
            servico.listener.BeginGetContext(servico.Atender, null);
            return servico;
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Atender(IAsyncResult resultado)
        {
            HttpListenerContext contexto;
            try
            {
                contexto = listener.EndGetContext(resultado);
                listener.BeginGetContext(Atender, null);
            }
            catch (Exception)
            {
                return; // closed
            }
            string resposta;
            var xml = new XmlDocument();
            try
            {
                xml.Load(contexto.Request.InputStream);
                var operacao = (XmlElement)xml.GetElementsByTagName("Body", Soap)[0].FirstChild;
                resposta = Responder(operacao.LocalName, p => operacao.GetElementsByTagName(p)[0]?.InnerText);
                resposta = "<" + operacao.LocalName + "Response xmlns=\"http://tempuri.org/\"><" + operacao.LocalName + "Result>" +
                           SecurityElement.Escape(resposta) + "</" + operacao.LocalName + "Result></" + operacao.LocalName + "Response>";
            }
            catch (Exception ex)
            {
                contexto.Response.StatusCode = 500;
                resposta = "<s:Fault><faultcode>s:Client</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></s:Fault>";
            }
            var bytes = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"" + Soap + "\"><s:Body>" + resposta + "</s:Body></s:Envelope>");
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        string Responder(string operacao, Func<string, string> parametro)
        {
            switch (operacao)
            {
                case "ValidarReducaoZ":
                case "ValidarEstoque":
                    var erro = VerificarXml(parametro("xml"));
                    return erro == null ? "SUCESSO: XML válido, assinatura conferida" : "XML INVÁLIDO: " + erro;
                case "EnviarReducaoZ":
                case "EnviarEstoque":
                    var motivo = VerificarArquivo(parametro("cnpj"), Convert.FromBase64String(parametro("arquivo") ?? ""));
                    lock (recibos)
                    {
                        var recibo = (++ultimoRecibo).ToString("D12");
                        recibos[recibo] = motivo == null
                            ? Tuple.Create(2, "Arquivo " + operacao.Substring(6) + " processado com sucesso")
                            : Tuple.Create(9, "Arquivo rejeitado: " + motivo);
                        return RespostaXml(recibo, recibos[recibo]);
                    }
                case "Consultar":
                    var numero = parametro("recibo") ?? "";
                    lock (recibos)
                        return recibos.ContainsKey(numero)
                            ? RespostaXml(numero, recibos[numero])
                            : RespostaXml("", Tuple.Create(9, "Recibo " + numero + " não encontrado"));
            }
            throw new InvalidOperationException("Operação desconhecida: " + operacao);
        }

        static string RespostaXml(string recibo, Tuple<int, string> estado)
        {
            return "<Resposta><Recibo>" + recibo + "</Recibo><Mensagem>" + SecurityElement.Escape(estado.Item2) +
                   "</Mensagem><EstadoProcessamentoCodigo>" + estado.Item1 + "</EstadoProcessamentoCodigo></Resposta>";
        }

        static string VerificarArquivo(string cnpj, byte[] zip)
        {
            if (cnpj == null || cnpj.Length != 14 || !cnpj.All(char.IsDigit))
                return "CNPJ " + cnpj + " deve ter 14 dígitos";
            try
            {
                using (var arquivo = new ZipArchive(new MemoryStream(zip)))
                {
                    if (arquivo.Entries.Count != 1)
                        return "o arquivo compactado deve conter um único XML";
                    using (var leitor = new StreamReader(arquivo.Entries[0].Open()))
                        return VerificarXml(leitor.ReadToEnd());
                }
            }
            catch (InvalidDataException ex)
            {
                return "arquivo compactado inválido (" + ex.Message + ")";
            }
        }

        /// <summary>Returns null when the XML is well formed and its enveloped signature checks, else the reason.</summary>
        static string VerificarXml(string conteudo)
        {
            var xml = new XmlDocument { PreserveWhitespace = true };
            try
            {
                xml.LoadXml(conteudo ?? "");
            }
            catch (XmlException ex)
            {
                return "XML mal formado (" + ex.Message + ")";
            }
            var assinaturas = xml.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (assinaturas.Count != 1)
                return "o XML deve ter uma assinatura";
            var assinado = new SignedXml(xml);
            assinado.LoadXml((XmlElement)assinaturas[0]);
            return assinado.CheckSignature() ? null : "a assinatura não confere com o conteúdo";
        }
    }
}
