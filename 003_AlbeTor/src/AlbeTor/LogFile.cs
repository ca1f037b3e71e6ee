using System;
using System.IO;

namespace AlbeTor
{
    public class LogFile
    {
        /// <summary>
        /// Appends a dated entry to the day's transaction log in the temp folder.
        /// </summary>
        public void saveLogJallaLio(string origem, string mensagem)
        {
            string sArquivo = Path.Combine(Path.GetTempPath(), "JallaLio" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            File.AppendAllText(sArquivo, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " " + origem + Environment.NewLine + mensagem + Environment.NewLine);
        }
    }
}
