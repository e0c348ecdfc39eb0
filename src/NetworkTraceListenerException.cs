/*
 * The trace listener throws this exception when connecting fails; its internal constructors mean
 * only this assembly raises it.
 */
using System;

namespace AlviNia.Diagnostic
{
    [Serializable]
    public class NetworkTraceListenerException : Exception
    {
        internal NetworkTraceListenerException() { }
        internal NetworkTraceListenerException(String message) : base(message) {}
        internal NetworkTraceListenerException(String message, Exception inner) : base(message, inner) {}
    }
}
