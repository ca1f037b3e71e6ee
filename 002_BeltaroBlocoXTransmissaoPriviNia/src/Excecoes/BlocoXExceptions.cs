/*
 * Defines the exception types for Bloco X errors. Four of them derive from BlocoXException and
 * only pass the message and inner exception through to it. NullParameterBlocoXException derives
 * from ArgumentNullException instead, so handlers that catch ArgumentException or
 * ArgumentNullException also receive it.
 */
using System;

namespace Beltaro.BlocoX.Transmissao.PriviNia.Excecoes
{
    public class NullAddressException : BlocoXException
    {
        public NullAddressException() { }

        public NullAddressException(string message) : base(message) { }

        public NullAddressException(string message, Exception inner) : base(message, inner) { }
    }

    public class NullParameterBlocoXException : ArgumentNullException
    {
    
        public NullParameterBlocoXException() {}

        /// <summary>
        /// Passes null as the parameter name, so only the message is set; use the two-string
        /// overload to name the parameter.
        /// </summary>
        public  NullParameterBlocoXException(string message) : base(null, message) { }

        public NullParameterBlocoXException(string paramName, string message) : base(paramName, message) { }

        /// <summary>
        /// Goes to ArgumentNullException's message-and-inner overload, so ParamName is left unset.
        /// </summary>
        public NullParameterBlocoXException(string message, Exception inner) : base(message, inner) { }
    }

    public class TransmissionException : BlocoXException
    {
        public TransmissionException() { }

        public TransmissionException(string message) : base(message) { }

        public TransmissionException(string message, Exception inner) : base(message, inner) { }
    }

    public class InvalidDateException : BlocoXException
    {
        public InvalidDateException() { }

        public InvalidDateException(string message) : base(message) { }

        public InvalidDateException(string message, Exception inner) : base(message, inner) { }
    }

    public class OperationScheduleException : BlocoXException
    {
        public OperationScheduleException() { }

        public OperationScheduleException(string message) : base(message) { }

        public OperationScheduleException(string message, Exception inner) : base(message, inner) { }
    }
}
