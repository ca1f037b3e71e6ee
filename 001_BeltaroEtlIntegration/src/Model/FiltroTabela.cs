/*
 * Describes one filter: an ETL type id, a field name, and a value of any type.
 */
using System.Runtime.InteropServices;

namespace Beltaro.Etl.Integration.Model
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class FiltroTabela
    {
        public int IdEtlTipo { get; set; }
        public string Campo { get; set; }
        public object Valor { get; set; }
    }
}
