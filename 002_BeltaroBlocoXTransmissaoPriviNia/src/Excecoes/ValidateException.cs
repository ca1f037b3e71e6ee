/*
 * Error type derived from BlocoXException that passes its message and optional inner exception
 * straight to the base.
 */
using System;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Excecoes
{
    public class ValidateException : BlocoXException
    {
        public ValidateException()
        {

        }

        public ValidateException(string message) : base(message)
        {
        }

        public ValidateException(string message, Exception inner)
        : base(message, inner)
        {
        }
    }
}
