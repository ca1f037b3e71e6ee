using System.Runtime.InteropServices;

namespace Beltaro.Etl.Integration.Model
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class LojasVarejo
    {

     /// <summary>
     /// Branch entry for TabelasFiliaisSel. EtlInstalado is a string here, as in ConfigCarga.
     /// </summary>
     public string CodigoFilialDesc { get; set; }
     public string CodigoFilial { get; set; }
     public string CodFilial { get; set; }
     public string Filial { get; set; }
     /// <summary>
     /// Se o etl está instalado ou não
     /// </summary>
    public string EtlInstalado { get; set; }
    }
}
