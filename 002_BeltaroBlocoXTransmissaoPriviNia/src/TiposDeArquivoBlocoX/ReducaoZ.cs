/*
 * Models a ReducaoZ file for the BlocoX web service, with the same IBlocoX flow as the stock file.
 * The caller sets the SOAP client through AtualizarEnderecoWebService and then signs, validates,
 * writes to the temp folder, zips, sends and queries. It sends only DataReferencia as the period
 * and names its temp file ArquivoInformacoesReduzaoZ. It reads replies with its own tag helpers
 * over XmlResponse.
 */
using System;
using System.IO;
using System.ServiceModel;
using Beltaro.BlocoX.Transmissao.PriviNia.Enums;
using Beltaro.BlocoX.Transmissao.PriviNia.Excecoes;
using Beltaro.BlocoX.Transmissao.PriviNia.Interfaces;
using Beltaro.BlocoX.Transmissao.PriviNia.Resources;
using Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX;
using Beltaro.BlocoX.Transmissao.PriviNia.Util;

namespace Beltaro.BlocoX.Transmissao.PriviNia.TiposDeArquivoBlocoX
{
    public class ReducaoZ : IBlocoX
    {

        #region Propriedades

        public DateTime DataReferencia { get; set; }


        public bool ValidaPafEcf { get; set; }

        public bool ValidaAssinatura { get; set; }
        
        public string XmlEnvio { get; set; }

        public string CertificadoDigitalArquivo { get; set; }

       /// <summary>
       /// contém o estado em que se encontra o processamento do arquivo. 
       /// </summary>
        public StatusRetornoBlocoX Status { get; set; }

        public RecepcaoSoap RecepcaoArquivoBlocoX { get; set; }

        /// <summary>
        /// Holds the last parsed reply; the private tag helpers read it, so they work only after
        /// ConvertResponseToProperty has loaded it.
        /// </summary>
        private System.Xml.XmlDocument XmlResponse { get; set; }

        public string XmlRecibo { get; set; }

        public string Mensagem { get; set; }

        public  string Recibo { get; set; }

        public bool TransmiteArquivo { get; }

       

        public TipoAmbienteBlocoX TipoAmbiente { get; set; }

        #endregion

        /// <summary>
        /// TransmiteArquivo is fixed here (default true) and decides whether the temp file name
        /// carries today's date.
        /// </summary>
        public ReducaoZ(string xml, DateTime dataGeracao, bool transmiteArquivo = true)
        {
            this.DataReferencia = dataGeracao;
            this.XmlEnvio = xml;
            TransmiteArquivo = transmiteArquivo;

        }

        /// <summary>
        /// Signs with the shared static certificate and returns the result without changing
        /// XmlEnvio.
        /// </summary>
        public string AssinarXml()
        {
            return CertificadoDigital.AssinarXml(XmlEnvio);
        }

        public string ValidarArquivo()
        {

            // Sends the unzipped XmlEnvio with both boolean options false, and also stores the raw
            // result in Mensagem.
            var request = new ValidarReducaoZRequest(new ValidarReducaoZRequestBody(false, false, XmlEnvio));
            var result = RecepcaoArquivoBlocoX.ValidarReducaoZ(request);
            this.Mensagem = result.Body.ValidarReducaoZResult;
            return result.Body.ValidarReducaoZResult;
        }

        public string EnviarArquivo(string cnpjEmpresa, byte[] xmlZipado)
        {
            // A single date, DataReferencia with any time part it holds, is sent instead of a
            // month range.
            var request = new EnviarReducaoZRequest(new EnviarReducaoZRequestBody(cnpjEmpresa, DataReferencia, xmlZipado));
            var result = RecepcaoArquivoBlocoX.EnviarReducaoZ(request);

            return result.Body.EnviarReducaoZResult;

        }

        public string ConsultarArquivo(string recibo)
        {
            var request = new ConsultarRequest(new ConsultarRequestBody(recibo));
            var result = RecepcaoArquivoBlocoX.Consultar(request);

            return result.Body.ConsultarResult;
        }

        public void AtualizarEnderecoWebService(EndpointAddress enderecoWebService)
        {
            // Creates a fresh client with a default BasicHttpBinding. RecepcaoArquivoBlocoX is
            // null until this runs or is assigned, so service calls need it first.
            RecepcaoArquivoBlocoX = new RecepcaoSoapClient(new BasicHttpBinding(), enderecoWebService);
        }

        public void ConvertResponseToProperty(string response)
        {
            try
            {
                // Properties update only when their tag exists with text, so absent tags keep
                // previous values. A non-numeric EstadoProcessamentoCodigo makes Convert throw and
                // lands in the catch.
                XmlResponse = XmlUtil.LoadXmlResponse(response);

                if (ExisteTagInformada("Mensagem") && ExisteConteudoNaTagInformada("Mensagem"))
                    Mensagem = RetornaValorDaTagInformada("Mensagem");

                if (ExisteTagInformada("Recibo") && ExisteConteudoNaTagInformada("Recibo"))
                    Recibo = RetornaValorDaTagInformada("Recibo");

                if (ExisteTagInformada("EstadoProcessamentoCodigo") && ExisteConteudoNaTagInformada("EstadoProcessamentoCodigo"))
                    Status = (StatusRetornoBlocoX)Convert.ToInt32(RetornaValorDaTagInformada("EstadoProcessamentoCodigo"));

            }
            catch (Exception ex)
            {
                // Fallback for unparsable replies: a case-insensitive INVAL/INVÁL sets Erro before
                // a case-sensitive "SUCESSO" is tried, and anything else is rethrown wrapping the
                // original.
                if (response.ToUpper().Contains("INVAL") || response.ToUpper().Contains("INVÁL"))
                    this.Status = StatusRetornoBlocoX.Erro;
                else if (response.Contains("SUCESSO"))
                    this.Status = StatusRetornoBlocoX.Sucesso;
                else
                {
                    throw new Exception("Falha ao converter resposta para propriedade.",ex);
                }
            }

        }

        public void GravarArquivoNoDisco(String arquivo)
        {
            // Named by RetornarNomeArquivo, as ZiparXml looks for it: dated with today's date (none
            // when TransmiteArquivo is false), so a same-day rewrite replaces the earlier file.
            String fullPath = Path.GetTempPath() + RetornarNomeArquivo();

            // Deleting happens outside the try, so a delete failure surfaces unwrapped; only the
            // write becomes a SaveException.
            if (File.Exists(fullPath))
                File.Delete(fullPath);

            try
            {
                File.WriteAllText(fullPath, arquivo);
            }
            catch (Exception exception)
            {
                throw new SaveException("Falha ao salvar o conteudo do xml em disco.", exception);
            }
        }

        public byte[] ZiparXml()
        {
            // Compresses by the same name GravarArquivoNoDisco used, so when TransmiteArquivo is
            // true the two must run on the same day.
            return Auxiliar.CompactarArquivo(RetornarNomeArquivo());
        }

        private string RetornarNomeArquivo()
        {
            var formato = "ArquivoInformacoesReduzaoZ{0}.xml";

            // Day 5 of month 3 gives "0503" and then the year; when not transmitting the name is
            // just ArquivoInformacoesReduzaoZ.xml.
            var dataFormatada = TransmiteArquivo ? DateTime.Now.Date.ToString("ddMMyyyy") : string.Empty;

            return string.Format(formato,dataFormatada);
        }

        private bool ExisteTagInformada(string tagName)
        {
            // True when at least one element with that name exists anywhere in the reply, at any
            // depth.
            return this.XmlResponse.GetElementsByTagName(tagName).Count > 0;
        }

        private bool ExisteConteudoNaTagInformada(string tagName)
        {
            // Reads only the first match, and indexes an empty list and throws unless
            // ExisteTagInformada returned true first.
            return !string.IsNullOrEmpty(this.XmlResponse.GetElementsByTagName(tagName)[0].InnerText);
        }

        private string RetornaValorDaTagInformada(string tagName)
        {
            // Returns the first match's text trimmed, so " 2 " converts cleanly to 2 for the
            // status cast.
            return this.XmlResponse.GetElementsByTagName(tagName)[0].InnerText.Trim();
        }
    }
}
