/*
 * Holds one sale as the point-of-sale builds it, with header fields, item and payment arrays, and
 * fields for promotions and a result. AddItem and AddPagamento grow the arrays one element per
 * call. AutoDual class interfaces let COM callers reach every type here through its properties.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// The sale sent by the point-of-sale: header, items, payments and, on return, its promotions.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AtendimentoEx
    {
        public string CepEntrega { get; set; }
        public string CodigoCliente { get; set; }
        public DateTime DataAtendimento { get; set; }
        public int IdLoja { get; set; }
        public string CodigoLoja { get; set; }
        public int IdOperacaoVenda { get; set; }
        public string CodigoOperacaoVenda { get; set; }
        public string CodigoPromocional { get; set; }
        public int Coo { get; set; }
        public int TipoEstoqueNegativo { get; set; }
        public decimal ValorTotal { get; set; }
        public AtendimentoItem[] ItemList { get; set; }
        public Pagamento[] PagamentoList { get; set; }
        public PrmPromocao[] PromocaoList { get; set; }
        public bool Resultado { get; set; }
        public string Mensagem { get; set; }

        /// <summary>
        /// Copies the array into a new one a slot longer on every call, so adding n items copies on
        /// the order of n² elements. A null ItemList starts out as empty.
        /// </summary>
        public void AddItem(Item item)
        {
            AtendimentoItem[] lista = ItemList ?? new AtendimentoItem[0];
            // Array.Resize replaces lista with a new array; assigning it back to ItemList is what
            // makes the added item visible.
            Array.Resize(ref lista, lista.Length + 1);
            lista[lista.Length - 1] = item;
            ItemList = lista;
        }

        /// <summary>
        /// Grows PagamentoList exactly as AddItem grows ItemList, starting from empty when the list
        /// is null.
        /// </summary>
        public void AddPagamento(Pagamento pagamento)
        {
            Pagamento[] lista = PagamentoList ?? new Pagamento[0];
            Array.Resize(ref lista, lista.Length + 1);
            lista[lista.Length - 1] = pagamento;
            PagamentoList = lista;
        }
    }

    /// <summary>
    /// KnownType(Item) lets DataContractSerializer accept an Item stored in an AtendimentoItem
    /// slot, which is how AddItem stores it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [KnownType(typeof(Item))]
    public class AtendimentoItem
    {
        public int SeqItem { get; set; }
        public int IdSku { get; set; }
        public int IdArtigo { get; set; }
        public string CodigoBarra { get; set; }
        public decimal Qtde { get; set; }
        public decimal PrecoOriginal { get; set; }
        public decimal Desconto { get; set; }
    }

    /// <summary>
    /// A sale item as AddItem takes it, with the article code the product lookup sends.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Item : AtendimentoItem
    {
        public string CodArtigo { get; set; }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Pagamento
    {
        public int IdTipoPgto { get; set; }
        public decimal Valor { get; set; }
    }
}
