/*
 * Exceptions for DA40 data; format errors subtype DA40Exception.
 */
using System;
namespace FileConverter.Models.DA40
{
    public class DA40Exception(string message = "") : Exception(message)
    {
    }

    class DA40FormatException(string message) : DA40Exception(message)
    {
    }
}
