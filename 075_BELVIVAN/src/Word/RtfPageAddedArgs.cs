/*
 * Event data carrying the RTF content of a newly added page, fixed at construction.
 */
using System;
using BELVIVAN.Word.Objects;

namespace BELVIVAN.Word
{
    class RtfPageAddedArgs : EventArgs
    {
        public readonly IRtfContent Content;

        public RtfPageAddedArgs(IRtfContent content)
        {
            this.Content = content;
        }
    }
}
