/*
 * Holds one PrmPromocaoArtigoBrinde row, the element type of
 * PrmPromocaoTipoOferta.PrmPromocaoArtigoBrindeList. It uses field-backed properties whose getters
 * and setters only read and write their field, with no checks or derived values.
 */
using System;

namespace PriviNia.Business.Promotion
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoArtigoBrinde
    {
        //BP            
        private int _idPromocaoTipoOferta;
        //BP            
        private Nullable<int> _idArtigo;
        //BP            
        private Nullable<int> _idAtributo;
        //BP            
        private int _idPrmPromocaoTipoOferta;
        //BP            
        private int _idPromocaoArtigoBrinde;
        //BP            
        private Nullable<int> _idSku;
        //BP            
        private int _qtdePecas;
        /// <summary>
        /// Starts false, and nothing in the class sets it from IdSku or any other member.
        /// </summary>
        private bool _indicaOfertaSku;

        //BP            
        public int IdPromocaoTipoOferta
        {
            // IdPromocaoTipoOferta and IdPrmPromocaoTipoOferta are two separate fields, and
            // writing one leaves the other as it was. Both must be set if readers of either are
            // expected.
            get
            {
                return this._idPromocaoTipoOferta;
            }
            set
            {
                _idPromocaoTipoOferta = value;
            }
        }
        //BP            
        public Nullable<int> IdArtigo
        {
            get
            {
                // IdArtigo, IdAtributo and IdSku are each nullable, so a row can name any
                // combination of them, and nothing here requires one of them to hold a value.
                return this._idArtigo;
            }
            set
            {
                _idArtigo = value;
            }
        }
        //BP            
        public Nullable<int> IdAtributo
        {
            get
            {
                return this._idAtributo;
            }
            set
            {
                _idAtributo = value;
            }
        }
        //BP            
        public int IdPrmPromocaoTipoOferta
        {
            get
            {
                return this._idPrmPromocaoTipoOferta;
            }
            set
            {
                _idPrmPromocaoTipoOferta = value;
            }
        }
        //BP            
        public int IdPromocaoArtigoBrinde
        {
            get
            {
                return this._idPromocaoArtigoBrinde;
            }
            set
            {
                _idPromocaoArtigoBrinde = value;
            }
        }
        //BP            
        public Nullable<int> IdSku
        {
            get
            {
                return this._idSku;
            }
            set
            {
                _idSku = value;
            }
        }
        //BP            
        public int QtdePecas
        {
            get
            {
                // A plain int, unlike the nullable QtdePecas of PrmPromocaoBrindeTerceiro, so a
                // row never assigned reads 0; negative values are accepted.
                return this._qtdePecas;
            }
            set
            {
                _qtdePecas = value;
            }
        }
        public bool IndicaOfertaSku
        {
            get
            {
                return this._indicaOfertaSku;
            }
            set
            {
                _indicaOfertaSku = value;
            }
        }
    }
}
