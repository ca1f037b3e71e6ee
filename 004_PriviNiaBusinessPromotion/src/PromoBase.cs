/*
 * Exposes the promotion operations to COM clients, each public method wrapping one PromoUtils
 * call. Every method builds a fresh PromoUtils, forwards its argument and returns the result
 * unchanged. No state is kept between calls, so the methods can be called in any order. On failure
 * each method writes the message to the event log through EventViewerHelper and throws a new
 * Exception that carries only the original message, so COM callers get a plain Exception rather
 * than the original type. GetCurrentPromosFakeEx is the one method that does not call PromoUtils:
 * it returns a fixed attendance with items, a payment and two promotions.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Beltaro.Etl.Integration.Util;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// AutoDual generates a class interface with both dispatch and vtable entries for the public
    /// members, so late-bound and early-bound COM callers can both reach the Ex methods.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromoBase : IDisposable
    {

        /// <summary>
        /// Logs the incoming attendance as JSON at Information level before any processing, so the
        /// request is in the event log even when the calculation fails. The result comes from
        /// PromoUtils.GetCurrentPromos, which computes totals, fills missing SKU and article ids
        /// and applies the customer promotions check.
        /// </summary>
        public AtendimentoEx GetCurrentPromosEx(AtendimentoEx atendimento)
        {

            try
            {
                EventViewerHelper.RegistrarMensagem("GetCurrentPromosEx_Envio", atendimento.AsJson(), EventLogEntryType.Information);
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetCurrentPromos(atendimento);
            }
            catch (Exception e)
            {
                // Joins the outer and inner messages as "outer - inner", or "outer - " when there
                // is no inner exception. The request log above uses the same
                // GetCurrentPromosEx_Envio label, and the two entries differ only in entry type.
                EventViewerHelper.RegistrarMensagem("GetCurrentPromosEx_Envio", string.Format("{0} - {1}", e.Message, e.InnerException == null ? "" : e.InnerException.Message), EventLogEntryType.Error);
                // Only e.Message reaches the caller; the inner message logged just above is not
                // passed on.
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Builds sample data without contacting the promotion service: three identical items of
        /// price 125.39 and quantity one, a single payment of 125.39 with IdTipoPgto 3, and two
        /// compulsory, exclusive promotions. It does not go through PromoUtils, so CalculateTotals
        /// and the id lookup are not applied to it.
        /// </summary>
        public AtendimentoEx GetCurrentPromosFakeEx()
        {
            // These values feed the offer texts and minimums below. With 10 and 250, the first
            // offer reads "Compre 250,00 e ganhe 10% sobre o subtotal" and has ValorMinimo 250.
            // valueMinimo, 200, sets the second offer's minimum and benefit text.
            int percentualDesconto = 10;
            int valueitem = 250;
            int valueMinimo = 200;
            try
            {
                AtendimentoEx atendimento = new AtendimentoEx
                {
                    CepEntrega = "",
                    CodigoCliente = "",
                    DataAtendimento = DateTime.Today,
                    IdLoja = 10,
                    CodigoLoja = "000010",
                    IdOperacaoVenda = 1,
                    CodigoOperacaoVenda = "001",
                    CodigoPromocional = null                    

                };
                // IdSku is left at 0, the value CheckProductId treats as needing a lookup; this
                // method never runs that lookup.
                atendimento.AddItem(new Item
                {
                    IdSku = 0,
                    CodigoBarra = "",
                    Qtde = Decimal.One,
                    PrecoOriginal = 125.39m,
                    CodArtigo = "000008"
                });
                atendimento.AddItem(new Item
                {
                    IdSku = 0,
                    CodigoBarra = "",
                    Qtde = Decimal.One,
                    PrecoOriginal = 125.39m,
                    CodArtigo = "000008"
                });
                atendimento.AddItem(new Item
                {
                    IdSku = 0,
                    CodigoBarra = "",
                    Qtde = Decimal.One,
                    PrecoOriginal = 125.39m,
                    CodArtigo = "000008"
                });
                
                atendimento.AddPagamento(new Pagamento
                {
                    IdTipoPgto = 3,
                    Valor = 125.39m
                });

                // Two slots: index 0 gets the percentage-discount promotion and index 1 the gift
                // promotion.
                atendimento.PromocaoList = new PrmPromocao[2];


                atendimento.PromocaoList[0] = new PrmPromocao();
                // First promotion, IdPromocao 2465. It has one offer of IdTipoOferta 1 that
                // carries PorcentagemDesconto, while the promotion-level discount and minimum
                // fields stay 0. Its filter, schedule and tag lists are empty arrays rather than
                // null.
                PrmPromocao pro = new PrmPromocao
                {
                    DataAtivar = DateTime.Parse("2016-08-19T00:00:00.000"),
                    DataCadastramento = DateTime.Parse("2016-08-19T14:47:02.000"),
                    DataDesativar = DateTime.Parse("2017-08-31T23:59:59.000"),
                    DescPromocao = "Promo compu",

                    IdBandeiraRede = 1,
                    IdPromocao = 2465,
                    IdPromocaoGrupo = null,
                    IndicaCompulsoria = true,
                    IndicaExclusiva = true,
                    IndicaInativo = false,
                    IndicaPromocaoPorCliente = false,
                    LxFiltroTipoLoja = 3,
                    LxFiltroTipoOperacao = 3,
                    LxFiltroTipoPgto = 3,
                    LxPrioridadePromocao = 1,
                    LxStatus = 1,
                    QtdeLimiteAtendimento = null,
                    Url = null,
                    ValorDesconto = 0,
                    ValorDescontoEfetivo = 0,
                    ValorMinimo = 0,
                    ValorPontuacaoComissao = 0,
                    PorcentagemDesconto = 0,
                    TextoComprovante = "",
                    Mensagem = "",
                    TextoComprovanteEfetivo = "",
                    IndicaCupomValido = false,
                    FatorPontuacaoComissao=0,
                    ValorPontuacaoEfetivo=0,
                    FatorPontuacaoEfetivo=0,
                    ArtigoItemDescontoList = new Item[0],
                    PrmPromocaoFiltroOperacaoVendaList = new PrmPromocaoFiltroOperacaoVenda[0],
                    PrmPromocaoFiltroProdutoList = new PrmPromocaoFiltroProduto[0],
                    PrmPromocaoFiltroTipoPgtoList = new PrmPromocaoFiltroTipoPgto[0],
                    PrmPromocaoHorarioList = new PrmPromocaoHorario[0],
                    PrmPromocaoTagList = new PrmPromocaoTag[0],
                    PrmPromocaoTipoOfertaList = new PrmPromocaoTipoOferta[1] {
                        new PrmPromocaoTipoOferta {
                            DescBeneficioPromocao = "Compre " + valueitem+",00 e ganhe "+percentualDesconto+"% sobre o subtotal", DescRegraPromocao = null, FatorPontuacaoComissao = null,
                            IdPrmPromocaoTipoOferta = 72, IdPromocao = 2465, IdTipoOferta = 1, IndicaMultipla = false, MsgParaClienteInternet = null, MsgParaOperador = null,
                            PorcentagemDesconto = percentualDesconto,
                            QtdeBrindeCupom = null, QtdeMinima = 0, QtdePecasMaximoCliente = null, SolicitaConfirmacaoOperador = false, TextoComprovante = null, TextoComprovanteOffline = null, TextoConfirmacaoOperador = null, ValorDesconto = null,
                            ValorMinimo = valueitem, ValorOfertaPrevisto = null, ValorPontuacaoComissao = null,
                            PrmPromocaoArtigoBrindeList = new PrmPromocaoArtigoBrinde[0], PrmPromocaoBrindeTerceiroList = new PrmPromocaoBrindeTerceiro[0], PrmPromocaoEscalaValoresList = new PrmPromocaoEscalaValores[0]

                } }

                };
                atendimento.PromocaoList[0] = pro;
                //FIM PROMOCAO DESCONTO %
                PrmPromocao pro2 = new PrmPromocao
                {
                    DataAtivar = DateTime.Parse("2016-08-09T00:00:00.000"),
                    DataCadastramento = DateTime.Parse("2016-08-09T17:40:26.000"),
                    DataDesativar = DateTime.Parse("2016-08-31T23:59:59.000"),
                    DescPromocao = "Promo BUG 38694",

                    IdBandeiraRede = 1,
                    IdPromocao = 2457,
                    IdPromocaoGrupo = null,
                    IndicaCompulsoria = true,
                    IndicaExclusiva = true,
                    IndicaInativo = false,
                    IndicaPromocaoPorCliente = false,
                    LxFiltroTipoLoja = 3,
                    LxFiltroTipoOperacao = 3,
                    LxFiltroTipoPgto = 3,
                    LxPrioridadePromocao = 1,
                    LxStatus = 1,
                    QtdeLimiteAtendimento = null,
                    Url = null,
                    ValorDesconto = 0,
                    PorcentagemDesconto = 0,
                    ValorDescontoEfetivo = 0,
                    ValorMinimo = 0,
                    ValorPontuacaoComissao = 0,
                    TextoComprovante = "",
                    Mensagem = "",
                    TextoComprovanteEfetivo = "",
                    IndicaCupomValido = false,
                    FatorPontuacaoComissao=0,
                    ValorPontuacaoEfetivo=0,
                    FatorPontuacaoEfetivo=0,
                    ArtigoItemDescontoList = new Item[0],
                    PrmPromocaoFiltroOperacaoVendaList = new PrmPromocaoFiltroOperacaoVenda[0],
                    PrmPromocaoFiltroProdutoList = new PrmPromocaoFiltroProduto[0],
                    PrmPromocaoFiltroTipoPgtoList = new PrmPromocaoFiltroTipoPgto[0],
                    PrmPromocaoHorarioList = new PrmPromocaoHorario[0],
                    PrmPromocaoTagList = new PrmPromocaoTag[0],
                    PrmPromocaoTipoOfertaList = new PrmPromocaoTipoOferta[1] {
                        new PrmPromocaoTipoOferta {
                            // The benefit text follows valueMinimo, but DescRegraPromocao holds a
                            // literal amount, so changing valueMinimo does not change the rule
                            // text.
                            DescBeneficioPromocao = "Na compra de R$"+valueMinimo+",00 , você leva um brinde!", DescRegraPromocao = "Gastar o valor igual ou acima de R$200,00 leva-se um brinde", FatorPontuacaoComissao = null,
                            IdPrmPromocaoTipoOferta = 65, IdPromocao = 2457, IdTipoOferta = 8, IndicaMultipla = false, MsgParaClienteInternet = "Promoção comprou, levou!", MsgParaOperador = "Operador, cliente dentro da promoção",
                            PorcentagemDesconto = null,
                            QtdeBrindeCupom = null, QtdeMinima = 0, QtdePecasMaximoCliente = null, SolicitaConfirmacaoOperador = false, TextoComprovante = "Promoção comprou, levou! Válido até: {DATA_VALIDADE_FIM}", TextoComprovanteOffline = null, TextoConfirmacaoOperador = null, ValorDesconto = null,
                            ValorMinimo = valueMinimo, ValorOfertaPrevisto = null, ValorPontuacaoComissao = null,
                            PrmPromocaoArtigoBrindeList = new PrmPromocaoArtigoBrinde[1], PrmPromocaoBrindeTerceiroList = new PrmPromocaoBrindeTerceiro[0], PrmPromocaoEscalaValoresList = new PrmPromocaoEscalaValores[0]
                        } }

                };

                // The gift list was created with length one, and its slot starts out null. This
                // line fills the slot with SKU 96187 and quantity 1; its IdPromocaoTipoOferta of
                // 65 matches the offer's IdPrmPromocaoTipoOferta. Without this line the offer
                // would carry a null gift entry.
                pro2.PrmPromocaoTipoOfertaList[0].PrmPromocaoArtigoBrindeList[0] = new PrmPromocaoArtigoBrinde
                {
                    IdArtigo = null,
                    IdAtributo = null,
                    IdPromocaoTipoOferta = 65,
                    IdPromocaoArtigoBrinde = 1105,
                    IdSku = 96187,
                    QtdePecas = 1,
                    IndicaOfertaSku = false
                };
                atendimento.PromocaoList[1] = pro2;
                return atendimento;
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetCurrentPromosFakeEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Each call asks the promotion service again through a new PromoUtils; nothing is cached
        /// here.
        /// </summary>
        public PrmPromocao[] GetActivePromotionsEx()
        {

            try
            {
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetActivePromotions();
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetActivePromotionsEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Returns null when no active promotion has this id, because PromoUtils filters the active
        /// list with FirstOrDefault.
        /// </summary>
        public PrmPromocao GetPromocaoEx(int idPromocao)
        {

            try
            {
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetPromocao(idPromocao);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetPromocaoEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// No check is made on codigoCupom here; null or empty values are passed on as they are.
        /// </summary>
        public PromocaoCupomResult GetConsultaCupomEx(string codigoCupom)
        {

            try
            {
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetConsultaCupom(codigoCupom);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetConsultaCupomEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }


        public PromocaoCupomResult GetConsultaCupomTagEx(PromotionConsultaCupom cupom)
        {

            try
            {
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetConsultaCupomTag(cupom);
            }
            catch (Exception e)
            {
                // Shares the GetConsultaCupomEx label with the method above.
                EventViewerHelper.RegistrarMensagem("GetConsultaCupomEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Utiliza os cupons (Faz uso dos cupons pertence a uma determinada PDV)
        /// </summary>
        /// <param name="cupons"></param>
        /// <returns></returns>
        public PromocaoCupomResult GetUtilizaCupomEx(PromotionCupom[] cupons)
        {

            try
            {
                // The whole array goes in one call, and a single PromocaoCupomResult comes back
                // for it.
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetUtilizaCupom(cupons);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetUtilizaCupomEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// Utiliza os cupons utilizando TAG (Faz uso dos cupons pertence a uma determinada PDV)
        /// </summary>
        /// <param name="cupom"></param>
        /// <returns></returns>
        public PromocaoCupomResult GetUtilizaCupomTagEx(PromotionCupom cupom)
        {

            try
            {
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetUtilizaCupomTag(cupom);
            }
            catch (Exception e)
            {
                // Shares the GetUtilizaCupomEx label with the array version above.
                EventViewerHelper.RegistrarMensagem("GetUtilizaCupomEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Imprimir cupons (Apenas imprimir no comprovante os cupons que pertecem a uma determinada promocao)
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>        
        public PromocaoCupomResult GetImprimirCupomEx(PromotionImprimePinCode source)
        {

            try
            {
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetImprimirCupom(source);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetImprimirCupomEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reimprimir cupons (Apenas imprimir no comprovante os cupons pertence a uma determinada promocao)
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public PromocaoCupomResult GetReimprimirCupomEx(PromotionImprimePinCode source)
        {

            try
            {
                // Takes the same input type as GetImprimirCupomEx; the only difference is that
                // PromoUtils calls ReimprimirCupom instead of ImprimirCupom.
                PromoUtils promoUtils = new PromoUtils();
                return promoUtils.GetReimprimirCupom(source);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetReimprimirCupomEx", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Holds no resources, so disposal does nothing. Each operation creates and drops its own
        /// PromoUtils.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
