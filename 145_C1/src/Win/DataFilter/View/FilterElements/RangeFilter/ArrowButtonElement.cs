/*
 * Base for spin arrow buttons; each holds the editor whose value it steps.
 */
using C1.Framework;

namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class ArrowButtonElement : RepeatButtonElement
    {
        public ArrowButtonElement(EditorElement editor)
		{
			Owner = editor;
		}

        protected EditorElement Owner { get; private set; }
    }
}
