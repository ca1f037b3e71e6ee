/*
 * Checks that ParametrosBlocoXRepository.BuscarParametrosBlocoX returns a store's CNPJ and query
 * URL through a SQL Server connection to SqlServer.Servidor. The server is started for each test
 * on a free port over a temporary data file. That file holds three sectioned tables: stores by
 * code, their registry rows with CNPJ and state, and per-state URLs with an INATIVO flag. Dispose
 * stops the server and deletes the file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Beltaro.BlocoX.Transmissao.PriviNia.Repository;
using Xunit;

namespace Beltaro.Tests.BlocoX
{
    public class ParametrosBlocoXRepositoryTests : IDisposable
    {
        readonly string dados = Path.Combine(Path.GetTempPath(), "blocox-banco-" + Path.GetRandomFileName());
        readonly TcpListener banco;
        readonly string conexao;

        public ParametrosBlocoXRepositoryTests()
        {
            // The trailing spaces after the SC CNPJ and URLs let the first test show that values
            // come back trimmed. The inactive SC row shows that its antigo URL is not the one
            // returned.
            File.WriteAllText(dados, "[LOJAS_VAREJO]\nCODIGO_FILIAL|FILIAL\n000001|LOJA CENTRO\n000002|LOJA PORTO\n" +
                "[CADASTRO_CLI_FOR]\nNOME_CLIFOR|CGC_CPF|UF\nLOJA CENTRO|12345678000195     |SC\nLOJA PORTO|98765432000110|RS\n" +
                "[LX_CONFIG_BLOCOX]\nUF|URL_ENVIO|URL_CONSULTA|INATIVO\nSC|http://sc/envio  |http://sc/consulta  |0\n" +
                "RS|http://rs/envio|http://rs/consulta|0\nSC|http://antigo/envio|http://antigo/consulta|1\n");
            banco = SqlServer.Servidor.Start(0, dados);
            // The port was picked by the server at start, so the connection string is built from
            // the one it got.
            conexao = "Data Source=127.0.0.1," + ((IPEndPoint)banco.LocalEndpoint).Port + ";User ID=pdv;Password=pdv";
        }

        public void Dispose()
        {
            banco.Stop();
            File.Delete(dados);
        }

        [Fact]
        public void BuscarParametrosBlocoX_LojaConhecida_DaCnpjEUrlDeConsultaSemEspacos()
        {
            var parametros = ParametrosBlocoXRepository.BuscarParametrosBlocoX("000001", conexao);

            Assert.Equal("12345678000195", parametros.Cnpj);
            Assert.Equal("http://sc/consulta", parametros.UrlConsulta);
        }

        [Fact]
        public void BuscarParametrosBlocoX_LojaDesconhecida_DaDtoVazio()
        {
            // An unknown store code gives an object whose fields are null, not a null result or an
            // exception.
            var parametros = ParametrosBlocoXRepository.BuscarParametrosBlocoX("999999", conexao);

            Assert.Null(parametros.Cnpj);
            Assert.Null(parametros.UrlConsulta);
        }
    }
}
