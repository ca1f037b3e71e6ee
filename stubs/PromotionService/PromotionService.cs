// Stand-in for the promotion service that PromotionClient (part 004) calls: an HTTP server on
// 127.0.0.1 answering POST /<call> with JSON, working from a data file of promotions (PrmPromocao),
// SKUs and coupons. Coupon use and printing are kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using PriviNia.Business.Promotion;

namespace Stubs
{
    public class Cupom
    {
        public string CodigoCupom { get; set; }
        public int IdPromocao { get; set; }
        public DateTime DataValidade { get; set; }
        public bool Utilizado { get; set; }
        public bool Impresso { get; set; }
    }

    public class Dados
    {
        public PrmPromocao[] Promocoes { get; set; }
        public Sku[] Skus { get; set; }
        public List<Cupom> Cupons { get; set; }
    }

    public class PromotionService
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dados _dados;

        private PromotionService(Dados dados)
        {
            _dados = dados;
        }

        public static void Main(string[] args)
        {
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "promocoes.json");
            Start(int.Parse(args[0]), dataFile);
            Console.WriteLine("PromotionService escutando em http://127.0.0.1:" + args[0] + "/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static PromotionService Start(int port, string dataFile)
        {
            var service = new PromotionService(JsonConvert.DeserializeObject<Dados>(File.ReadAllText(dataFile)));
            service._listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            service._listener.Start();
            new System.Threading.Thread(service.Escutar) { IsBackground = true }.Start();
            return service;
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Escutar()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                int status = 200;
                string resposta;
                try
                {
                    string corpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    object resultado = Atender(ctx.Request.Url.AbsolutePath.Trim('/'), corpo);
                    if (resultado == null)
                        status = 404;
                    resposta = JsonConvert.SerializeObject(resultado);
                }
                catch (Exception e)
                {
                    status = 500;
                    resposta = JsonConvert.SerializeObject(e.Message);
                }
                Console.WriteLine("{0} {1}", ctx.Request.Url.AbsolutePath, status);
                byte[] bytes = Encoding.UTF8.GetBytes(resposta);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private object Atender(string metodo, string corpo)
        {
            switch (metodo)
            {
                case "GetProductSkuArtigo": return BuscarProdutos(JsonConvert.DeserializeObject<Product[]>(corpo));
                case "CheckPromotionsCustomer": return PromocoesCliente(JsonConvert.DeserializeObject<AtendimentoEx>(corpo));
                case "GetActivePromotions": return new ActivePromotionsResult { Promotions = Ativas().ToArray() };
                case "GetConsultaCupom": return Consultar(JsonConvert.DeserializeObject<string>(corpo), 0);
                case "GetConsultaCupomTag":
                    var consulta = JsonConvert.DeserializeObject<PromotionConsultaCupom>(corpo);
                    return Consultar(consulta.CodigoCupom, consulta.IdPromocao);
                case "UtilizaCupom": return Utilizar(JsonConvert.DeserializeObject<PromotionCupom[]>(corpo));
                case "UtilizaCupomTag": return Utilizar(new[] { JsonConvert.DeserializeObject<PromotionCupom>(corpo) });
                case "ImprimirCupom": return Imprimir(JsonConvert.DeserializeObject<PromotionImprimePinCode>(corpo), false);
                case "ReimprimirCupom": return Imprimir(JsonConvert.DeserializeObject<PromotionImprimePinCode>(corpo), true);
                default: return null;
            }
        }

        private IEnumerable<PrmPromocao> Ativas()
        {
            return _dados.Promocoes.Where(p => !p.IndicaInativo && p.DataAtivar <= DateTime.Now && DateTime.Now <= p.DataDesativar);
        }

        private PromotionProductResult BuscarProdutos(Product[] produtos)
        {
            var lista = new List<PromotionProduct>();
            foreach (Product produto in produtos)
            {
                Sku sku = _dados.Skus.FirstOrDefault(s => (produto.CodBarra != "" && s.CodigoBarra == produto.CodBarra)
                                                       || (produto.CodArtigo != "" && s.CodArtigo == produto.CodArtigo));
                if (sku == null)
                    return new PromotionProductResult { Resultado = false, Mensagem = string.Format("Produto não encontrado (item {0}, código de barra '{1}', artigo '{2}')", produto.SeqItem, produto.CodBarra, produto.CodArtigo) };
                lista.Add(new PromotionProduct { SeqItem = produto.SeqItem, IdSku = sku.IdSku, IdArtigo = sku.IdArtigo });
            }
            return new PromotionProductResult { Resultado = true, ProductList = lista.ToArray() };
        }

        private PromotionsCustomerResult PromocoesCliente(AtendimentoEx atendimento)
        {
            var promocoes = Ativas().Where(p => p.PrmPromocaoTipoOfertaList != null
                && p.PrmPromocaoTipoOfertaList.Any(o => (o.ValorMinimo ?? 0) <= atendimento.ValorTotal)).ToArray();
            return new PromotionsCustomerResult { Resultado = true, PromotionsCustomer = promocoes };
        }

        private Cupom Buscar(string codigoCupom, int idPromocao)
        {
            return _dados.Cupons.FirstOrDefault(c => c.CodigoCupom == codigoCupom && (idPromocao == 0 || c.IdPromocao == idPromocao));
        }

        private PromocaoCupomResult Consultar(string codigoCupom, int idPromocao)
        {
            Cupom cupom = Buscar(codigoCupom, idPromocao);
            if (cupom == null || cupom.Utilizado || cupom.DataValidade < DateTime.Today)
                return new PromocaoCupomResult { Resultado = false, Mensagem = "Cupom " + codigoCupom + " inexistente, vencido ou já utilizado" };
            return new PromocaoCupomResult { Resultado = true, Mensagem = string.Format("Cupom {0} da promoção {1} válido até {2:dd/MM/yyyy}", cupom.CodigoCupom, cupom.IdPromocao, cupom.DataValidade) };
        }

        private PromocaoCupomResult Utilizar(PromotionCupom[] cupons)
        {
            foreach (PromotionCupom cupom in cupons)
            {
                PromocaoCupomResult consulta = Consultar(cupom.CodigoCupom, cupom.IdPromocao);
                if (!consulta.Resultado)
                    return consulta;
            }
            foreach (PromotionCupom cupom in cupons)
                Buscar(cupom.CodigoCupom, cupom.IdPromocao).Utilizado = true;
            return new PromocaoCupomResult { Resultado = true, Mensagem = cupons.Length + " cupom(ns) utilizado(s)" };
        }

        private PromocaoCupomResult Imprimir(PromotionImprimePinCode source, bool reimpressao)
        {
            Cupom cupom = Buscar(source.CodigoCupom, source.IdPromocao);
            if (cupom == null)
                return new PromocaoCupomResult { Resultado = false, Mensagem = "Cupom " + source.CodigoCupom + " não pertence à promoção " + source.IdPromocao };
            if (reimpressao && !cupom.Impresso)
                return new PromocaoCupomResult { Resultado = false, Mensagem = "Cupom " + source.CodigoCupom + " ainda não foi impresso" };
            cupom.Impresso = true;
            return new PromocaoCupomResult { Resultado = true, Mensagem = (reimpressao ? "Cupom reimpresso: " : "Cupom impresso: ") + cupom.CodigoCupom };
        }
    }
}
