// Stand-in for the ETL load API, which can't be had here: an HTTP server on 127.0.0.1 that answers
// POST /api/CargaWebApi/SolicitaCarga. A body that is not a load configuration (not JSON, or no
// table to load) gets 400; any other is recorded and answered with {"ID": "<new id>"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public static class EtlApiStub
    {
        /// <summary>The load configurations accepted so far, by ID.</summary>
        public static readonly Dictionary<string, JObject> Cargas = new Dictionary<string, JObject>();

        public static HttpListener Start(int porta)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            listener.Start();
            listener.BeginGetContext(Atender, listener);
            return listener;
        }

        private static void Atender(IAsyncResult ar)
        {
            var listener = (HttpListener)ar.AsyncState;
            HttpListenerContext ctx;
            try { ctx = listener.EndGetContext(ar); }
            catch (Exception) { return; }
            listener.BeginGetContext(Atender, listener);

            int status = 404;
            string resposta = "";
            if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath == "/api/CargaWebApi/SolicitaCarga")
            {
                string corpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject carga = null;
                try { carga = JObject.Parse(corpo); }
                catch (Exception) { }
                var tabelas = carga == null ? null : carga["TabelasCargaSel"] as JArray;
                if (tabelas == null || tabelas.Count == 0)
                {
                    status = 400;
                    resposta = "{\"Message\":\"Nenhuma tabela para carga.\"}";
                }
                else
                {
                    string id = Guid.NewGuid().ToString();
                    lock (Cargas) Cargas[id] = carga;
                    Console.WriteLine("SolicitaCarga {0}: {1} tabela(s)", id, tabelas.Count);
                    status = 200;
                    resposta = new JObject(new JProperty("ID", id)).ToString();
                }
            }
            var bytes = Encoding.UTF8.GetBytes(resposta);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("ETL load API stand-in on http://127.0.0.1:{0}/", args[0]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
