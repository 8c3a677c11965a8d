// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/IKeyName.cs (no part of this edition holds it).
using System.ComponentModel;

namespace C1.GanttView
{
    /// <summary>
    /// Defines a basic interface for all objects in RenvaLin
    /// that can determine their keys by name.
    /// </summary>
    public interface IKeyName : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the key name.
        /// </summary>
        string KeyName { get; }
    }
}
