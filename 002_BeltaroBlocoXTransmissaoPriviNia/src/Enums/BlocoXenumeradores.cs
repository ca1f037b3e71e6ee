/*
 * Lists the target environment and the kind of Bloco X file transmitted.
 */
namespace Beltaro.BlocoX.Transmissao.PriviNia.Enums
{
    public enum TipoAmbienteBlocoX
    {
        Homologacao = 0,
        Producao = 1
    }

    public enum TipoArquivoBlocoX
    {
        ReducaoZ = 0,
        EstoqueMensal = 1
    }
}
