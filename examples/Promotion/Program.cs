/*
 * Drives PromoBase in a fixed order inside one using block, so it is disposed after the last call.
 * The order is a built-in sale, then each sale in the file, the active promotions, one promotion
 * by id and a sequence of coupon calls. A sale from the file is built item by item and sent when a
 * blank line ends it. Output goes through three Imprimir overloads: one for a sale, one for a
 * promotion and one for a coupon step.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PriviNia.Business.Promotion;

namespace Examples
{
    /// <summary>
    /// Does the point-of-sale program's part through PromoBase: the sample sale, the sales of the
    /// input file (lines "barcode;article code;quantity;price", a blank line between sales), the
    /// active promotions, one promotion by id and one coupon's life.
    /// Usage: Promotion.exe venda.txt [idPromocao] [codigoCupom]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Missing second or third arguments fall back to built-in defaults; an id that is not
            // an integer throws FormatException.
            int idPromocao = args.Length > 1 ? int.Parse(args[1]) : 3001;
            string codigoCupom = args.Length > 2 ? args[2] : "PIN3001A";
            using (var promo = new PromoBase())
            {
                Console.WriteLine("== Venda de exemplo (GetCurrentPromosFakeEx)");
                Imprimir(promo.GetCurrentPromosFakeEx());

                AtendimentoEx venda = null;
                // An empty line is appended to the file's lines, so the last sale is sent even
                // when the file does not end with a blank line.
                foreach (string linha in File.ReadAllLines(args[0]).Concat(new[] { "" }))
                {
                    // Lines starting with # are skipped and do not end the current sale.
                    if (linha.StartsWith("#"))
                        continue;
                    // A blank or whitespace-only line closes the current sale. Further blank lines
                    // send nothing, because venda is null after the first one.
                    if (linha.Trim() == "")
                    {
                        if (venda != null)
                        {
                            Console.WriteLine("== Venda do arquivo (GetCurrentPromosEx)");
                            // A failure on one sale is printed, and the loop carries on with the
                            // next.
                            try { Imprimir(promo.GetCurrentPromosEx(venda)); }
                            catch (Exception e) { Console.WriteLine("Erro: " + e.Message); }
                        }
                        venda = null;
                        continue;
                    }
                    // A line with fewer than four fields throws IndexOutOfRangeException.
                    string[] campos = linha.Split(';');
                    // The first item line of a sale creates it with store 10, operation 1 and
                    // today's date; later lines add to the same object.
                    venda = venda ?? new AtendimentoEx { DataAtendimento = DateTime.Today, IdLoja = 10, CodigoLoja = "000010", IdOperacaoVenda = 1, CodigoOperacaoVenda = "001" };
                    // Quantity and price are parsed with invariant culture, so the decimal
                    // separator is a dot: "2.5" is two and a half. SeqItem is not set, so every
                    // item carries 0.
                    venda.AddItem(new Item
                    {
                        CodigoBarra = campos[0],
                        CodArtigo = campos[1],
                        Qtde = decimal.Parse(campos[2], CultureInfo.InvariantCulture),
                        PrecoOriginal = decimal.Parse(campos[3], CultureInfo.InvariantCulture)
                    });
                }

                Console.WriteLine("== Promoções ativas (GetActivePromotionsEx)");
                foreach (PrmPromocao p in promo.GetActivePromotionsEx())
                    Imprimir(p);
                Console.WriteLine("== Promoção " + idPromocao + " (GetPromocaoEx)");
                PrmPromocao promocao = promo.GetPromocaoEx(idPromocao);
                // A null result is reported as no active promotion with that id.
                if (promocao == null)
                    Console.WriteLine("nenhuma promoção ativa com este id");
                else
                    Imprimir(promocao);

                Console.WriteLine("== Cupom " + codigoCupom);
                var pinCode = new PromotionImprimePinCode { CodigoCupom = codigoCupom, IdPromocao = idPromocao };
                // The coupon is queried before and after it is used, and reprinted before and
                // after it is printed, so the output shows each result in that order.
                Imprimir("consulta", promo.GetConsultaCupomEx(codigoCupom));
                Imprimir("utiliza", promo.GetUtilizaCupomEx(new[] { new PromotionCupom { CodigoCupom = codigoCupom, IdPromocao = idPromocao } }));
                Imprimir("consulta", promo.GetConsultaCupomEx(codigoCupom));
                Imprimir("reimprime", promo.GetReimprimirCupomEx(pinCode));
                Imprimir("imprime", promo.GetImprimirCupomEx(pinCode));
                Imprimir("reimprime", promo.GetReimprimirCupomEx(pinCode));
            }
        }

        private static void Imprimir(AtendimentoEx venda)
        {
            Console.WriteLine("Loja {0}, total {1:0.00}, resultado {2} {3}", venda.CodigoLoja, venda.ValorTotal, venda.Resultado, venda.Mensagem);
            foreach (AtendimentoItem item in venda.ItemList)
                Console.WriteLine("  item {0}: sku {1}, artigo {2}, {3} x {4:0.00}", item.SeqItem, item.IdSku, item.IdArtigo, item.Qtde, item.PrecoOriginal);
            // A null PromocaoList is replaced by an empty array, so the sale prints without
            // promotions.
            foreach (PrmPromocao p in venda.PromocaoList ?? new PrmPromocao[0])
                Imprimir(p);
        }

        private static void Imprimir(PrmPromocao p)
        {
            Console.WriteLine("  promoção {0} '{1}' de {2:dd/MM/yyyy} a {3:dd/MM/yyyy}", p.IdPromocao, p.DescPromocao, p.DataAtivar, p.DataDesativar);
            // A null offer list prints no offers.
            foreach (PrmPromocaoTipoOferta o in p.PrmPromocaoTipoOfertaList ?? new PrmPromocaoTipoOferta[0])
                Console.WriteLine("    oferta: {0} (mínimo {1:0.00})", o.DescBeneficioPromocao, o.ValorMinimo);
        }

        private static void Imprimir(string passo, PromocaoCupomResult resultado)
        {
            Console.WriteLine("  {0}: {1} {2}", passo, resultado.Resultado, resultado.Mensagem);
        }
    }
}
