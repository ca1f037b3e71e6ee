/*
 * Calls the promotion service over HTTP. Each public method is a one-line wrapper that gives Post
 * a service method name and a result type. Post does the whole exchange and blocks until it ends.
 * Nothing but the normalized address is kept between calls.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// Client of the promotion service: each call POSTs its argument as JSON to address/Name and
    /// reads the JSON answer; a failed request throws.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionClient
    {
        private readonly string _address;

        public PromotionClient(string address)
        {
            // Trims trailing slashes and adds exactly one, so an address ending in zero or several
            // slashes ends in one and Post can append the method name directly. A null address
            // throws here.
            _address = address.TrimEnd('/') + "/";
        }

        public PromotionProductResult GetProductSkuArtigo(List<Product> products)
        {
            return Post<PromotionProductResult>("GetProductSkuArtigo", products);
        }

        public PromotionsCustomerResult CheckPromotionsCustomer(AtendimentoEx atendimento)
        {
            return Post<PromotionsCustomerResult>("CheckPromotionsCustomer", atendimento);
        }

        public ActivePromotionsResult GetActivePromotions()
        {
            // JsonConvert.SerializeObject(null) yields the text null, so this request's body is
            // the JSON literal null.
            return Post<ActivePromotionsResult>("GetActivePromotions", null);
        }

        public PromocaoCupomResult GetConsultaCupom(string codigoCupom)
        {
            // A plain string is serialized as a JSON string literal, with its quotes, not as an
            // object.
            return Post<PromocaoCupomResult>("GetConsultaCupom", codigoCupom);
        }

        public PromocaoCupomResult GetConsultaCupomTag(PromotionConsultaCupom cupom)
        {
            return Post<PromocaoCupomResult>("GetConsultaCupomTag", cupom);
        }

        public PromocaoCupomResult UtilizaCupom(PromotionCupom[] cupons)
        {
            return Post<PromocaoCupomResult>("UtilizaCupom", cupons);
        }

        public PromocaoCupomResult UtilizaCupomTag(PromotionCupom cupom)
        {
            return Post<PromocaoCupomResult>("UtilizaCupomTag", cupom);
        }

        public PromocaoCupomResult ImprimirCupom(PromotionImprimePinCode source)
        {
            return Post<PromocaoCupomResult>("ImprimirCupom", source);
        }

        public PromocaoCupomResult ReimprimirCupom(PromotionImprimePinCode source)
        {
            return Post<PromocaoCupomResult>("ReimprimirCupom", source);
        }

        private T Post<T>(string metodo, object corpo)
        {
            // A new HttpClient is made for each call and disposed at the end of the block, so no
            // client is shared between calls.
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json");
                // GetAwaiter().GetResult() blocks the calling thread and rethrows the original
                // exception rather than an AggregateException.
                var response = client.PostAsync(_address + metodo, content).GetAwaiter().GetResult();
                // Any status outside 2xx throws HttpRequestException before the body is read.
                response.EnsureSuccessStatusCode();
                // A reply of null deserializes to default(T), which is null for these classes.
                // Json.NET ignores reply properties that have no matching member.
                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
            }
        }
    }
}
