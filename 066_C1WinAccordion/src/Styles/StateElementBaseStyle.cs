/*
 * Base for styles with several states that resolves which style a state inherits from: first
 * through an owner implementing ILongDistanceInheritance, then through the owner's Default entry.
 */
using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Styles;

namespace C1.Win.Accordion.Styles
{
    public class StateElementBaseStyle : BaseC1FrameworkStyle
    {
        static private string s_parentPropertyName = "Default";

        [Browsable(false)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            get
            {
                StyledPropertyCollection owner = Owner;
                if (owner != null)
                {
                    object value;

                    // For states of a page this would be normal and header state of a page
                    ILongDistanceInheritance li = owner as ILongDistanceInheritance;
                    if (li != null)
                    {
                        StyledPropertyCollection parent = li.GetParent();
                        // If the distant parent has no entry with this name, lookup moves on to
                        // the Default fallback instead of returning null.
                        if (parent != null && parent.TryGetProperty(out value, Name))
                            return value as StyledPropertyCollection;
                    }

                    // Default style of any element to the default element 
                    if ((Name != s_parentPropertyName) && (owner.TryGetProperty(out value, s_parentPropertyName)))
                        return value as StyledPropertyCollection;
                }
                // Reached with no owner, or when neither lookup finds an entry; a style named
                // Default never falls back to itself.
                return null;
            }
        }
    }
}
