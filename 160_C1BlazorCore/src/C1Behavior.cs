using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Defines the base class for behaviors.
    /// </summary>
    public abstract class C1Behavior<T> : ComponentBase, System.IDisposable where T : ComponentBase
    {
        /// <summary>
        /// Attaches the behavior to the its view.
        /// </summary>
        /// <param name="view">Target view.</param>
        public void Attach(T view)
        {
            OnAttachedTo(view);
        }

        /// <summary>
        /// Detaches the behavior from the its view.
        /// </summary>
        /// <param name="o">Target view.</param>
        public void Detach(T o)
        {
            OnDetachingFrom(o);
        }

        /// <summary>
        /// Performs actions prior to attach the behavior to the target view.
        /// </summary>
        /// <param name="view">Target view.</param>
        protected virtual void OnAttachedTo(T view)
        {
        }

        /// <summary>
        /// Performs actions prior to detach the behavior from the target view.
        /// </summary>
        /// <param name="view">Target view.</param>
        protected virtual void OnDetachingFrom(T view)
        {
        }

        /// <summary>
        /// Gets associated object.
        /// </summary>
        [CascadingParameter]
        protected T AssociatedObject { get; set; }

        /// <inheritdoc />
        protected override void OnInitialized()
        {
            // Attaches to the cascaded T; without an enclosing cascade of that type the parameter
            // is null, and null is passed to OnAttachedTo.
            Attach(this.AssociatedObject);
        }

        /// <summary>
        /// Detaches the behavior from the associated object.
        /// </summary>
        public void Dispose()
        {
            // Detaches from whatever AssociatedObject holds at disposal, which is the value used
            // to attach unless it has changed since.
            Detach(this.AssociatedObject);
        }
    }
}
