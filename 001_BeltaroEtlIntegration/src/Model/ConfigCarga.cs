/*
 * Holds the settings of one load request: connection details for the target API, the store it
 * concerns, a reference start date, and three selection lists of tables, stores and filters.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Beltaro.Etl.Integration.Util;

namespace Beltaro.Etl.Integration.Model
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    
    public class ConfigCarga : BindableBase
    {
        public byte Operacao { get; set; }
        /// <summary>
        /// Indica se o ETL está instalado 
        /// 1=Instalado 0=Não informado
        /// </summary>
        public string EtlInstalado { get; set; }

        public string CodigoFilial { get; set; }
        /// <summary>
        /// Codigo da loja
        /// </summary>
        public string CodFilial { get; set; }
        /// <summary>
        /// Nome da filial
        /// </summary>
        public string Filial { get; set; } 
       
        public string Url { get; set; }
        
        public string Porta { get; set; }
        
        public string Usuario { get; set; }
        
        public string Senha { get; set; }
        
        public bool UtilizaSaas { get; set; }
        
        public string Origem { get; set; }
        
        public string DataInicialReferencia { get; set; }
        /// <summary>
        /// These lists stay null here, and ConfigCargaEx fills them with empty lists. As
        /// auto-properties, they raise no PropertyChanged despite the BindableBase base.
        /// </summary>
        public List<TabelasCarga> TabelasCargaSel { get; set; }
         public List<LojasVarejo> TabelasFiliaisSel { get; set; }
         public List<FiltroTabela> TabelasFiltroSel { get; set; }

         public ConfigCarga()
        {
        }

    }

}
