/*
 * Loads the BlocoX service parameters for one branch. It opens a connection, runs the join query
 * from QueriesRepository with the branch code bound as @CodigoFilial, and maps each row into a
 * ParametrosServicoBlocoXdto. Only an IOException is rewrapped; other errors propagate unchanged.
 */
using System.Data.SqlClient;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Repository
{
    public static class ParametrosBlocoXRepository
    {
        public static DTOs.ParametrosServicoBlocoXdto BuscarParametrosBlocoX(string codigoFilial, string connectionString)
        {
            var parametroBlocoX = new DTOs.ParametrosServicoBlocoXdto();

            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    SqlCommand comm = new SqlCommand(QueriesRepository.QuerieBuscarParametrosBlocoX(), conn);
                    conn.Open();

                    comm.Parameters.AddWithValue("@CodigoFilial", codigoFilial);

                    SqlDataReader dr = comm.ExecuteReader();
                    // When several rows match, each one replaces the last, so the final row wins;
                    // with no rows the default-constructed DTO created above is returned.
                    while (dr.Read())
                    {
                        parametroBlocoX = new DTOs.ParametrosServicoBlocoXdto(dr);
                    }

                    dr.Close();
                    conn.Close();
                }
            }
            catch (System.IO.IOException ex)
            {
                throw new System.Exception(ex.Message, ex);
            }

            return parametroBlocoX;
        }
    }
}
