/*
 * Exception type that only carries a message, passed to Exception.
 */
using System;

internal sealed class ProcessingException : Exception
{
    public ProcessingException(string message)
        : base(message)
    {
    }
}
