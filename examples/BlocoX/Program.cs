/*
 * Runs one Bloco X transmission from the command line. It reads the XML and the date, picks the
 * file kind and loads the store's parameters from the database. It then signs, saves, validates,
 * zips, sends and queries the file, printing each step. The steps pass their results along through
 * the blocoX object's properties.
 */
using System;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using Beltaro.BlocoX.Transmissao.PriviNia.DTOs;
using Beltaro.BlocoX.Transmissao.PriviNia.Interfaces;
using Beltaro.BlocoX.Transmissao.PriviNia.Repository;
using Beltaro.BlocoX.Transmissao.PriviNia.TiposDeArquivoBlocoX;

namespace BlocoX
{
    /// <summary>
    /// The point-of-sale program's part: BlocoX.exe reducaoz|estoque arquivo.xml aaaa-mm-dd codigoFilial "connection string"
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // args[1] is a file path. With fewer than five arguments, indexing args throws
            // IndexOutOfRangeException.
            var xml = File.ReadAllText(args[1]);
            // The date must be exactly a four-digit year, month and day separated by dashes;
            // anything else throws FormatException.
            var data = DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            // Any first argument other than "estoque" selects ReducaoZ.
            var config = new ParametrosConfigBlocoX
            {
                BlocoX = args[0] == "estoque" ? new Estoque(xml, data) : (IBlocoX)new ReducaoZ(xml, data),
                CodigoFilial = args[3],
                ConnectionString = args[4]
            };
            var blocoX = config.BlocoX;
            var parametros = ParametrosBlocoXRepository.BuscarParametrosBlocoX(config.CodigoFilial, config.ConnectionString);
            // A null Cnpj is treated as no Bloco X parameters for the store, and the program exits
            // with code 1.
            if (parametros.Cnpj == null)
            {
                Console.WriteLine("Nenhum parâmetro do Bloco X encontrado para a loja " + config.CodigoFilial);
                return 1;
            }
            Console.WriteLine("BuscarParametrosBlocoX: CNPJ " + parametros.Cnpj + ", " + parametros.UrlConsulta);

            // The endpoint comes from the store's UrlConsulta and is set before any of the service
            // calls below.
            blocoX.AtualizarEnderecoWebService(new EndpointAddress(parametros.UrlConsulta));
            // The signed XML is stored back into XmlEnvio, so the file written next holds the
            // signed text.
            blocoX.XmlEnvio = blocoX.AssinarXml();
            Console.WriteLine("AssinarXml: " + blocoX.XmlEnvio.Length + " caracteres assinados");
            blocoX.GravarArquivoNoDisco(blocoX.XmlEnvio);
            Console.WriteLine("GravarArquivoNoDisco: " + Path.GetTempPath());
            // The validation result is only printed; zipping and sending go ahead whatever it
            // returns.
            Console.WriteLine("ValidarArquivo: " + blocoX.ValidarArquivo());
            var zip = blocoX.ZiparXml();
            Console.WriteLine("ZiparXml: " + zip.Length + " bytes");
            var resposta = blocoX.EnviarArquivo(parametros.Cnpj, zip);
            Console.WriteLine("EnviarArquivo: " + resposta);
            // Parsing the send reply sets Recibo, which the query uses. The query reply is then
            // parsed the same way before Recibo, Mensagem and Status are printed.
            blocoX.ConvertResponseToProperty(resposta);
            var consulta = blocoX.ConsultarArquivo(blocoX.Recibo);
            Console.WriteLine("ConsultarArquivo: " + consulta);
            blocoX.ConvertResponseToProperty(consulta);
            Console.WriteLine("Recibo: " + blocoX.Recibo);
            Console.WriteLine("Mensagem: " + blocoX.Mensagem);
            Console.WriteLine("Status: " + blocoX.Status);
            return 0;
        }
    }
}
