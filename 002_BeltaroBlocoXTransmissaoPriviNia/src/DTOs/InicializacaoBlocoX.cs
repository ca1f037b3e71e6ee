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
        /// <summary>
        /// Private, so only Completar sets or reads it; callers of this DTO cannot get the send
        /// address.
        /// </summary>
        private string UrlEnvio { get; set; }
        public string UrlConsulta { get; private set; }
        public string Cnpj { get; set; }

        public ParametrosServicoBlocoXdto() { }

        public ParametrosServicoBlocoXdto(IDataReader dr1)
        {
            Completar(dr1);
        }

        /// <summary>
        /// Throws if a column is missing or holds DBNull, since GetString does not accept null
        /// values; each value is trimmed, so padded fixed-width columns come back without trailing
        /// spaces.
        /// </summary>
        private void Completar(IDataReader dr1)
        {
            UrlEnvio = dr1.GetString(dr1.GetOrdinal("URL_ENVIO")).Trim();
            UrlConsulta = dr1.GetString(dr1.GetOrdinal("URL_CONSULTA")).Trim();
            Cnpj = dr1.GetString(dr1.GetOrdinal("CGC_CPF")).Trim();
        }


    }
}
