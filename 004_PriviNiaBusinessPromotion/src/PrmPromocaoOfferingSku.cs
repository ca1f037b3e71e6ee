/*
 * Associates a promotion id with a SKU id, a Sku object and a quantity through field-backed
 * properties with no logic.
 */
namespace PriviNia.Business.Promotion
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoOfferingSku
    {
        //BP            
        private int _IdPromocao;
        //BP            
        private int _QtdOffering;
        /// <summary>
        /// Kept apart from _sku: setting IdSku neither loads nor replaces Sku, and assigning Sku
        /// leaves IdSku unchanged, so callers must set both.
        /// </summary>
        private int _idSku;
        private Sku _sku;

        //BP            
        public int IdPromocao
        {
            get
            {
                return this._IdPromocao;
            }
            set
            {
                _IdPromocao = value;
            }
        }
        /// <summary>
        /// Defaults to 0 and accepts any int, negatives included.
        /// </summary>
        public int QtdOffering
        {
            get
            {
                return this._QtdOffering;
            }
            set
            {
                _QtdOffering = value;
            }
        }

        public int IdSku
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

        /// <summary>
        /// Null until assigned, so readers must check it before use.
        /// </summary>
        public Sku Sku
        {
            get
            {
                return this._sku;
            }
            set
            {
                _sku = value;
            }
        }
    }
}
