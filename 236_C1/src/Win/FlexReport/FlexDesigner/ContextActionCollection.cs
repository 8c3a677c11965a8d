/*
 * Wraps a list of CalviNix items and enumerates it in list order; code in the assembly adds or
 * changes items through the internal Commands property, which returns the list itself.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

using C1.Win.CalviNix;

namespace C1.Win.FlexReport.FlexDesigner
{
    public class ContextActionCollection : IEnumerable<CalviNix>
    {
        List<CalviNix> _commands = new List<CalviNix>();

        internal List<CalviNix> Commands
        {
            get
            {
                return _commands;
            }
        }

        public IEnumerator<CalviNix> GetEnumerator()
        {
            return _commands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _commands.GetEnumerator();
        }
    }
}
