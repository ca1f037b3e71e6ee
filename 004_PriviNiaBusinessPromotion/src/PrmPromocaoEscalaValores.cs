/*
 * Holds one row of PrmPromocaoTipoOferta.PrmPromocaoEscalaValoresList as auto-properties with no
 * logic, repeating the value members of that class but stored apart from them.
 */
using System;

namespace PriviNia.Business.Promotion
{
    /// <summary>
    /// Every value member is nullable, so a missing quantity or amount has no value rather than 0;
    /// nothing here sorts rows by QtdeMinima or ValorMinimo.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoEscalaValores
    {
        //BP            
        public Nullable<decimal> FatorPontuacaoComissao { get; set; }

        //BP            
        public int IdPromocaoEscala { get; set; }

        //BP            
        public int IdPrmPromocaoTipoOferta { get; set; }

        //BP            
        public Nullable<decimal> PorcentagemDesconto { get; set; }

        //BP            
        public Nullable<int> QtdeBrindeCupom { get; set; }

        //BP            
        public Nullable<int> QtdeMinima { get; set; }

        //BP            
        public Nullable<decimal> ValorDesconto { get; set; }

        //BP            
        public Nullable<decimal> ValorMinimo { get; set; }

        //BP            
        public Nullable<decimal> ValorPontuacaoComissao { get; set; }

    }
}
