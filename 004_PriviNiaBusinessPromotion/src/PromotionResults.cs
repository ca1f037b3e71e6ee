using System.Runtime.InteropServices;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// A product to look up by barcode or article code; SeqItem ties the answer to its sale item.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Product
    {
        public string CodBarra { get; set; }
        public string CodArtigo { get; set; }
        public int SeqItem { get; set; }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionProduct
    {
        public int SeqItem { get; set; }
        public int IdSku { get; set; }
        public int IdArtigo { get; set; }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionProductResult
    {
        public bool Resultado { get; set; }
        public string Mensagem { get; set; }
        public PromotionProduct[] ProductList { get; set; }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ActivePromotionsResult
    {
        public PrmPromocao[] Promotions { get; set; }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromocaoCupomResult
    {
        public bool Resultado { get; set; }
        public string Mensagem { get; set; }
    }

    /// <summary>
    /// A coupon looked up through its promotion's tag.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionConsultaCupom
    {
        public string CodigoCupom { get; set; }
        public int IdPromocao { get; set; }
    }

    /// <summary>
    /// A coupon used in a sale.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionCupom
    {
        public string CodigoCupom { get; set; }
        public int IdPromocao { get; set; }
    }

    /// <summary>
    /// A coupon printed (or reprinted) on the receipt of its promotion.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionImprimePinCode
    {
        public string CodigoCupom { get; set; }
        public int IdPromocao { get; set; }
    }

    /// <summary>
    /// One price of a Sku's price list.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CatSkuPreco
    {
    }
}
