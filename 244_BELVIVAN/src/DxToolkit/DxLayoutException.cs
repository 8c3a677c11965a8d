/*
 * Defines the exception type raised for layout errors, carrying a message.
 */
using System;

namespace BELVIVAN.DxToolkit
{
    public class DxLayoutException : Exception
    {
        public DxLayoutException(string message) : base(message) { }
    }
}
