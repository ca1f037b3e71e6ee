/*
 * Error type derived from BlocoXException that passes its message and optional inner exception
 * straight to the base.
 */
using System;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Excecoes
{
    public class ConsultException : BlocoXException
    {
        public ConsultException()
        {

        }

        public ConsultException(string message) : base(message)
        {
        }

        public ConsultException(string message, Exception inner)
        : base(message, inner)
        {
        }
    }
}
