/*
 * Describes one row of PrmPromocaoTipoOferta.PrmPromocaoBrindeTerceiroList through auto-properties
 * with no logic. QtdePecas and ValorCustoOferta are nullable, so an unset value stays distinct
 * from 0, while the int ids read 0 until assigned.
 */
using System;

namespace PriviNia.Business.Promotion
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PrmPromocaoBrindeTerceiro
    {
        //BP            
        public int IdPromocaoBrindeTerceiro { get; set; }

        //BP            
        public int IdPrmPromocaoTipoOferta { get; set; }

        //BP            
        public int IdParceiroEnvio { get; set; }

        //BP            
        public int CodBrindeParceiro { get; set; }

        //BP            
        public string DescBrindeParceiro { get; set; }

        //BP            
        public Nullable<int> QtdePecas { get; set; }

        //BP            
        public Nullable<decimal> ValorCustoOferta { get; set; }

    }
}
