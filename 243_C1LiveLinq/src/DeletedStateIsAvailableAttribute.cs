using System;
using System.Linq.Expressions;

using C1.LiveLinq.Optimization;
using C1.LiveLinq.LiveViews;

namespace C1.LiveLinq
{
    /// <summary>
    /// An attribute that provides a value of previously inaccessible publicly type's static IsAvailable property.
    /// </summary>
    /// <remarks>Required when <see cref="T:C1.LiveLinq.Deleted"/> on a publicly inaccessible type is beeing indexed.</remarks>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DeletedStateIsAvailableAttribute : Attribute
    {
        /// <summary>
        /// Gets whether Deleted state is available.
        /// </summary>
        public bool IsAvailable { get; private set; } 
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DeletedStateIsAvailableAttribute"/> class.
        /// </summary>
        /// <param name="isAvailable"><see cref="IsAvailable"/>.</param>
        public DeletedStateIsAvailableAttribute(bool isAvailable) { IsAvailable = isAvailable; }
    }
}
