/*
 * Plain data record for one item entry under a promotion check. It holds ids, price, quantity,
 * discount values and two flags, and has no behaviour beyond its property accessors.
 */
using System;
using System.Runtime.InteropServices;

namespace PriviNia.Business.Promotion
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionItemReached
    {
        /// <summary>
        /// IdPromotionFilterReached and LxFiltro are plain ints that default to 0, so an unset
        /// value cannot be told apart from a real 0. The nullable fields below start as null
        /// instead.
        /// </summary>
        private int _idPromotionFilterReached;

        public int IdPromotionFilterReached
        {
            get { return _idPromotionFilterReached; }
            set { _idPromotionFilterReached = value; }
        }

        private int _lxFiltro;

        public int LxFiltro
        {
            get { return _lxFiltro; }
            set { _lxFiltro = value; }
        }

        private int? _idPrmPromocaoTipoOferta;

        public int? IdPrmPromocaoTipoOferta
        {
            get { return _idPrmPromocaoTipoOferta; }
            set { _idPrmPromocaoTipoOferta = value; }
        }


        private int? _idPromocaoIdFiltro;

        public int? IdPromocaoIdFiltro
        {
            get { return _idPromocaoIdFiltro; }
            set { _idPromocaoIdFiltro = value; }
        }

        /// <summary>
        /// Declared as Guid? so that the item link can be absent; null and Guid.Empty are different
        /// values here.
        /// </summary>
        private Guid? _idAtendimentoItem;

        public Guid? IdAtendimentoItem
        {
            get { return _idAtendimentoItem; }
            set { _idAtendimentoItem = value; }
        }

        private int? _idSku;

        public int? IdSku
        {
            get { return _idSku; }
            set { _idSku = value; }
        }

        private decimal? _preco;

        public decimal? Preco
        {
            get { return _preco; }
            set { _preco = value; }
        }

        private decimal? _quantidade;

        public decimal? Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        /// <summary>
        /// ValorDesconto and PorcentagemDesconto are independent: neither is derived from the other
        /// or from Preco and Quantidade.
        /// </summary>
        private decimal? _valorDesconto;

        public decimal? ValorDesconto
        {
            get { return _valorDesconto; }
            set { _valorDesconto = value; }
        }


        private decimal? _porcentagemDesconto;
        public decimal? PorcentagemDesconto
        {
            get { return _porcentagemDesconto; }
            set { _porcentagemDesconto = value; }
        }

        private Boolean _indicaExclusao;

        public Boolean IndicaExclusao
        {
            get { return _indicaExclusao; }
            set { _indicaExclusao = value; }
        }

        private Boolean _indicaFiltrado;

        public Boolean IndicaFiltrado
        {
            get { return _indicaFiltrado; }
            set { _indicaFiltrado = value; }
        }


        /// <summary>
        /// Byte? holds 0 to 255 or null.
        /// </summary>
        private Byte? _lxOperadorFiltroProduto;

        public Byte? LxOperadorFiltroProduto
        {
            get { return _lxOperadorFiltroProduto; }
            set { _lxOperadorFiltroProduto = value; }
        }
    }
}
