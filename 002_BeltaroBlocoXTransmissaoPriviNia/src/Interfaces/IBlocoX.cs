/*
 * Declares what a Bloco X transmitter exposes: pointing the SOAP client at an address, preparing
 * the XML by zipping, signing and validating, sending it and querying by receipt. Outcomes are
 * kept in its settable properties. The file also holds the status codes a result maps to.
 */
using System;
using Beltaro.BlocoX.Transmissao.PriviNia.Service_References.WebServiceBlocoX;
using System.ServiceModel;
using System.ComponentModel;
using Beltaro.BlocoX.Transmissao.PriviNia.Enums;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Interfaces
{
    public interface IBlocoX
    {
        void AtualizarEnderecoWebService(EndpointAddress enderecoWebService);
        void GravarArquivoNoDisco(string arquivo);

        byte[] ZiparXml();
        string AssinarXml();
        string ValidarArquivo();
        string EnviarArquivo(string cnpjEmpresa, byte[] xmlZipado);
        string ConsultarArquivo(string recibo);
        void ConvertResponseToProperty(string response);

        TipoAmbienteBlocoX TipoAmbiente { get; set; }
        StatusRetornoBlocoX Status { get; set; }
        RecepcaoSoap RecepcaoArquivoBlocoX { get; set; }  
        string XmlRecibo { get; set; }
        string XmlEnvio { get; set; }
        string Mensagem { get; set; }
        string Recibo { get; set; }
        DateTime DataReferencia { get; set; }
        Boolean TransmiteArquivo { get; }
    }

    /// <summary>
    /// The numeric values are not contiguous (0, 1, 2, 9, 99), so integer casts must use exactly
    /// these numbers. The Description attributes hold the display text.
    /// </summary>
    public enum StatusRetornoBlocoX
    {
        [Description("Aguardando")]
        Aguardando = 00,
        [Description("Em Processamento")]
        EmProcessamento = 01,
        [Description("Sucesso")]
        Sucesso = 02,
        [Description("Erro")]
        Erro = 09,
        [Description("Erro Aplicação")]
        ErroAplicacao = 99
    }
}
