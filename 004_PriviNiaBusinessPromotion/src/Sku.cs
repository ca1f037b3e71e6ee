/*
 * Carries SKU data across COM as plain properties; StkSaldoQtde is the only one that does any
 * work, turning what it is given into a nullable decimal.
 */
using System;
using System.Runtime.InteropServices;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// Sku data as sent over COM. StkSaldoQtde is a VARIANT, empty when the stock balance is unknown,
    /// so that it can be told apart from zero.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Sku
    {
        private string _codItemFiscal;



        public string CodItemFiscal
        {
            get { return _codItemFiscal; }
            set { _codItemFiscal = value; }
        }

        private string _codSku;

        public string CodSku
        {
            get { return _codSku; }
            set { _codSku = value; }
        }

        private string _descItemFiscal;

        public string DescItemFiscal
        {
            get { return _descItemFiscal; }
            set { _descItemFiscal = value; }
        }

        private string _desSku;

        public string DesSku
        {
            get { return _desSku; }
            set { _desSku = value; }
        }

        private string _codigoBarra;

        public string CodigoBarra
        {
            get { return _codigoBarra; }
            set { _codigoBarra = value; }
        }

        private string _codArtigo;

        public string CodArtigo
        {
            get { return _codArtigo; }
            set { _codArtigo = value; }
        }

        private int _idArtigo;

        public int IdArtigo
        {
            get { return _idArtigo; }
            set { _idArtigo = value; }
        }

        private int _idSku;

        public int IdSku
        {
            get { return _idSku; }
            set { _idSku = value; }
        }

        private Boolean _inativo;

        public Boolean Inativo
        {
            get { return _inativo; }
            set { _inativo = value; }
        }

        private Boolean _indicaNumeroSerie;

        public Boolean IndicaNumeroSerie
        {
            get { return _indicaNumeroSerie; }
            set { _indicaNumeroSerie = value; }
        }

        /// <summary>
        /// A Byte, so the value stays within 0 to 255.
        /// </summary>
        private Byte _lxEmbalagem;

        public Byte LxEmbalagem
        {
            get { return _lxEmbalagem; }
            set { _lxEmbalagem = value; }
        }

        /// <summary>
        /// The backing field is Decimal? while the property is typed object, so COM sees a VARIANT,
        /// but the stored value is always null or a decimal, and the getter returns it boxed.
        /// </summary>
        private Decimal? _stkSaldoQtde;

        public object StkSaldoQtde
        {
            get { return _stkSaldoQtde; }
            // A non-null value goes through Convert.ToDecimal. An int 5 becomes 5m, and a string
            // "5" is parsed with the current culture. A value that cannot be converted, such as
            // DBNull, throws in the setter and leaves the old value in place.
            set { _stkSaldoQtde = value == null ? (Decimal?)null : Convert.ToDecimal(value); }
        }

        /// <summary>
        /// Non-nullable, so it reads 0 when unset, unlike StkSaldoQtde.
        /// </summary>
        private Decimal _preco;

        public Decimal Preco
        {
            get { return _preco; }
            set { _preco = value; }
        }

        private CatSkuPreco[] _catSkuPrecoList;

        public CatSkuPreco[] CatSkuPrecoList
        {
            get { return _catSkuPrecoList; }
            set { _catSkuPrecoList = value; }
        }
    }
}
