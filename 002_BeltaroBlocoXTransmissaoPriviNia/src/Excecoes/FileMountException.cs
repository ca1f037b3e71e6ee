/*
 * Error type derived from BlocoXException that passes its message and optional inner exception
 * straight to the base.
 */
using System;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Excecoes
{
    public class FileMountException : BlocoXException
    {
        public FileMountException()
        {

        }

        public FileMountException(string message) : base(message)
        {
        }

        public FileMountException(string message, Exception inner)
        : base(message, inner)
        {
        }
    }
}
