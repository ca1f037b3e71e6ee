using System;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using Beltaro.BlocoX.Transmissao.PriviNia.Interfaces;
using Beltaro.BlocoX.Transmissao.PriviNia.TiposDeArquivoBlocoX;

namespace BlocoX
{
    /// <summary>
    /// The point-of-sale program's part: BlocoX.exe reducaoz|estoque arquivo.xml aaaa-mm-dd cnpj http://endereco/
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var xml = File.ReadAllText(args[1]);
            var data = DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            IBlocoX blocoX = args[0] == "estoque" ? new Estoque(xml, data) : (IBlocoX)new ReducaoZ(xml, data);

            blocoX.AtualizarEnderecoWebService(new EndpointAddress(args[4]));
            blocoX.XmlEnvio = blocoX.AssinarXml();
            Console.WriteLine("AssinarXml: " + blocoX.XmlEnvio.Length + " caracteres assinados");
            blocoX.GravarArquivoNoDisco(blocoX.XmlEnvio);
            Console.WriteLine("GravarArquivoNoDisco: " + Path.GetTempPath());
            Console.WriteLine("ValidarArquivo: " + blocoX.ValidarArquivo());
            var zip = blocoX.ZiparXml();
            Console.WriteLine("ZiparXml: " + zip.Length + " bytes");
            var resposta = blocoX.EnviarArquivo(args[3], zip);
            Console.WriteLine("EnviarArquivo: " + resposta);
            blocoX.ConvertResponseToProperty(resposta);
            var consulta = blocoX.ConsultarArquivo(blocoX.Recibo);
            Console.WriteLine("ConsultarArquivo: " + consulta);
            blocoX.ConvertResponseToProperty(consulta);
            Console.WriteLine("Recibo: " + blocoX.Recibo);
            Console.WriteLine("Mensagem: " + blocoX.Mensagem);
            Console.WriteLine("Status: " + blocoX.Status);
        }
    }
}
