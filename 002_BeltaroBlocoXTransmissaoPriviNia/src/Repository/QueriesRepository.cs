/*
 * Holds the SQL text that the repositories run, each query returned by a static method.
 */
namespace Beltaro.BlocoX.Transmissao.PriviNia.Repository
{
    public static class QueriesRepository
    {
        public static string QueriesBuscaUrlBlocoX()
        {
            return @"select url_envio ,URL_CONSULTA from dbo.lx_config_blocox ";
        }

        public static string QuerieBuscarParametrosBlocoX()
        {
            // Joins store to partner by branch name and partner to the BlocoX config by state
            // (UF), so the URLs returned are those of the branch's state. Inactive configs are
            // excluded, and the caller must bind @CodigoFilial.
            return @"SELECT CONFIG_BLOCOX.URL_ENVIO, CONFIG_BLOCOX.URL_CONSULTA, CLIFOR.CGC_CPF FROM DBO.LOJAS_VAREJO (NOLOCK) LOJA " +
                        " INNER JOIN DBO.CADASTRO_CLI_FOR(NOLOCK) CLIFOR " +
                         " ON LOJA.FILIAL = CLIFOR.NOME_CLIFOR " +
                         " INNER JOIN DBO.LX_CONFIG_BLOCOX CONFIG_BLOCOX " +
                        " ON CONFIG_BLOCOX.UF = CLIFOR.UF " +
                        " WHERE LOJA.CODIGO_FILIAL = @CodigoFilial AND CONFIG_BLOCOX.INATIVO = 0 ";
        }
    }
}
