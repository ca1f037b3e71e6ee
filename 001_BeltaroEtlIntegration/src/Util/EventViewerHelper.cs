/*
 * Writes one message to the Windows event log under a given source, first creating the source in a
 * fixed custom log if it is not registered.
 */
using System.Diagnostics;

namespace Beltaro.Etl.Integration.Util
{
    public static class EventViewerHelper
    {
        public static void RegistrarMensagem(string origemMensagem, string conteudoMensagem,
            EventLogEntryType tipoMensagem)
        {
           
            // WriteEntry needs a registered source, so a missing one is created before the entry
            // is written.
            if (!EventLog.SourceExists(origemMensagem))
                EventLog.CreateEventSource(origemMensagem, "PriviNia Business Promotion");

#pragma warning disable CA1416 // Esta chamada é compatível com a plataforma somente no Windows
            using (var evento = new EventLog())
            {
                evento.Source = origemMensagem;

                evento.WriteEntry(conteudoMensagem, tipoMensagem);
            }
#pragma warning restore CA1416 // Esta chamada é compatível com a plataforma somente no Windows
        }
    }
}
