using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    // The pane's keyboard maps, in no part: written from the pane's (FenleVelPane_Keyboard.cs) and the
    // text search panel's callers.

    /// <summary>
    /// Handlers of keys (with their modifiers): a handler returns true when it handled the key.
    /// </summary>
    public class KeyMap
    {
        private readonly Dictionary<Keys, Func<bool>> _handlers = new Dictionary<Keys, Func<bool>>();

        /// <summary>Any object that marks the map (the search panel finds its own map by it).</summary>
        public object Tag { get; set; }

        /// <summary>Sets the handler of a key with its modifiers (replacing the key's previous handler).</summary>
        public void AddHandler(Keys keyData, Func<bool> handler)
        {
            _handlers[keyData] = handler;
        }

        /// <summary>Removes the handler of a key with its modifiers.</summary>
        public bool RemoveHandler(Keys keyData)
        {
            return _handlers.Remove(keyData);
        }

        /// <summary>Runs the handler of a key; false when the map has none or the handler did not handle it.</summary>
        public bool HandleKey(Keys keyData)
        {
            Func<bool> handler;
            return _handlers.TryGetValue(keyData, out handler) && handler != null && handler();
        }
    }

    /// <summary>
    /// The key maps of the pane, the last pushed first: a key goes to each map from the top until one handles it.
    /// </summary>
    public class KeyMapStack
    {
        private readonly List<KeyMap> _maps = new List<KeyMap>();

        /// <summary>The number of maps.</summary>
        public int Count
        {
            get { return _maps.Count; }
        }

        /// <summary>Puts a map on top.</summary>
        public void Push(KeyMap keyMap)
        {
            _maps.Add(keyMap);
        }

        /// <summary>Removes a map wherever it is.</summary>
        public bool Remove(KeyMap keyMap)
        {
            return _maps.Remove(keyMap);
        }

        /// <summary>Removes all maps.</summary>
        public void Clear()
        {
            _maps.Clear();
        }

        /// <summary>The topmost map with a tag, or null.</summary>
        public KeyMap FindByTag(object tag)
        {
            for (int i = _maps.Count - 1; i >= 0; i--)
                if (object.Equals(_maps[i].Tag, tag))
                    return _maps[i];
            return null;
        }

        /// <summary>Gives a key to the maps from the top; true when one handled it.</summary>
        public bool HandleKey(Keys keyData)
        {
            for (int i = _maps.Count - 1; i >= 0; i--)
                if (_maps[i].HandleKey(keyData))
                    return true;
            return false;
        }
    }
}
