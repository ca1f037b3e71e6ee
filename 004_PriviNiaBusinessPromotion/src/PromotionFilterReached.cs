/*
 * Holds the outcome of one promotion's filter check for one attendance, identified by IdPromocao
 * and the IdAtendimento Guid, with the item-level details in PromotionItemReachedList.
 */
using System;
using System.Runtime.InteropServices;

namespace PriviNia.Business.Promotion
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PromotionFilterReached
    {
        private int _IdPromocao;
        private Guid _IdAtendimento;

        public int IdPromocao
        {
            get { return _IdPromocao; }
            set { _IdPromocao = value; }
        }

        public Guid IdAtendimento
        {
            get { return _IdAtendimento; }
            set { _IdAtendimento = value; }
        }

        /// <summary>
        /// Starts false, and QtdPromocaoAtingida starts at 0, until they are set.
        /// </summary>
        private Boolean _IndicaPromocaoAtingida = false;
        public Boolean IndicaPromocaoAtingida
        {
            get { return _IndicaPromocaoAtingida; }
            set { _IndicaPromocaoAtingida = value; }
        }

        private int _QtdPromocaoAtingida;
        public int QtdPromocaoAtingida
        {
            get { return _QtdPromocaoAtingida; }
            set { _QtdPromocaoAtingida = value; }
        }

        /// <summary>
        /// Null until assigned; no empty array is created.
        /// </summary>
        private PromotionItemReached[] _promotionItemReachedList;
        public PromotionItemReached[] PromotionItemReachedList
        {
            get { return _promotionItemReachedList; }
            set { _promotionItemReachedList = value; }
        }
    }
}
