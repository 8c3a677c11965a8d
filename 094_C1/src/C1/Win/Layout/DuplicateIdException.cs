/*
 * Argument exception with a fixed message saying the given id already exists.
 */
using System;

namespace C1.Win.Layout
{
    internal class DuplicateIdException : ArgumentException
    {
        public override string Message
        {
            get { return "The specified id already exists in the collection."; }
        }
    }
}
