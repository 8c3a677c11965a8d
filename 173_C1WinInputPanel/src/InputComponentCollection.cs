/*
 * Holds the child components of an owner and keeps the owner's element list in step with them.
 * Every insert, removal, replacement or clear made through the CollectionBase List runs a hook
 * that sets or clears the component's Owner and applies the same change, at the same index, to the
 * owner's ElementList. The hook then refreshes layout or theme. Inserted components are also added
 * to the owner's container and given a binding context, unless the owner is initializing.
 * Recursive helpers push culture and read-only updates down through nested collections.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.InputPanel
{
    [Editor("C1.Win.InputPanel.Design.InputCollectionEditor, C1.Win.InputPanel.5.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
    [ListBindable(false)]
    public class InputComponentCollection : CollectionBase
    {
        /// <summary>
        /// Set once in the constructor. It supplies the element list, container and Initializing
        /// flag that the hooks use. Changes made through InnerList bypass those hooks and leave the
        /// element list out of step.
        /// </summary>
        private IInputComponent _owner;

        internal InputComponentCollection(IInputComponent owner)
        {
            _owner = owner;
        }

        internal virtual void SetInputPanel(GaldaZoPanel inputPanel)
        {
            // A null panel is ignored, so the components keep their current panel. Only direct
            // children are updated here.
            if (inputPanel != null)
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    ((InputComponent)list[i]).InputPanel = inputPanel;
                }
            }
        }

        public InputComponent this[int index]
        {
            get
            {
                return (InputComponent)InnerList[index];
            }
            // The getter reads InnerList, but the setter goes through List so that OnValidate and
            // OnSetComplete run and the element slot is replaced.
            set
            {
                List[index] = value;
            }
        }

        public InputComponent this[string name]
        {
            // Returns the first component whose Name matches exactly, or null when none matches or
            // the name is null.
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                {
                    return (InputComponent)InnerList[index];
                }
                return null;
            }
        }

        public bool Contains(InputComponent component)
        {
            return InnerList.Contains(component);
        }

        public bool Contains(string name)
        {
            // The match is case-sensitive, and a component with a null Name never matches.
            if (name != null)
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (name.Equals(((InputComponent)list[i]).Name))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int IndexOf(InputComponent component)
        {
            return InnerList.IndexOf(component);
        }

        public int IndexOf(string name)
        {
            if (name != null)
            {
                ArrayList list = InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (name.Equals(((InputComponent)list[i]).Name))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public int Add(InputComponent component)
        {
            // Add, Insert and Remove go through List, so OnValidate and the completion hooks below
            // run for each change.
            return List.Add(component);
        }

        public void Insert(int index, InputComponent component)
        {
            List.Insert(index, component);
        }

        public void Remove(InputComponent component)
        {
            List.Remove(component);
        }

        public void Remove(string name)
        {
            // An unknown or null name is ignored.
            int index = IndexOf(name);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void Clear(bool dispose)
        {
            // With dispose, the list is copied before base.Clear, so the components can still be
            // reached after OnClear detaches them and OnClearComplete empties the element list.
            // Each one is then disposed. Without dispose, the components are only detached and
            // stay usable by the caller.
            if (dispose)
            {
                if (this.Count > 0)
                {
                    ArrayList oldList = (ArrayList)InnerList.Clone();
                    base.Clear();
                    for (int i = 0; i < oldList.Count; i++)
                    {
                        ((InputComponent)oldList[i]).Dispose();
                    }
                }
            }
            else
            {
                base.Clear();
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // Runs after an item has entered the list. It attaches the component to the owner,
            // inserts its element at the same index so the element list mirrors the collection,
            // and then sites it, sets its binding context and refreshes.
            InputComponent component = (InputComponent)value;
            component.Owner = _owner;
            C1.Framework.ElementList elements = _owner.GetElements();
            if (elements != null)
            {
                elements.Insert(index, component.XInputElement);
            }
            SiteItem(component);
            UpdateBindingContext(component);
            Refresh();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((InputComponent)value).Owner = null;
            C1.Framework.ElementList elements = _owner.GetElements();
            if (elements != null)
            {
                elements.RemoveAt(index);
            }
            Refresh();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((InputComponent)oldValue).Owner = null;
            InputComponent newComponent = (InputComponent)newValue;
            newComponent.Owner = _owner;
            C1.Framework.ElementList elements = _owner.GetElements();
            if (elements != null)
            {
                elements[index] = newComponent.XInputElement;
            }
            SiteItem(newComponent);
            UpdateBindingContext(newComponent);
            Refresh();
        }

        protected override void OnClear()
        {
            // Runs before the list is emptied, while the components can still be reached, and
            // detaches each of them from the owner.
            ArrayList list = InnerList;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                ((InputComponent)list[i]).Owner = null;
            }
        }

        protected override void OnClearComplete()
        {
            // Runs after the list is empty and clears the owner's elements to match.
            C1.Framework.ElementList elements = _owner.GetElements();
            if (elements != null)
            {
                elements.Clear();
            }
            Refresh();
        }

        protected override void OnValidate(object value)
        {
            // Rejects anything that is not an InputComponent, null included, with an
            // ArgumentException naming "item". Because this runs before any change, a rejected
            // value leaves both the list and the elements untouched.
            if (!(value is InputComponent))
            {
                throw new ArgumentException(Localization.Strings.NotDerivedFromInputComponent, "item");
            }
        }

        private void UpdateBindingContext(InputComponent component)
        {
            // Skipped while the owner is initializing. Otherwise OnBindingContextChanged is
            // triggered only for a component that has no binding context yet.
            if (!_owner.Initializing)
            {
                // Set the BindingContext.
                if (component.BindingContextInner == null)
                {
                    component.OnBindingContextChanged();
                }
            }
        }

        internal void SiteItem(InputComponent component)
        {
            // Adds an unsited component to the owner's container under a unique name derived from
            // its ID. This is skipped during initialization or when the owner has no container.
            if ((component.Site == null) && (!_owner.Initializing))
            {
                System.ComponentModel.IContainer container = _owner.Container;
                if (container != null)
                {
                    container.Add(component, InputUtil.CreateUniqueName(container, component.ID));
                }
            }
        }

        internal void UpdateCultureInfo()
        {
            ArrayList list = InnerList;
            int i = 0;
            int count = list.Count;
            // Walks the tree depth first: each component's element updates its culture, then any
            // nested collection from GetComponents is handled the same way.
            while (i < count)
            {
                InputComponent component = (InputComponent)list[i];
                component.XInputElement.UpdateCultureInfo();
                InputComponentCollection subitems = component.GetComponents();
                if (subitems != null && subitems.Count > 0)
                {
                    subitems.UpdateCultureInfo();
                }
                i++;
            }
        }

        internal void UpdateReadOnly()
        {
            ArrayList list = InnerList;
            int i = 0;
            int count = list.Count;
            // The same depth-first walk as UpdateCultureInfo, applied to read-only state.
            while (i < count)
            {
                InputComponent component = (InputComponent)list[i];
                component.UpdateReadOnly();
                InputComponentCollection subitems = component.GetComponents();
                if (subitems != null && subitems.Count > 0)
                {
                    subitems.UpdateReadOnly();
                }
                i++;
            }
        }

        internal void Refresh()
        {
            // Update elements.
            InputLayoutPanelBase layoutPanel = _owner as InputLayoutPanelBase;
            if (layoutPanel != null)
            {
                layoutPanel.UpdateElements();
            }
            // Reset flag to reload options.
            InputDropDown inputDropDown = _owner as InputDropDown;
            if (inputDropDown != null)
            {
                inputDropDown.XInputElement.OptionsRefreshed = false;
            }
            else
            {
                // Reapply theme.
                GaldaZoPanel inputPanel = this.InputPanel;
                if (inputPanel != null)
                {
                    inputPanel.ReapplyTheme();
                }
            }
        }

        internal IInputComponent Owner
        {
            get { return _owner; }
        }

        internal GaldaZoPanel InputPanel
        {
            // Returns the owner itself when it is the panel, otherwise the panel of the owning
            // component, otherwise null.
            get
            {
                GaldaZoPanel inputPanel = this.Owner as GaldaZoPanel;
                if (inputPanel == null)
                {
                    InputComponent owner = this.Owner as InputComponent;
                    if (owner != null)
                    {
                        inputPanel = owner.InputPanel;
                    }
                }
                return inputPanel;
            }
        }
    }
}
