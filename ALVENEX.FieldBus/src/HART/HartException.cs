/*
 * Carries a HartError. The exception's message is the error's own message, or "HART error" when
 * the error is null.
 */
using System;

namespace ALVENEX.FieldBus.HART
{
    public class HartException : Exception
    {
        public HartError Error { get; private set; }

        public HartException(HartError error)
            : base(error == null ? "HART error" : error.Message)
        {
            Error = error;
        }
    }
}
