/*
 * Argument exception whose fixed message reports that an id is missing.
 */
using System;

namespace C1.Win.Layout
{
    internal class IdNotFoundException : ArgumentException
    {
        public override string Message
        {
            get { return "The specified id is not found in the collection."; }
        }
    }
}
