/*
 * Carries a service call's result value together with error details. A new instance reports no
 * error. AddError sets HasError, the message and the stack trace but leaves Exception and Value
 * unchanged, and Initialize sets only Value.
 */
using System;

namespace TeldaLio.Utilites
{
    public class ServiceReturnObject<T>
    {
        public ServiceReturnObject()
        {
            HasError = false;
            ErrorString = string.Empty;
            Exception = null;
        }

        public bool HasError { get; set; }
        public string ErrorString { get; set; }
        public string StackTrace { get; set; }
        public Exception Exception { get; set; }
        public T Value { get; set; }

        public void Initialize(T value)
        {
            Value = value;
        }

        public void AddError(string error, string stackTrace = "")
        {
            HasError = true;
            ErrorString = error;
            StackTrace = stackTrace;
        }
    }
}
