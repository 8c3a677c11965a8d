/*
 * Read-only contract for a component that exposes its initializing flag, container, child
 * components and elements, plus editor data: new-item types, default type index and caption.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Framework;
using SmartAssembly.Attributes;

namespace C1.Win.InputPanel
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    interface IInputComponent
    {
        bool Initializing { get; }
        IContainer Container { get; }
        InputComponentCollection GetComponents();
        ElementList GetElements();
        NewItemType[] GetEditorNewItemTypes();
        int GetDefaultNewTypeIndex();
        string GetEditorCaption();
    }
}
