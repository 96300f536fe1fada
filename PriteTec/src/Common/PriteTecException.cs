/*
 * Application-specific exception with the four standard Exception constructors, including the
 * protected serialization one, each passing its arguments straight to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace PriteTec.Common
{
    public class PriteTecException : Exception
    {
        public PriteTecException()
        {
        }

        public PriteTecException(string message) : base(message)
        {
        }

        public PriteTecException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected PriteTecException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
