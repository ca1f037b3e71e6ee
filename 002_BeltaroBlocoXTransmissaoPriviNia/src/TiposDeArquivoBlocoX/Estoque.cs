/*
 * Models a stock file sent to the BlocoX web service under the IBlocoX contract. A caller builds
 * it with the XML and a reference date, and points RecepcaoArquivoBlocoX at an endpoint through
 * AtualizarEnderecoWebService. That client must exist before ValidarArquivo, EnviarArquivo or
 * ConsultarArquivo run. GravarArquivoNoDisco writes the XML to the temp folder and ZiparXml
 * compresses it, both through the name from RetornarNomeArquivo. ConvertResponseToProperty reads
 * the service's reply into Mensagem, Recibo and Status.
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
    public class Estoque : IBlocoX
    {
        /// <summary>
        /// Backing fields are recomputed on every read of DataInicial and DataFinal and hold only
        /// the last computed value.
        /// </summary>
        private DateTime _dataInicial;
        private DateTime _dataFinal;

        public DateTime DataReferencia { get; set; }
        public TipoAmbienteBlocoX TipoAmbiente { get; set; }
        public StatusRetornoBlocoX Status { get; set; }

        public RecepcaoSoap RecepcaoArquivoBlocoX { get; set; }

        public string XmlRecibo { get; set; }
        public string XmlEnvio { get; set; }
        public string Mensagem { get; set; }

        public bool TransmiteArquivo { get; }

        public string Recibo { get; set; }
        private System.Xml.XmlDocument XmlResponse { get; set; }
        public DateTime DataInicial
        {
            get
            {
                // First day of the reference month at midnight; a reference on day 17 of a month
                // gives day 1 of that month.
                _dataInicial = new DateTime(this.DataReferencia.Year, this.DataReferencia.Month, 1);
                return this._dataInicial;
            }
        }

        public DateTime DataFinal
        {
            get
            {
                // Last day of the same month through DaysInMonth, so February ends on day 29 in a
                // leap year and on 28 otherwise.
                this._dataFinal = new DateTime(this.DataInicial.Year, this.DataInicial.Month, DateTime.DaysInMonth(this.DataInicial.Year, this.DataInicial.Month));
                return this._dataFinal;
            }
        }

        /// <summary>
        /// transmiteArquivo is fixed here (default true); when false, the temp file name carries no
        /// date.
        /// </summary>
        public Estoque(string xml, DateTime dataGeracao, bool transmiteArquivo = true)
        {
            XmlEnvio = xml;
            DataReferencia = dataGeracao;
            TransmiteArquivo = transmiteArquivo;
        }

        public void GravarArquivoNoDisco(String arquivo)
        {
            // The file is named by RetornarNomeArquivo, as ZiparXml looks for it: today's date (none
            // when TransmiteArquivo is false), not the reference date, so two writes on one day
            // overwrite each other.
            String fullPath = Path.GetTempPath() + RetornarNomeArquivo();

            // A delete failure escapes as the raw IO exception, because only the write below is
            // wrapped in SaveException.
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
        public void AtualizarEnderecoWebService(EndpointAddress enderecoWebService)
        {
            // Builds a new SOAP client for the given address with a default BasicHttpBinding,
            // replacing any earlier client.
            RecepcaoArquivoBlocoX = new RecepcaoSoapClient(new BasicHttpBinding(), enderecoWebService);
        }

        public byte[] ZiparXml()
        {
            // Compresses the file by name, the same name GravarArquivoNoDisco wrote it under.
            return Auxiliar.CompactarArquivo(RetornarNomeArquivo());
        }

        private string RetornarNomeArquivo()
        {
            var formato = "ArquivoInformacoesEstoque{0}.xml";
            // Today's date as ddMMyyyy, so day 5 of month 3 gives "0503" and then the four-digit
            // year. Because the date is read on each call, a write and a zip that straddle
            // midnight look for different names.
            var dataFormatada = TransmiteArquivo ? DateTime.Now.Date.ToString("ddMMyyyy") : string.Empty;

            return string.Format(formato, dataFormatada);
        }

        /// <summary>
        /// Returns the signed text without storing it; XmlEnvio keeps whatever it held, and
        /// ValidarArquivo sends that.
        /// </summary>
        public string AssinarXml()
        {
            return CertificadoDigital.AssinarXml(XmlEnvio);
        }

        public string ValidarArquivo()
        {
            // Sends XmlEnvio as plain text with both boolean options false; the raw result is also
            // kept in Mensagem.
            var request = new ValidarEstoqueRequest(new ValidarEstoqueRequestBody(false, false, this.XmlEnvio));
            var result = RecepcaoArquivoBlocoX.ValidarEstoque(request);
            Mensagem = result.Body.ValidarEstoqueResult;
            return result.Body.ValidarEstoqueResult;
        }

        public string EnviarArquivo(string cnpjEmpresa, byte[] xmlZipado)
        {
            // The period sent is the whole month of DataReferencia, from DataInicial to DataFinal,
            // where ReducaoZ sends a single date.
            var request = new EnviarEstoqueRequest(new EnviarEstoqueRequestBody(cnpjEmpresa, DataInicial,DataFinal, xmlZipado));
            var result = RecepcaoArquivoBlocoX.EnviarEstoque(request);

            return result.Body.EnviarEstoqueResult;
        }

        public string ConsultarArquivo(string recibo)
        {
            // Asks the service about a receipt and returns the raw reply text.
            var request = new ConsultarRequest(new ConsultarRequestBody(recibo));
            var result = RecepcaoArquivoBlocoX.Consultar(request);

            return result.Body.ConsultarResult;
        }

        public void ConvertResponseToProperty(string response)
        {
            try
            {
                // Each property changes only when its tag exists and has text, so tags missing
                // from the reply leave earlier values in place. EstadoProcessamentoCodigo is
                // parsed as an integer and cast to the enum, so "2" becomes the member with value
                // 2; a non-numeric code throws into the catch.
                this.XmlResponse = XmlUtil.LoadXmlResponse(response);

                if (XmlUtil.ExisteTagInformada(XmlResponse, "Mensagem") &&
                    XmlUtil.ExisteConteudoNaTagInformada(XmlResponse, "Mensagem"))
                    Mensagem = XmlUtil.RetornaValorDaTagInformada(XmlResponse, "Mensagem");

                if (XmlUtil.ExisteTagInformada(XmlResponse, "Recibo") &&
                    XmlUtil.ExisteConteudoNaTagInformada(XmlResponse, "Recibo"))
                    Recibo = XmlUtil.RetornaValorDaTagInformada(XmlResponse, "Recibo");

                if (XmlUtil.ExisteTagInformada(XmlResponse, "EstadoProcessamentoCodigo") &&
                    XmlUtil.ExisteConteudoNaTagInformada(XmlResponse, "EstadoProcessamentoCodigo"))
                    Status = (StatusRetornoBlocoX)Convert.ToInt32(XmlUtil.RetornaValorDaTagInformada(XmlResponse, "EstadoProcessamentoCodigo"));
            }
            catch (Exception ex)
            {
                // Runs when the reply can't be parsed. An uppercase match on INVAL/INVÁL sets Erro
                // and is checked first, and a case-sensitive "SUCESSO" sets Sucesso. Anything else
                // is rethrown with the original exception as inner.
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
    }
}
