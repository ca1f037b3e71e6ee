/*
 * Names one table to load, with its ETL type id and the boolean flags CtrlEmpresa, CtrlRede and
 * CtrlFilial.
 */
using System.Runtime.InteropServices;
using Beltaro.Etl.Integration.Services;

namespace Beltaro.Etl.Integration.Model
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TabelasCarga
    {
        public short IdEtlTipo { get; set; }
        public string Tabela { get; set; }
        public bool CtrlEmpresa { get; set; }
        public bool CtrlRede { get; set; }
        public bool CtrlFilial { get; set; }
    }
}
