using System.IO;
using System.IO.Compression;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Util
{
    public static class Auxiliar
    {
        /// <summary>
        /// Zips the file of that name in the temp folder (where GravarArquivoNoDisco writes) and returns the zip's bytes.
        /// </summary>
        public static byte[] CompactarArquivo(string nomeArquivo)
        {
            using (var memoria = new MemoryStream())
            {
                using (var zip = new ZipArchive(memoria, ZipArchiveMode.Create))
                    zip.CreateEntryFromFile(Path.Combine(Path.GetTempPath(), nomeArquivo), nomeArquivo);
                return memoria.ToArray();
            }
        }
    }
}
