/*
 * Calls each PromoBase method and checks the totals, ids, coupons and promotions that come back.
 * xUnit builds a new instance for every test, so every test gets a new service process read from
 * promocoes.json. Its address is published in the PRIVINIA_PROMOTION_ADDRESS environment variable.
 * Coupon state, such as used or printed, lives in that service, so one test's use of a coupon
 * cannot reach another test. Venda, Item and PinCode build the sales and print requests sent.
 * PromoUtils is also called directly, for totals and for product-id lookup.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PriviNia.Business.Promotion;
using Xunit;

namespace Beltaro.Tests.Promotion
{
    /// <summary>
    /// Each PromoBase call against a fresh promotion service stand-in per test
    /// (stubs/PromotionService with its promocoes.json), then the rules they rest on.
    /// </summary>
    public class PromotionTests : IDisposable
    {
        private readonly Stubs.PromotionService _service;
        private readonly string _address;
        /// <summary>
        /// Field initialisers run before the constructor body, so this PromoBase exists before the
        /// address variable is set for this instance.
        /// </summary>
        private readonly PromoBase _promo = new PromoBase();

        public PromotionTests()
        {
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int port = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            // promocoes.json is read from the test output folder, next to the test assembly.
            _service = Stubs.PromotionService.Start(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "promocoes.json"));
            _address = "http://127.0.0.1:" + port + "/";
            Environment.SetEnvironmentVariable("PRIVINIA_PROMOTION_ADDRESS", _address);
        }

        public void Dispose()
        {
            // Only the service is stopped. The environment variable keeps this address until the
            // next constructor overwrites it.
            _service.Stop();
        }

        private static AtendimentoEx Venda(params Item[] itens)
        {
            var venda = new AtendimentoEx { DataAtendimento = DateTime.Today, CodigoLoja = "000010" };
            foreach (Item item in itens)
                venda.AddItem(item);
            return venda;
        }

        private static Item Item(string codigoBarra, string codArtigo, decimal qtde, decimal preco, decimal desconto = 0)
        {
            return new Item { CodigoBarra = codigoBarra, CodArtigo = codArtigo, Qtde = qtde, PrecoOriginal = preco, Desconto = desconto };
        }

        private static PromotionImprimePinCode PinCode(string codigo, int idPromocao)
        {
            return new PromotionImprimePinCode { CodigoCupom = codigo, IdPromocao = idPromocao };
        }

        [Fact]
        public void GetCurrentPromosEx_TotalsLooksUpIdsAndReturnsTheCustomersPromotions()
        {
            // One item is known only by barcode and one only by article code, and the service
            // fills IdSku and IdArtigo for both. Total: 2 × 59.90 + 1 × 10 = 129.80.
            AtendimentoEx venda = _promo.GetCurrentPromosEx(Venda(Item("7890000000017", "", 2, 59.90m), Item("", "000009", 1, 10m)));

            Assert.Equal(129.80m, venda.ValorTotal);
            Assert.Equal(new[] { "1:96187:8", "2:96188:9" }, venda.ItemList.Select(i => i.SeqItem + ":" + i.IdSku + ":" + i.IdArtigo));
            Assert.True(venda.Resultado);
            Assert.Equal(new[] { 3001 }, venda.PromocaoList.Select(p => p.IdPromocao));
        }

        [Fact]
        public void GetCurrentPromosFakeEx_ReturnsTheSampleSale()
        {
            AtendimentoEx venda = _promo.GetCurrentPromosFakeEx();

            Assert.Equal(3, venda.ItemList.Length);
            Assert.Equal(125.39m, venda.PagamentoList.Single().Valor);
            Assert.Equal(new[] { 2465, 2457 }, venda.PromocaoList.Select(p => p.IdPromocao));
            Assert.Equal(96187, venda.PromocaoList[1].PrmPromocaoTipoOfertaList[0].PrmPromocaoArtigoBrindeList[0].IdSku);
        }

        [Fact]
        public void GetActivePromotionsEx_ListsTheActivePromotions()
        {
            Assert.Equal(new[] { 3001, 3002 }, _promo.GetActivePromotionsEx().Select(p => p.IdPromocao));
        }

        [Fact]
        public void GetPromocaoEx_ReturnsThePromotionWithThatId()
        {
            PrmPromocao promocao = _promo.GetPromocaoEx(3002);

            Assert.Equal("Compre R$ 300,00 e leve um brinde", promocao.DescPromocao);
            Assert.Equal(300m, promocao.PrmPromocaoTipoOfertaList[0].ValorMinimo);
        }

        [Fact]
        public void GetConsultaCupomEx_FindsAValidUnusedCoupon()
        {
            Assert.True(_promo.GetConsultaCupomEx("PIN3001A").Resultado);
        }

        [Fact]
        public void GetConsultaCupomTagEx_FindsTheCouponOfItsPromotion()
        {
            Assert.True(_promo.GetConsultaCupomTagEx(new PromotionConsultaCupom { CodigoCupom = "PIN3002A", IdPromocao = 3002 }).Resultado);
        }

        [Fact]
        public void GetUtilizaCupomEx_UsesTheCoupons()
        {
            PromocaoCupomResult retorno = _promo.GetUtilizaCupomEx(new[] { new PromotionCupom { CodigoCupom = "PIN3001A", IdPromocao = 3001 }, new PromotionCupom { CodigoCupom = "PIN3002A", IdPromocao = 3002 } });

            Assert.True(retorno.Resultado, retorno.Mensagem);
            // A used coupon no longer passes the lookup, so each use test relies on the fresh
            // service or its own code.
            Assert.False(_promo.GetConsultaCupomEx("PIN3002A").Resultado);
        }

        [Fact]
        public void GetUtilizaCupomTagEx_UsesTheCoupon()
        {
            Assert.True(_promo.GetUtilizaCupomTagEx(new PromotionCupom { CodigoCupom = "PIN3002B", IdPromocao = 3002 }).Resultado);
            Assert.False(_promo.GetConsultaCupomEx("PIN3002B").Resultado);
        }

        [Fact]
        public void GetImprimirCupomEx_PrintsTheCoupon()
        {
            Assert.True(_promo.GetImprimirCupomEx(PinCode("PIN3001A", 3001)).Resultado);
        }

        [Fact]
        public void GetReimprimirCupomEx_ReprintsOnlyAPrintedCoupon()
        {
            // PIN3001A has not been printed in this service yet, so a reprint fails until
            // GetImprimirCupomEx has run.
            Assert.False(_promo.GetReimprimirCupomEx(PinCode("PIN3001A", 3001)).Resultado);
            _promo.GetImprimirCupomEx(PinCode("PIN3001A", 3001));
            Assert.True(_promo.GetReimprimirCupomEx(PinCode("PIN3001A", 3001)).Resultado);
        }

        [Fact]
        public void CalculateTotals_SumsQuantityTimesPriceLessDiscountAndRenumbersItems()
        {
            // The discount is taken per unit: 2 × (10 − 1) + 1 × 5 = 23.
            AtendimentoEx venda = Venda(Item("a", "", 2, 10m, 1m), Item("b", "", 1, 5m));
            // A stale SeqItem of 7 shows that CalculateTotals renumbers items from 1 in list
            // order.
            venda.ItemList[0].SeqItem = 7;

            venda = new PromoUtils().CalculateTotals(venda);

            Assert.Equal(23m, venda.ValorTotal);
            Assert.Equal(new[] { 1, 2 }, venda.ItemList.Select(i => i.SeqItem));
        }

        [Fact]
        public void CheckProductId_SkipsTheServiceWhenIdsAreKnown_AndTurnsItsFailureIntoTheException()
        {
            // A barcode the service does not know makes the sale call throw a plain Exception that
            // names the barcode.
            Exception e = Assert.Throws<Exception>(() => _promo.GetCurrentPromosEx(Venda(Item("7899999999999", "", 1, 10m))));
            Assert.Contains("7899999999999", e.Message);

            AtendimentoItem[] itens = Venda(Item("x", "", 1, 1m)).ItemList;
            itens[0].IdSku = 5;
            itens[0].IdArtigo = 6;
            // With the service stopped, any call to it would fail. Getting the same array back
            // shows that CheckProductId makes no call when IdSku and IdArtigo are already set.
            _service.Stop();
            Assert.Same(itens, new PromoUtils().CheckProductId(itens, new PromotionClient(_address)));
        }

        [Fact]
        public void GetPromocaoEx_UnknownIdIsNull()
        {
            Assert.Null(_promo.GetPromocaoEx(9999));
        }

        [Fact]
        public void GetUtilizaCupomEx_ACouponUsedTwiceFails()
        {
            var cupons = new[] { new PromotionCupom { CodigoCupom = "PIN3001B", IdPromocao = 3001 } };
            Assert.True(_promo.GetUtilizaCupomEx(cupons).Resultado);
            // The same coupon list used a second time is refused.
            Assert.False(_promo.GetUtilizaCupomEx(cupons).Resultado);
        }
    }
}
