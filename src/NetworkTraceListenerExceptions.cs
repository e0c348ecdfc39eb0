/*
 * Holds the message text for exceptions raised when the listener cannot connect.
 */
using System;

namespace AlviNia.Diagnostic
{
    internal static class NetworkTraceListenerExceptions
    {
        internal const String ConnectionError = "The listener could not connect to the far end.";
    }
}
