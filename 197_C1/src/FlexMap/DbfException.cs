using System;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents an exception when reading a Dbf (.dbf) file
    /// </summary>
    class DbfException : Exception
    {
        public DbfException()
        {
        }

        public DbfException(string msg)
            : base(msg)
        {
        }

        public DbfException(string msg, Exception internalException)
            : base(msg, internalException)
        {
        }
    }
}
