/*
 * Tests the ETL client: building a Request and serialising it with JsonServices, and sending it
 * with Request.Enviar to EtlApiStub on a free loopback port. It also covers the marker-file switch
 * in SendJson and writing an entry through EventViewerHelper. NovaRequest builds the shared
 * request: operation 1 for store 000010, that store in the store list, one load table per name
 * given, and a DATA_VENDA filter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Beltaro.Etl.Integration;
using Beltaro.Etl.Integration.Model;
using Beltaro.Etl.Integration.Services;
using Beltaro.Etl.Integration.Util;
using Stubs;
using Xunit;

namespace Beltaro.Tests.Etl
{
    public class EtlTests
    {
        private static Request NovaRequest(params string[] tabelas)
        {
            var request = new Request { Operacao = 1, CodigoFilial = "000010" };
            request.AddLojasVarejo(new LojasVarejo { CodigoFilial = "000010" });
            foreach (var tabela in tabelas)
                request.AddTabelasCarga(new TabelasCarga { IdEtlTipo = 1, Tabela = tabela });
            request.AddFiltroTabela(new FiltroTabela { IdEtlTipo = 1, Campo = "DATA_VENDA", Valor = "2026-12-01" });
            return request;
        }

        [Fact]
        public void GenerateJson_of_a_filled_request_holds_tables_stores_and_filters_without_sError()
        {
            var request = NovaRequest("LOJA_VENDA", "LOJA_VENDA_PRODUTO");
            // sError is set before serialising so that the last assert can show it is left out of
            // the JSON.
            request.sError = "erro anterior";
            // A second filter with accented text; the assert on it shows the characters come out
            // unescaped.
            request.AddFiltroTabela(new FiltroTabela { IdEtlTipo = 1, Campo = "CIDADE", Valor = "SÃO PAULO" });

            string json = new JsonServices().GenerateJson(request);

            Assert.Contains("\"Tabela\":\"LOJA_VENDA_PRODUTO\"", json);
            // The store list is written under TabelasFiliaisSel as an array of objects.
            Assert.Contains("\"TabelasFiliaisSel\":[{", json);
            Assert.Contains("\"Campo\":\"DATA_VENDA\"", json);
            Assert.Contains("\"Valor\":\"SÃO PAULO\"", json);
            Assert.DoesNotContain("sError", json);
        }

        [Fact]
        public void Enviar_gives_an_ID_for_an_accepted_request_and_sError_for_a_refused_one()
        {
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            int numero = ((IPEndPoint)porta.LocalEndpoint).Port;
            porta.Stop();
            var listener = EtlApiStub.Start(numero);
            try
            {
                string url = "http://127.0.0.1:" + numero;
                var aceita = NovaRequest("LOJA_VENDA");
                string retorno = aceita.Enviar(url, new JsonServices().GenerateJson(aceita));
                // An accepted request is answered with JSON carrying an ID, and EtlApiStub.Cargas
                // is keyed by that ID.
                var id = ((RetornoETL)new RetornoETL().FromJson(retorno)).ID;
                Assert.True(EtlApiStub.Cargas.ContainsKey(id));
                Assert.Null(aceita.sError);

                // With no load tables the request is refused. Enviar then returns an empty string
                // and puts the HTTP status, 400, into sError instead of throwing.
                var recusada = NovaRequest();
                Assert.Equal("", recusada.Enviar(url, new JsonServices().GenerateJson(recusada)));
                Assert.Contains("400", recusada.sError);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void SendJson_is_true_only_while_the_marker_file_exists()
        {
            string marcador = Path.Combine(Path.GetTempPath(), "Beltaro_ETL_RetornoTrue.txt");
            // Deleting first makes the false case hold even if an earlier run left the marker.
            // File.Delete does nothing when the file is absent.
            File.Delete(marcador);
            Assert.False(new JsonServices().SendJson("{}"));
            File.WriteAllText(marcador, "");
            try
            {
                Assert.True(new JsonServices().SendJson("{}"));
            }
            finally
            {
                File.Delete(marcador);
            }
        }

        [Fact]
        public void RegistrarMensagem_writes_an_event_log_entry()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid());
            // The environment variable sends event log writes to a freshly named folder, so the
            // entry read back can only come from this test. The variable is cleared in finally.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + pasta);
            try
            {
                EventViewerHelper.RegistrarMensagem("EtlTests", "mensagem de teste", EventLogEntryType.Warning);

                // The entry is read from this named log and filtered by the source given to
                // RegistrarMensagem. Single fails if the entry is missing or was written twice.
                var entrada = new EventLog("PriviNia Business Promotion").Entries.Cast<EventLogEntry>().Single(e => e.Source == "EtlTests");
                Assert.Equal("mensagem de teste", entrada.Message);
                Assert.Equal(EventLogEntryType.Warning, entrada.EntryType);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            }
        }
    }
}
