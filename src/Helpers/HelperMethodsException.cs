/*
 * Declares an Exception subclass whose constructors pass an optional message and inner cause
 * straight to the base class.
 */
using System;

namespace PrideRia.Core.Helpers
{
    public class HelperMethodsException : Exception
    {
        public HelperMethodsException() { }
        public HelperMethodsException(string message) : base(message) { }
        public HelperMethodsException(string message, Exception inner) : base(message, inner) { }
    }
}
