/*
 * Carries the result of the customer promotions check. GetCurrentPromos copies Resultado into the
 * attendance, takes Mensagem only when Resultado is false, and takes PromotionsCustomer only when
 * Resultado is true and the list is non-null.
 */
using System.Runtime.InteropServices;

namespace PriviNia.Business.Promotion
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionsCustomerResult
    {
        private string _mensagem;

        public string Mensagem
        {
            get { return _mensagem; }
            set { _mensagem = value; }
        }

        private PrmPromocao[] _promotionsCustomer;

        public PrmPromocao[] PromotionsCustomer
        {
            get { return _promotionsCustomer; }
            set { _promotionsCustomer = value; }
        }

        private bool _resultado;

        public bool Resultado
        {
            get { return _resultado; }
            set { _resultado = value; }
        }


    }
}
