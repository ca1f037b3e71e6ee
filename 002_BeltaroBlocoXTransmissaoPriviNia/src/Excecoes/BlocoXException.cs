/*
 * Base exception for the library's error kinds; its constructors are protected, so it is only
 * created through a derived type.
 */
using System;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Excecoes
{
    public class BlocoXException : Exception
    {
        protected BlocoXException()
        {

        }

        protected BlocoXException(string message) : base(message)
        {
        }

        protected BlocoXException(string message, Exception inner)
        : base(message, inner)
        {
        }
    }
}
