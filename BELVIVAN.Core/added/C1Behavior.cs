// Written for the build: the WPF edition of the behaviour base (180's C1Behavior stands on WinUI's XAML behaviors
// library, which WPF lacks). A behaviour is attached to one element: Attach sets AssociatedObject and calls
// OnAttachedTo, Detach calls OnDetachingFrom and clears it.
using System;
using System.Windows;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Defines a behaviour attached to an element of type T.
    /// </summary>
    public abstract class C1Behavior<T> : DependencyObject where T : FrameworkElement
    {
        /// <summary>
        /// Gets the element the behaviour is attached to.
        /// </summary>
        public T AssociatedObject { get; private set; }

        /// <summary>
        /// Attaches the behaviour to an element.
        /// </summary>
        public void Attach(T element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached to an element.");
            AssociatedObject = element;
            OnAttached();
        }

        /// <summary>
        /// Detaches the behaviour from its element.
        /// </summary>
        public void Detach()
        {
            if (AssociatedObject == null)
                return;
            OnDetaching();
            AssociatedObject = null;
        }

        /// <summary>
        /// Called when the behaviour is attached.
        /// </summary>
        protected virtual void OnAttached()
        {
            OnAttachedTo(AssociatedObject);
        }

        /// <summary>
        /// Called when the behaviour is being detached.
        /// </summary>
        protected virtual void OnDetaching()
        {
            OnDetachingFrom(AssociatedObject);
        }

        /// <summary>
        /// Handles the attachment to the element.
        /// </summary>
        protected virtual void OnAttachedTo(T view)
        {
        }

        /// <summary>
        /// Handles the detachment from the element.
        /// </summary>
        protected virtual void OnDetachingFrom(T view)
        {
        }
    }
}
