/*
 * Holds setup data for Bloco X transmission. ParametrosConfigBlocoX pairs an IBlocoX
 * implementation with a connection string and a branch code. ParametrosServicoBlocoXdto fills its
 * service URLs and CNPJ from the current row of a data reader.
 */
using System.Data;
using Beltaro.BlocoX.Transmissao.PriviNia.Interfaces;
using Beltaro.BlocoX.Transmissao.PriviNia.Enums;

namespace Beltaro.BlocoX.Transmissao.PriviNia.DTOs
{
    public class ParametrosConfigBlocoX
    {
        public IBlocoX BlocoX { get; set; }
        public string ConnectionString { get; set; }
        public string CodigoFilial { get; set; }
    }

    public class ParametrosServicoBlocoXdto
    {
        private string UrlEnvio { get; set; }
        public string UrlConsulta { get; private set; }
        public string Cnpj { get; set; }

        public ParametrosServicoBlocoXdto() { }

        public ParametrosServicoBlocoXdto(IDataReader dataReader)
        {
            Completar(dataReader);
        }

        /// <summary>
        /// The reader must already be on a row whose URL_ENVIO, URL_CONSULTA and CGC_CPF columns
        /// exist and hold non-null strings; each value is trimmed.
        /// </summary>
        private void Completar(IDataReader dataReader)
        {
            UrlEnvio = dataReader.GetString(dataReader.GetOrdinal("URL_ENVIO")).Trim();
            UrlConsulta = dataReader.GetString(dataReader.GetOrdinal("URL_CONSULTA")).Trim();
            Cnpj = dataReader.GetString(dataReader.GetOrdinal("CGC_CPF")).Trim();
        }


    }
}
