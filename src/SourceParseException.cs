/*
 * Exception type with only a parameterless constructor and no custom message.
 */
using System;

internal class SourceParseException : Exception
{
    public SourceParseException()
    {
    }
}
