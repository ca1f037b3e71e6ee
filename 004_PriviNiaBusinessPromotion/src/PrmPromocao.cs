/*
 * Holds a promotion and its offer types as plain data objects. Every member is a get/set pair over
 * a field, with no validation, derived values or change notification. PrmPromocao is the root. It
 * refers to its group through PrmPromocaoGrupoRef and to its child rows through arrays. Each
 * PrmPromocaoTipoOferta holds further arrays of PrmPromocaoArtigoBrinde,
 * PrmPromocaoBrindeTerceiro, PrmPromocaoEscalaValores, PrmPromocaoFiltroCep and
 * PrmPromocaoOfferingSku. Child rows carry integer ids named after their owner's keys, such as
 * IdPromocao and IdPrmPromocaoTipoOferta, but nothing here fills or compares them.
 */
using System;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// Makes the runtime generate a dual COM class interface from the public members. Early-bound
    /// COM clients depend on that generated layout, so adding, removing or reordering public
    /// members changes what they bind to. No constructor is declared, so COM activation uses the
    /// implicit public parameterless one, and every member stays at its default until set.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocao
    {
        //BP            
        private System.DateTime _dataAtivar;
        //BP            
        private System.DateTime _dataCadastramento;
        //BP            
        private System.DateTime _dataDesativar;
        //BP            
        private string _descPromocao;
        /// <summary>
        /// Starts null, and nothing in the class derives it from IdPromocaoGrupo or from
        /// PrmPromocaoGrupoRef.
        /// </summary>
        public string DescPromocaoGrupo { get; set; }
        //BP            
        private int _idBandeiraRede;
        //BP            
        private int _idPromocao;
        //BP            
        private Nullable<int> _idPromocaoGrupo;
        //BP            
        private bool _indicaCompulsoria;
        //BP            
        private bool _indicaExclusiva;
        //BP            
        private bool _indicaInativo;
        //BP            
        private bool _indicaPromocaoPorCliente;
        //BP            
        private byte _lxFiltroTipoLoja;
        //BP            
        private byte _lxFiltroTipoOperacao;
        //BP            
        private byte _lxFiltroTipoPgto;
        //BP            
        private byte _lxPrioridadePromocao;
        //BP            
        private byte _lxStatus;
        /// <summary>
        /// Null until assigned. Its own DescPromocaoGrupo and IdPromocaoGrupo are separate from
        /// this class's DescPromocaoGrupo and IdPromocaoGrupo, and setting any one of these leaves
        /// the others as they were. Code that changes a promotion's group must therefore update
        /// each copy it relies on.
        /// </summary>
        public Promotion.PrmPromocaoGrupo PrmPromocaoGrupoRef { get; set; }
        /// <summary>
        /// Each decimal here defaults to 0 rather than null, unlike the nullable decimals of
        /// PrmPromocaoTipoOferta. A value of 0 therefore cannot be told apart from one never
        /// assigned.
        /// </summary>
        public decimal FatorPontuacaoComissao { get; set; }
        /// <summary>
        /// The Efetivo members are plain stored values with no link to their counterparts. Nothing
        /// here computes FatorPontuacaoEfetivo from FatorPontuacaoComissao, or any other Efetivo
        /// value from its pair.
        /// </summary>
        public decimal FatorPontuacaoEfetivo { get; set; }
        /// <summary>
        /// These flags start false. No member of this class reads or writes them, so their values
        /// come only from the code that fills the object.
        /// </summary>
        public bool HasPaymentInformation { get; set; }
        public bool IndicaCupomValido { get; set; }
        public bool IndicaHabilitada { get; set; }
        public bool IndicaSelecionada { get; set; }
        /// <summary>
        /// Defaults to null, as do TextoComprovante and TextoComprovanteEfetivo, and the two
        /// receipt texts are stored apart with no copying between them.
        /// </summary>
        public string Mensagem { get; set; }
        /// <summary>
        /// Both a percentage and an amount are kept. Nothing here converts one into the other or
        /// stops both from being set at once.
        /// </summary>
        public decimal PorcentagemDesconto { get; set; }
        public string TextoComprovante { get; set; }
        public string TextoComprovanteEfetivo { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorDescontoEfetivo { get; set; }
        /// <summary>
        /// Stored only; no member compares any total against it.
        /// </summary>
        public decimal ValorMinimo { get; set; }
        public decimal ValorPontuacaoComissao { get; set; }
        public decimal ValorPontuacaoEfetivo { get; set; }
        /// <summary>
        /// Arrays default to null, not empty, so readers must test for null before iterating. The
        /// setter stores the caller's array reference, so later element changes made through either
        /// reference are seen by both.
        /// </summary>
        public Item[] ArtigoItemDescontoList { get; set; }
        /// <summary>
        /// The same element type is also held per offer type in
        /// PrmPromocaoTipoOferta.PrmPromocaoFiltroCEPList. The two arrays are separate, and nothing
        /// here copies between them.
        /// </summary>
        public PrmPromocaoFiltroCep[] PrmPromocaoFiltroCepList { get; set; }
        /// <summary>
        /// Elements carry their own IdPromocao, which nothing here checks against this object's
        /// IdPromocao.
        /// </summary>
        public PrmPromocaoFiltroOperacaoVenda[] PrmPromocaoFiltroOperacaoVendaList { get; set; }
        public PrmPromocaoFiltroProduto[] PrmPromocaoFiltroProdutoList { get; set; }
        public PrmPromocaoFiltroTipoPgto[] PrmPromocaoFiltroTipoPgtoList { get; set; }
        /// <summary>
        /// PrmPromocaoHierarquia and PrmPromocaoHorario elements each carry only a group id and
        /// description, and nothing here relates them to IdPromocaoGrupo.
        /// </summary>
        public PrmPromocaoHierarquia[] PrmPromocaoHierarquiaList { get; set; }
        public PrmPromocaoHorario[] PrmPromocaoHorarioList { get; set; }
        public PrmPromocaoTag[] PrmPromocaoTagList { get; set; }
        /// <summary>
        /// This is the deepest branch of the object graph. Each element holds its own arrays, and
        /// PrmPromocaoOfferingSku rows reach one level further to a Sku object, so code that walks
        /// a promotion must null-check at every level.
        /// </summary>
        public PrmPromocaoTipoOferta[] PrmPromocaoTipoOfertaList { get; set; }
        public PromotionFilterReached[] PromotionFilterReachedList { get; set; }

        //BP            
        public System.DateTime DataAtivar
        {
            // Returns DateTime.MinValue when nothing has been assigned, since the field starts at
            // the DateTime default.
            get
            {
                return _dataAtivar;
            }
            set
            {
                // Stores the value as given, DateTimeKind included, with no time-zone conversion
                // and no comparison against DataDesativar.
                _dataAtivar = value;
            }
        }

        //BP            
        public System.DateTime DataCadastramento
        {
            get
            {
                // Returns DateTime.MinValue until set; nothing in this class assigns it on
                // creation.
                return this._dataCadastramento;
            }
            set
            {
                _dataCadastramento = value;
            }
        }
        //BP            
        public System.DateTime DataDesativar
        {
            get
            {
                return this._dataDesativar;
            }
            set
            {
                // Accepts a value earlier than DataAtivar. Any ordering rule between the two dates
                // has to be enforced by the code that fills or reads this object.
                _dataDesativar = value;
            }
        }
        //BP            
        public string DescPromocao
        {
            get
            {
                return this._descPromocao;
            }
            set
            {
                // Accepts null or an empty string without any check.
                _descPromocao = value;
            }
        }
        //BP            
        public int IdBandeiraRede
        {
            get
            {
                // Returns 0 until assigned. It is a plain int, whereas IdPromocaoGrupo and
                // QtdeLimiteAtendimento are Nullable<int>.
                return this._idBandeiraRede;
            }
            set
            {
                _idBandeiraRede = value;
            }
        }
        //BP            
        public int IdPromocao
        {
            get
            {
                return this._idPromocao;
            }
            set
            {
                // Changing this does not update the IdPromocao carried by rows in the child
                // arrays.
                _idPromocao = value;
            }
        }
        //BP            
        public Nullable<int> IdPromocaoGrupo
        {
            get
            {
                // HasValue is false when no group id has been assigned, which stays distinct from
                // a group id of 0.
                return this._idPromocaoGrupo;
            }
            set
            {
                _idPromocaoGrupo = value;
            }
        }
        //BP            
        public bool IndicaCompulsoria
        {
            get
            {
                return this._indicaCompulsoria;
            }
            set
            {
                _indicaCompulsoria = value;
            }
        }
        //BP            
        public bool IndicaExclusiva
        {
            get
            {
                return this._indicaExclusiva;
            }
            set
            {
                _indicaExclusiva = value;
            }
        }
        //BP            
        public bool IndicaInativo
        {
            get
            {
                // Nothing ties IndicaInativo to LxStatus or to the activation dates; each is read
                // back exactly as stored.
                return this._indicaInativo;
            }
            set
            {
                _indicaInativo = value;
            }
        }
        //BP            
        public bool IndicaPromocaoPorCliente
        {
            get
            {
                return this._indicaPromocaoPorCliente;
            }
            set
            {
                _indicaPromocaoPorCliente = value;
            }
        }
        //BP            
        public byte LxFiltroTipoLoja
        {
            get
            {
                // A byte, so 0 to 255. The setter does no range check, and this class defines no
                // named values for LxFiltroTipoLoja or the other Lx members.
                return this._lxFiltroTipoLoja;
            }
            set
            {
                _lxFiltroTipoLoja = value;
            }
        }
        //BP            
        public byte LxFiltroTipoOperacao
        {
            get
            {
                return this._lxFiltroTipoOperacao;
            }
            set
            {
                _lxFiltroTipoOperacao = value;
            }
        }
        //BP            
        public byte LxFiltroTipoPgto
        {
            get
            {
                return this._lxFiltroTipoPgto;
            }
            set
            {
                _lxFiltroTipoPgto = value;
            }
        }
        //BP            
        public byte LxPrioridadePromocao
        {
            get
            {
                // Stored as given; no member here sorts or compares promotions by it.
                return this._lxPrioridadePromocao;
            }
            set
            {
                _lxPrioridadePromocao = value;
            }
        }
        //BP            
        public byte LxStatus
        {
            get
            {
                return this._lxStatus;
            }
            set
            {
                _lxStatus = value;
            }
        }

        //BP            
        private Nullable<int> _qtdeLimiteAtendimento;
        //BP            
        public Nullable<int> QtdeLimiteAtendimento
        {
            get
            {
                // Nullable, so a missing value stays distinct from a limit of 0, and negative
                // values are accepted.
                return this._qtdeLimiteAtendimento;
            }
            set
            {
                _qtdeLimiteAtendimento = value;
            }
        }
        //BP            
        private string _url;
        //BP            
        public string Url
        {
            get
            {
                return this._url;
            }
            set
            {
                // Stored as a plain string, with no format check or Uri parsing.
                _url = value;
            }
        }
    }
    /// <summary>
    /// Both bounds are strings with no format or ordering check, so nothing here keeps CepInicial
    /// at or below CepFinal. The type is used both by PrmPromocao and by PrmPromocaoTipoOferta.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoFiltroCep
    {
        public string CepFinal { get; set; }
        public string CepInicial { get; set; }
        public int IdPromocaoFiltroCep { get; set; }
        public int IdPrmPromocaoTipoOferta { get; set; }
    }
    /// <summary>
    /// Holds only an operation id and a promotion id with no key of its own, so two elements with
    /// the same pair cannot be told apart.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoFiltroOperacaoVenda
    {
        public int IdOperacaoVenda { get; set; }
        public int IdPromocao { get; set; }
    }
    /// <summary>
    /// IdArtigo, IdAtributo and IdSku are each nullable, so a row can name any mix of them, and
    /// nothing here requires at least one to hold a value.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoFiltroProduto
    {
        public Nullable<int> IdArtigo { get; set; }
        public Nullable<int> IdAtributo { get; set; }
        public int IdPromocao { get; set; }
        public int IdPromocaoFiltroProduto { get; set; }
        public Nullable<int> IdSku { get; set; }
        public bool IndicaExclusao { get; set; }
        public byte LxOperador { get; set; }
        /// <summary>
        /// Nullable byte, so 0 to 255 or no value; no member here sorts the filter rows by it.
        /// </summary>
        public Nullable<byte> OrdemFiltro { get; set; }
        public Nullable<int> QtdePecas { get; set; }
    }
    /// <summary>
    /// The minimum and maximum pairs for installments and percentages are independent nullables.
    /// Either bound can be absent, and nothing here checks a minimum against its maximum.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoFiltroTipoPgto
    {
        /// <summary>
        /// Any string, null included, is accepted; no length or digit check happens.
        /// </summary>
        public string BinCartao { get; set; }
        public Nullable<short> IdAdmCartao { get; set; }
        public int IdPromocao { get; set; }
        public int IdPromocaoTipoPgto { get; set; }
        public byte LxIdTipoPgto { get; set; }
        public Nullable<short> ParcelasMaxima { get; set; }
        public Nullable<short> ParcelasMinima { get; set; }
        public Nullable<decimal> PorcentagemMaxima { get; set; }
        public Nullable<decimal> PorcentagemMinima { get; set; }
    }
    /// <summary>
    /// Has the same two members as PrmPromocaoHierarquia and PrmPromocaoHorario, but the three are
    /// separate types, so an instance of one cannot be assigned where another is expected.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoGrupo
    {
        public string DescPromocaoGrupo { get; set; }
        public int IdPromocaoGrupo { get; set; }
    }
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoHierarquia
    {
        public string DescPromocaoGrupo { get; set; }
        public int IdPromocaoGrupo { get; set; }
    }
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoHorario
    {
        public string DescPromocaoGrupo { get; set; }
        public int IdPromocaoGrupo { get; set; }
    }
    /// <summary>
    /// IdVeiculoAcao is nullable, so a tag row can exist with no value there; CodigoTag and DescTag
    /// are unchecked strings.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoTag
    {
        public string CodigoTag { get; set; }
        public string DescTag { get; set; }
        public int IdPromocao { get; set; }
        public int IdPromocaoTag { get; set; }
        public Nullable<int> IdVeiculoAcao { get; set; }
    }
    /// <summary>
    /// Most numeric members here are Nullable&lt;decimal&gt; or Nullable&lt;int&gt;, while
    /// PrmPromocao keeps FatorPontuacaoComissao, PorcentagemDesconto, ValorDesconto, ValorMinimo
    /// and ValorPontuacaoComissao as plain decimals. Nothing in either class copies values between
    /// them, and an unset value here reads as no value rather than 0.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoTipoOferta
    {
        //BP            
        private string _descBeneficioPromocao;
        //BP            
        private string _descRegraPromocao;
        //BP            
        private Nullable<decimal> _fatorPontuacaoComissao;
        //BP            
        private int _idPrmPromocaoTipoOferta;
        //BP            
        private int _idPromocao;
        //BP            
        private int _idTipoOferta;
        //BP            
        private bool _indicaMultipla;
        //BP            
        private string _msgParaClienteInternet;
        //BP            
        private string _msgParaOperador;
        //BP            
        private Nullable<decimal> _porcentagemDesconto;
        //BP            
        private Nullable<int> _qtdeBrindeCupom;
        //BP            
        private Nullable<int> _qtdeMinima;
        //BP            
        private Nullable<int> _qtdePecasMaximoCliente;
        //BP            
        private bool _solicitaConfirmacaoOperador;
        //BP            
        private string _textoComprovante;
        //BP            
        private string _textoComprovanteOffline;
        //BP            
        private string _textoConfirmacaoOperador;
        //BP            
        private Nullable<decimal> _valorDesconto;
        //BP            
        private Nullable<decimal> _valorMinimo;
        //BP            
        private Nullable<decimal> _valorOfertaPrevisto;
        //BP            
        private Nullable<decimal> _valorPontuacaoComissao;
        //BP            
        private byte _lxTipoOferta;
        //BP            
        private string _codTipoOferta;
        //BP            
        private string _descTipoOferta;
        //BP            
        private bool _IndicaOffline;
        //BP            
        private PrmPromocaoArtigoBrinde[] _prmPromocaoArtigoBrindeList;
        //BP            
        private PrmPromocaoBrindeTerceiro[] _prmPromocaoBrindeTerceiroList;
        //BP            
        private PrmPromocaoEscalaValores[] _prmPromocaoEscalaValoresList;
        //BP            
        private PrmPromocaoFiltroCep[] _prmPromocaoFiltroCEPList;
        //BP            
        private PrmPromocaoOfferingSku[] _prmPromocaoOfferingSkuList;

        //BP            
        public string DescBeneficioPromocao
        {
            get
            {
                return this._descBeneficioPromocao;
            }
            set
            {
                _descBeneficioPromocao = value;
            }
        }
        //BP            
        public string DescRegraPromocao
        {
            get
            {
                return this._descRegraPromocao;
            }
            set
            {
                _descRegraPromocao = value;
            }
        }
        //BP            
        public Nullable<decimal> FatorPontuacaoComissao
        {
            get
            {
                return this._fatorPontuacaoComissao;
            }
            set
            {
                _fatorPontuacaoComissao = value;
            }
        }
        //BP            
        public int IdPrmPromocaoTipoOferta
        {
            get
            {
                // PrmPromocaoArtigoBrinde, PrmPromocaoBrindeTerceiro, PrmPromocaoEscalaValores and
                // PrmPromocaoFiltroCep rows carry a field of this name. Setting it here does not
                // update them.
                return this._idPrmPromocaoTipoOferta;
            }
            set
            {
                _idPrmPromocaoTipoOferta = value;
            }
        }
        //BP            
        public int IdPromocao
        {
            get
            {
                // Nothing checks this against the IdPromocao of the PrmPromocao whose
                // PrmPromocaoTipoOfertaList holds this object.
                return this._idPromocao;
            }
            set
            {
                _idPromocao = value;
            }
        }
        //BP            
        public int IdTipoOferta
        {
            get
            {
                return this._idTipoOferta;
            }
            set
            {
                _idTipoOferta = value;
            }
        }
        //BP            
        public bool IndicaMultipla
        {
            get
            {
                // Starts false; no member here reads it.
                return this._indicaMultipla;
            }
            set
            {
                _indicaMultipla = value;
            }
        }
        //BP            
        public string MsgParaClienteInternet
        {
            get
            {
                return this._msgParaClienteInternet;
            }
            set
            {
                _msgParaClienteInternet = value;
            }
        }
        //BP            
        public string MsgParaOperador
        {
            get
            {
                return this._msgParaOperador;
            }
            set
            {
                _msgParaOperador = value;
            }
        }
        //BP            
        public Nullable<decimal> PorcentagemDesconto
        {
            get
            {
                return this._porcentagemDesconto;
            }
            set
            {
                _porcentagemDesconto = value;
            }
        }
        //BP            
        public Nullable<int> QtdeBrindeCupom
        {
            get
            {
                // QtdeBrindeCupom, QtdeMinima and QtdePecasMaximoCliente are nullable ints, so an
                // unset quantity has no value rather than 0, and negative values are accepted.
                return this._qtdeBrindeCupom;
            }
            set
            {
                _qtdeBrindeCupom = value;
            }
        }
        //BP            
        public Nullable<int> QtdeMinima
        {
            get
            {
                return this._qtdeMinima;
            }
            set
            {
                _qtdeMinima = value;
            }
        }
        //BP            
        public Nullable<int> QtdePecasMaximoCliente
        {
            get
            {
                return this._qtdePecasMaximoCliente;
            }
            set
            {
                _qtdePecasMaximoCliente = value;
            }
        }
        //BP            
        public bool SolicitaConfirmacaoOperador
        {
            get
            {
                // Stored apart from TextoConfirmacaoOperador. The flag can be true while the text
                // is null, and nothing here ties them together.
                return this._solicitaConfirmacaoOperador;
            }
            set
            {
                _solicitaConfirmacaoOperador = value;
            }
        }
        //BP            
        public string TextoComprovante
        {
            get
            {
                return this._textoComprovante;
            }
            set
            {
                _textoComprovante = value;
            }
        }
        //BP            
        public string TextoComprovanteOffline
        {
            get
            {
                // Kept beside TextoComprovante and the IndicaOffline flag; no member picks between
                // the two texts based on IndicaOffline.
                return this._textoComprovanteOffline;
            }
            set
            {
                _textoComprovanteOffline = value;
            }
        }
        //BP            
        public string TextoConfirmacaoOperador
        {
            get
            {
                return this._textoConfirmacaoOperador;
            }
            set
            {
                _textoConfirmacaoOperador = value;
            }
        }
        //BP            
        public Nullable<decimal> ValorDesconto
        {
            get
            {
                return this._valorDesconto;
            }
            set
            {
                _valorDesconto = value;
            }
        }
        //BP            
        public Nullable<decimal> ValorMinimo
        {
            get
            {
                return this._valorMinimo;
            }
            set
            {
                _valorMinimo = value;
            }
        }
        //BP            
        public Nullable<decimal> ValorOfertaPrevisto
        {
            get
            {
                // Nullable and stored only; nothing derives it from ValorDesconto or
                // PorcentagemDesconto.
                return this._valorOfertaPrevisto;
            }
            set
            {
                _valorOfertaPrevisto = value;
            }
        }
        //BP            
        public Nullable<decimal> ValorPontuacaoComissao
        {
            get
            {
                return this._valorPontuacaoComissao;
            }
            set
            {
                _valorPontuacaoComissao = value;
            }
        }
        //BP            
        public byte LxTipoOferta
        {
            get
            {
                // IdTipoOferta, LxTipoOferta, CodTipoOferta and DescTipoOferta are four
                // independent fields. Setting one changes none of the others, so the code that
                // fills the object must keep them consistent.
                return this._lxTipoOferta;
            }
            set
            {
                _lxTipoOferta = value;
            }
        }
        //BP            
        public string CodTipoOferta
        {
            get
            {
                return this._codTipoOferta;
            }
            set
            {
                _codTipoOferta = value;
            }
        }
        //BP            
        public string DescTipoOferta
        {
            get
            {
                return this._descTipoOferta;
            }
            set
            {
                _descTipoOferta = value;
            }
        }
        //BP            
        public bool IndicaOffline
        {
            get
            {
                return this._IndicaOffline;
            }
            set
            {
                _IndicaOffline = value;
            }
        }
        //BP            
        public PrmPromocaoArtigoBrinde[] PrmPromocaoArtigoBrindeList
        {
            get
            {
                // As on PrmPromocao, arrays here start null rather than empty, and the setter
                // keeps the caller's reference instead of copying the elements.
                return this._prmPromocaoArtigoBrindeList;
            }
            set
            {
                _prmPromocaoArtigoBrindeList = value;
            }
        }
        //BP            
        public PrmPromocaoBrindeTerceiro[] PrmPromocaoBrindeTerceiroList
        {
            get
            {
                return this._prmPromocaoBrindeTerceiroList;
            }
            set
            {
                _prmPromocaoBrindeTerceiroList = value;
            }
        }
        //BP            
        public PrmPromocaoEscalaValores[] PrmPromocaoEscalaValoresList
        {
            get
            {
                // Elements repeat this class's own value members (QtdeMinima, ValorMinimo,
                // PorcentagemDesconto, ValorDesconto, QtdeBrindeCupom, FatorPontuacaoComissao,
                // ValorPontuacaoComissao). The class neither selects a row nor merges one into its
                // own values.
                return this._prmPromocaoEscalaValoresList;
            }
            set
            {
                _prmPromocaoEscalaValoresList = value;
            }
        }
        //BP            
        public PrmPromocaoFiltroCep[] PrmPromocaoFiltroCEPList
        {
            get
            {
                return this._prmPromocaoFiltroCEPList;
            }
            set
            {
                _prmPromocaoFiltroCEPList = value;
            }
        }
        //BP            
        public PrmPromocaoOfferingSku[] PrmPromocaoOfferingSkuList
        {
            get
            {
                // Its elements carry IdPromocao and no IdPrmPromocaoTipoOferta, so, unlike the
                // other arrays of this class, they hold no field matching this offer type's own
                // key.
                return this._prmPromocaoOfferingSkuList;
            }
            set
            {
                _prmPromocaoOfferingSkuList = value;
            }
        }
    }
}
