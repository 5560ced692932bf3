/*
 * An exception type that carries no message or data of its own.
 */
using System;

public class ProcessingException : Exception
{
    public ProcessingException()
    {
    }
}
