/*
 * The text label of a tag; it adds nothing to TextElement.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Input
{
	internal class TagTextElement : TextElement
	{
		public TagTextElement(string text) : base(text)
		{

		}
	}
}
