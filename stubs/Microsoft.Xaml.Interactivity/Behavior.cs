// Stand-in for the WinUI XAML behaviors library's Behavior<T> (not served on NuGet here): a behavior is
// attached to one element, then detached; the hooks run at those two points.
using System;
using Microsoft.UI.Xaml;

namespace Microsoft.Xaml.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(DependencyObject associatedObject)
        {
            if (associatedObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached to another element.");
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
                return;
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
