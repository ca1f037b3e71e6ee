/*
 * Does the promotion work behind the COM wrappers; each method opens its own PromotionClient at
 * the address from SelfHostConfiguration.GetAddress. GetCurrentPromos runs a fixed sequence on one
 * attendance. First CalculateTotals sets the total and numbers the items 1..n in SeqItem. Then
 * CheckProductId fills missing ids, matched on that SeqItem, and only after that is the customer
 * promotions check sent. The other methods forward a single request and return the service's
 * result. GetCurrentPromos, CheckProductId and CalculateTotals log and rethrow the caught
 * exception; the rest throw a new Exception with only its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Beltaro.Etl.Integration.Util;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// The class is AutoDual, but each method is marked ComVisible(false), so these methods are
    /// hidden from COM and are reached from COM through PromoBase.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromoUtils
    {
        [System.Runtime.InteropServices.ComVisible(false)]
        public AtendimentoEx GetCurrentPromos(AtendimentoEx atendimento)
        {
            // Order matters here: CheckProductId matches service replies by SeqItem, and SeqItem
            // is assigned by CalculateTotals. If the two calls were swapped, the match would use
            // unset or earlier sequence numbers.
            try
            {
                //Instancia a classe de cálculo de promoções
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                //Calcula Total do Atendimento;
                atendimento = CalculateTotals(atendimento);
                //Busca produtos que possuem apenas o código de barra
                atendimento.ItemList = CheckProductId(atendimento.ItemList, promoCalc);
                //Valida cliente com IN e DC criados na base de dados
                PromotionsCustomerResult clientResult = promoCalc.CheckPromotionsCustomer(atendimento);
                // A null result leaves the attendance as the two steps above left it, and
                // Resultado is not set. When Resultado is false, only Mensagem is copied and
                // PromocaoList keeps its incoming value. When it is true, PromocaoList is replaced
                // only if the service sent a non-null list. The else pairs with the !Resultado
                // test.
                if (clientResult != null)
                {
                    atendimento.Resultado = clientResult.Resultado;
                    if (!atendimento.Resultado)
                        atendimento.Mensagem = clientResult.Mensagem;
                    else
                        if (clientResult.PromotionsCustomer != null)
                        atendimento.PromocaoList = clientResult.PromotionsCustomer;
                }

                return atendimento;
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetCurrentPromos", string.Format("{0} - {1}", e.Message, e.InnerException == null ? "" : e.InnerException.Message), EventLogEntryType.Error);
                throw e;
            }

        }

        /// <summary>
        /// Returns the same array it was given, with IdSku and IdArtigo filled in place on items
        /// where either one was 0. Each such item needs a non-null CodigoBarra and CodArtigo,
        /// because both are trimmed before the lookup.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public AtendimentoItem[] CheckProductId(AtendimentoItem[] items, PromotionClient clientHost)
        {
            

            try
            {

                List<Product> products = new List<Product>();

                // Returns without a service call when every item already has both ids; the
                // ordering and projection do not change the count.
                if ((from it in items
                     where it.IdSku == 0 || it.IdArtigo == 0
                     orderby it.SeqItem
                     select it.CodigoBarra).Count() == 0)
                    return items;


                // Example: with item 1 having IdSku 0 and item 2 having both ids set, one Product
                // is sent, for SeqItem 1.
                foreach (Item item in items.Where(p => (p.IdSku == 0 || p.IdArtigo == 0)))
                    products.Add(new Product { CodBarra = item.CodigoBarra.Trim(), CodArtigo = item.CodArtigo.Trim(), SeqItem = item.SeqItem });

                if (products.Count == 0)
                    return items;


                PromotionProductResult result = clientHost.GetProductSkuArtigo(products);

                // A false Resultado becomes an exception carrying the service's Mensagem, which
                // the catch logs and rethrows. A true Resultado with a null ProductList leaves
                // every item unchanged.
                if (result.Resultado)
                {
                    if (result.ProductList != null)
                        foreach (PromotionProduct data in result.ProductList)
                        {
                            // Both ids are overwritten from the reply for each item with a
                            // matching SeqItem, including an id that was already non-zero.
                            foreach (Item item in items)
                            {
                                if (item.SeqItem == data.SeqItem)
                                {
                                    item.IdSku = data.IdSku;
                                    item.IdArtigo = data.IdArtigo;
                                }
                            }
                        }

                }
                else
                {
                    throw new Exception(result.Mensagem);
                }

                return items;
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("CheckProductId", e.Message, EventLogEntryType.Error);
                throw e;
            }

        }

        /// <summary>
        /// Changes and returns the same attendance. It resets Coo to 0, sets TipoEstoqueNegativo to
        /// 1, sums Qtde times (PrecoOriginal minus Desconto) into ValorTotal, and renumbers SeqItem
        /// from 1 in array order. Example: items 2 x (100 - 10) and 1 x 50 give ValorTotal 230,
        /// with SeqItem 1 and 2. An empty ItemList gives 0; a null one throws from the query.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public AtendimentoEx CalculateTotals(AtendimentoEx atendimento)
        {

            try
            {
                atendimento.Coo = 0;
                atendimento.TipoEstoqueNegativo = 1;
                atendimento.ValorTotal = (from it in atendimento.ItemList
                                          select it.Qtde * (it.PrecoOriginal - it.Desconto)).Sum();
                for (int i = 0; i < atendimento.ItemList.Length; i++)
                    atendimento.ItemList[i].SeqItem = i + 1;
                return atendimento;
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("CalculateTotals", e.Message, EventLogEntryType.Error);
                throw e;
            }
        }

        /// <summary>
        /// Returns retorno.Promotions as sent, with no filtering. A null retorno throws inside the
        /// try and reaches the caller as a plain Exception.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public PrmPromocao[] GetActivePromotions()
        {
            try
            {
                //Instancia a classe de cálculo de promoções
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                //Retorna as promoções ativas
                ActivePromotionsResult retorno = promoCalc.GetActivePromotions();
                return retorno.Promotions;
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetActivePromotions", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Fetches the full active list through GetActivePromotions on every call. A failure inside
        /// that call is logged there and logged again here under the GetPromocao label.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public PrmPromocao GetPromocao(int idPromocao)
        {
            try
            {
                //Retorna o Primeiro registro da lista de promoçoes ativas caso exista algum registro, caso não exista retorna null
                return GetActivePromotions().Where(it => it.IdPromocao == idPromocao).FirstOrDefault();
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetPromocao", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Consulta Cupom por Pin code. Apenas cupom na validade e não utilizado.
        /// </summary>
        /// <param name="codigoCupom"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        public PromocaoCupomResult GetConsultaCupom(string codigoCupom)
        {
            try
            {
                // Forwards the pin code unchanged; the validity and prior-use conditions in the
                // summary are not checked in this method.
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                return promoCalc.GetConsultaCupom(codigoCupom);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetConsultaCupom", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }


        /// <summary>
        /// Consulta Cupom (Valida se a promocao permite o cupon ser utilizado na tag, caso inativo, a promocao possui o tipo de cupom TAG, mas o cupon será gerado por pin)
        /// </summary>
        /// <param name="cupom"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        public PromocaoCupomResult GetConsultaCupomTag(PromotionConsultaCupom cupom)
        {
            try
            {
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                return promoCalc.GetConsultaCupomTag(cupom);
            }
            catch (Exception e)
            {
                // Logs under the GetConsultaCupom label, the same one the method above uses.
                EventViewerHelper.RegistrarMensagem("GetConsultaCupom", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

        [System.Runtime.InteropServices.ComVisible(false)]
        public PromocaoCupomResult GetUtilizaCupom(PromotionCupom[] cupons)
        {
            try
            {
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                // All cupons go to the service in a single UtilizaCupom call.
                return promoCalc.UtilizaCupom(cupons);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetUtilizaCupom", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

        [System.Runtime.InteropServices.ComVisible(false)]
        public PromocaoCupomResult GetUtilizaCupomTag(PromotionCupom cupom)
        {
            try
            {
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                return promoCalc.UtilizaCupomTag(cupom);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetUtilizaCupomTag", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

        [System.Runtime.InteropServices.ComVisible(false)]
        public PromocaoCupomResult GetImprimirCupom(PromotionImprimePinCode source)
        {
            try
            {
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                return promoCalc.ImprimirCupom(source);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetImprimirCupom", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

        [System.Runtime.InteropServices.ComVisible(false)]
        public PromocaoCupomResult GetReimprimirCupom(PromotionImprimePinCode source)
        {
            try
            {
                PromotionClient promoCalc = new PromotionClient(SelfHostConfiguration.GetAddress());
                // Differs from GetImprimirCupom only in calling ReimprimirCupom.
                return promoCalc.ReimprimirCupom(source);
            }
            catch (Exception e)
            {
                EventViewerHelper.RegistrarMensagem("GetReimprimirCupom", e.Message, EventLogEntryType.Error);
                throw new Exception(e.Message);
            }

        }

    }
}
