/*
 * Error derived from BlocoXException; GravarArquivoNoDisco wraps write failures in it, keeping the
 * original as inner.
 */
using System;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Excecoes
{
    public class SaveException : BlocoXException
    {
        public SaveException()
        {

        }

        public SaveException(string message) : base(message)
        {
        }

        public SaveException(string message, Exception inner)
        : base(message, inner)
        {
        }
    }
}
