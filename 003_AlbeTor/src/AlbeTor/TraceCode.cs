using System;
using System.IO;

namespace AlbeTor
{
    public class TraceCode
    {
        /// <summary>
        /// Appends a line to the trace file whose presence switches tracing on (see cDtef).
        /// </summary>
        public void saveTraceLogDtef(string metodo, int retorno)
        {
            File.AppendAllText(@"C:\temp\JallaLioTraceLog.bin", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fff") + " " + metodo + " = " + retorno + Environment.NewLine);
        }
    }
}
