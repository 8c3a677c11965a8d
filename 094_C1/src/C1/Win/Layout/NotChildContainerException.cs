/*
 * An empty Exception subclass that adds no members or message.
 */
using System;

namespace C1.Win.Layout
{
    class NotChildContainerException : Exception
    {
    }
}
