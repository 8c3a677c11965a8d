/*
 * Holds the chart's interactive actions, seeded with nine defaults by Reset, and keeps the owning
 * view's event maps in step with them. Whenever the view is assigned or actions are loaded,
 * UpdateModifyEvent rebuilds the ModifyStart/ModifyEnd mouse maps from the actions that use a
 * mouse button. Save writes only the actions that differ from their defaults as
 * semicolon-separated records. Load reads that format back by action name. Load turns off both
 * update flags while it applies records, so the maps are rebuilt once at the end.
 */
using C1.Win.C1ChartBase;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;
using System.Drawing.Design;

namespace C1.Win.C1Chart3D
{
    /// <summary>
    /// Represents a collection of <see cref="Action"/> objects.
    /// </summary>
    [Editor(typeof(ActionCollectionEditor), typeof(UITypeEditor))]
    public class ActionCollection : ReadOnlyCollectionBase
    {
        private Chart3DView m_view;

        internal Chart3DView View
        {
            set
            {
                // Each action refreshes against the new view before the mouse maps are rebuilt for
                // it.
                m_view = value;
                for (int i = 0; i < this.Count; i++)
                    this[i].Update(false);
                UpdateModifyEvent();
            }
            get { return m_view; }
        }

        internal bool canUpdate = true;
        /// <summary>
        /// Cleared only during Load, so that UpdateModifyEvent returns at once until every record
        /// has been applied.
        /// </summary>
        private bool canModifyUpdate = true;

        internal ActionCollection(Chart3DView view)
        {
            // Reset must run first so the View setter below has the default actions to update and
            // map.
            Reset();
            View = view;
        }

        /// <summary>Gets an <see cref="Action"/> in the collection.</summary> 
        public Action this[string name]
        {
            // Linear search that returns the first action with an exactly matching name, or null
            // when none matches; Load relies on the null to skip unknown names.
            get
            {
                int Count = this.Count;
                for (int i = 0; i < Count; i++)
                {
                    if (((Action)InnerList[i]).Name == name)
                        return (Action)InnerList[i];
                }
                return null;
            }
        }

        /// <summary>Gets an <see cref="Action"/> in the collection.</summary>
        public Action this[int i]
        {
            get
            {
                return (Action)InnerList[i];
            }
        }

        internal void UpdateModifyEvent()
        {
            if (!canModifyUpdate)
                return;
            // Builds one start map per distinct button and modifier pair, as judged by the maps'
            // Equals. Actions with MouseButtons.None are keyboard actions and get no map.
            ArrayList l = new ArrayList();
            for (int i = 0; i < Count; i++)
            {
                if (this[i].MouseButton != MouseButtons.None)
                {
                    MouseDownEventMap emap = new MouseDownEventMap(this[i].MouseButton, this[i].Modifier, ActionEnum.ModifyStart);
                    if (!l.Contains(emap))
                        l.Add(emap);
                }
            }
            if (m_view != null)
            {
                EventMapCollection ems = m_view.Interaction.EventMaps;
                // Matches are collected first and removed afterwards, because removing inside the
                // index loop would shift later entries and skip some of them.
                EventMap[] delete = new EventMap[ems.Count];
                int deleteCount = 0;
                for (int j = 0; j < ems.Count; j++)
                {
                    EventMap em = ems[j];
                    if (em.m_action == ActionEnum.ModifyStart || em.m_action == ActionEnum.ModifyEnd)
                        delete[deleteCount++] = em;
                }
                for (int j = 0; j < deleteCount; j++)
                    ems.Remove(delete[j]);
                // Each pair is inserted at the front, end map first, so the start map lands ahead
                // of its end map and all pairs precede the other maps. Pairs built later end up
                // nearer the front.
                foreach (MouseDownEventMap em in l)
                {
                    MouseUpEventMap endem = new MouseUpEventMap(em.m_button, em.m_modifiers, ActionEnum.ModifyEnd);
                    ems.Insert(0, endem);
                    ems.Insert(0, em);
                }
            }
        }

        internal void Reset()
        {
            if (InnerList.Count > 0)
                InnerList.Clear();
            // Four left-button drags are told apart by modifier, with Rotate taking none; the last
            // five entries are key actions with no mouse button.
            InnerList.Add(new Action(this, "Zoom", ActionEnum.ZoomUpdate, MouseButtons.Left, Keys.Alt));
            InnerList.Add(new Action(this, "Scale", ActionEnum.Scale, MouseButtons.Left, Keys.Control));
            InnerList.Add(new Action(this, "Rotate", ActionEnum.Rotate, MouseButtons.Left, Keys.None));
            InnerList.Add(new Action(this, "Translate", ActionEnum.Translate, MouseButtons.Left, Keys.Shift));
            InnerList.Add(new Action(this, "Reset", ActionEnum.Reset, MouseButtons.None, Keys.None, 'R'));
            InnerList.Add(new Action(this, "SetFreeRotation", ActionEnum.SetAxisNone, MouseButtons.None, Keys.None, 'N'));
            InnerList.Add(new Action(this, "SetRotationAxisX", ActionEnum.SetAxisX, MouseButtons.None, Keys.None, 'X'));
            InnerList.Add(new Action(this, "SetRotationAxisY", ActionEnum.SetAxisY, MouseButtons.None, Keys.None, 'Y'));
            InnerList.Add(new Action(this, "SetRotationAxisZ", ActionEnum.SetAxisZ, MouseButtons.None, Keys.None, 'Z'));
        }

        internal string Save()
        {
            // Records are joined by ';' and defaults are left out, so an unchanged collection
            // saves as an empty string.
            string s = "";
            foreach (Action a in this)
            {
                if (a.IsDefault() == false)
                {
                    if (s.Length > 0)
                        s += ";";
                    s += a.Save();
                }
            }
            return s;
        }

        internal void Load(string s)
        {
            canUpdate = false;
            canModifyUpdate = false;
            try
            {
                //disable update while changing the actions
                if (s != null && s.Length > 0)
                {
                    string[] s1 = s.Split(';');
                    if (s1 != null)
                    {
                        int n = s1.Length;
                        if (n > 0)
                            for (int i = 0; i < n; i++)
                            {
                                // Record fields are the name, then Enabled, then either a key
                                // character for key actions or a mouse button followed by modifier
                                // names that are OR'd together. For example,
                                // "Rotate,True,Right,Control,Shift" sets Rotate to the right
                                // button with Control|Shift.
                                string[] s2 = s1[i].Split(',');
                                if (s2 != null)
                                {
                                    if (s2.Length > 0)
                                    {
                                        Action a = this[s2[0]];
                                        if (a != null)
                                        {
                                            if (s2.Length > 1)
                                            {
                                                a.Enabled = Boolean.Parse(s2[1]);
                                                if (s2.Length > 2)
                                                {
                                                    if (a.IsKey)
                                                        a.Keychar = char.Parse(s2[2]);
                                                    else
                                                    {
                                                        a.MouseButton = (MouseButtons)Enum.Parse(typeof(MouseButtons), s2[2]);
                                                        if (s2.Length > 3)
                                                        {
                                                            Keys k = (Keys)Enum.Parse(typeof(Keys), s2[3].Trim());
                                                            if (s2.Length > 4)
                                                                for (int j = 4; j < s2.Length; j++)
                                                                    k |= (Keys)Enum.Parse(typeof(Keys), s2[j].Trim());
                                                            a.Modifier = k;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                    }
                }
            }
            catch { };
            // Any parse failure ends the load silently and keeps the records already applied. The
            // flags are restored either way and the maps are rebuilt once.
            canModifyUpdate = true;
            UpdateModifyEvent();
            canUpdate = true;
            if(m_view != null)
            {
                // Actions refresh only after canUpdate is set again, and only when a view is
                // attached.
                for (int i = 0; i < this.Count; i++)
                    this[i].Update(false);
            }
        }
    }
}
