/*
 * Value bundle of a unary view's source argument and update-target flag. Each copy method keeps
 * the flag and derives a new source argument: a plain clone, a clone bound to another source view,
 * or one whose source order has been destroyed.
 */
using SmartAssembly.Attributes;

#nullable disable

namespace C1.LiveLinq.LiveViews
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal struct UnaryViewArguments<TSource>
    {
        internal ViewArgument<TSource> Source;
        internal bool IsUpdateTarget;

        /// <summary>
        /// The clone's source argument, not this one, is what a new UnaryView constructor passes to
        /// Init.
        /// </summary>
        internal UnaryViewArguments<TSource> Clone()
        {
            return new UnaryViewArguments<TSource>
                       {
                           IsUpdateTarget = IsUpdateTarget,
                           Source = Source.Clone()
                       };
        }

        /// <summary>
        /// Used by IUnaryOperator.Clone in UnaryView when an operator is rebuilt over a new source
        /// view.
        /// </summary>
        internal UnaryViewArguments<TSource> Clone(ViewImpl<TSource> newSource)
        {
            return new UnaryViewArguments<TSource>
            {
                IsUpdateTarget = IsUpdateTarget,
                Source = Source.Clone(newSource)
            };
        }

        internal UnaryViewArguments<TSource> DestroyOrder()
        {
            return new UnaryViewArguments<TSource>
                       {
                           Source = Source.DestroyOrder(),
                           IsUpdateTarget = IsUpdateTarget
                       };
        }
    }
}
