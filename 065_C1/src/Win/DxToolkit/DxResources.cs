/*
 * Static members find streams embedded in this assembly by a short name. Each instance keeps a
 * pool of disposable objects for one host control, addressed by integer IDs that callers store and
 * pass back by reference. An ID of 0 or less means no slot yet; Get then allocates a slot, reusing
 * freed ones first, and creates the object lazily through the supplied factory. GetShared ties a
 * slot to a name so that separate callers receive one object. Remove and DiscardAll dispose
 * objects, and only Remove can release a slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace C1.Win.DxToolkit
{
    internal class DxResources
    {
        private static readonly Assembly _executingAssembly;
        private static readonly Dictionary<string, string> _resourceNames;
        private IDxHostControl _hostControl;

        static DxResources()
        {
            _executingAssembly = Assembly.GetExecutingAssembly();
            _resourceNames = new Dictionary<string, string>();
            foreach (string fullName in _executingAssembly.GetManifestResourceNames())
            {
                // The key is the part after ".Resources.", which is 11 characters long, so
                // "X.Resources.Icons.a.png" is stored under "Icons.a.png". A match at position 0
                // is skipped, and two names with the same suffix make Dictionary.Add throw inside
                // the static constructor.
                int index = fullName.IndexOf(".Resources.");
                if (index > 0)
                {
                    _resourceNames.Add(fullName.Substring(index + 11), fullName);
                }
            }
        }

        internal static Stream GetStream(string resourceName)
        {
            // A name missing from the map throws KeyNotFoundException.
            return _executingAssembly.GetManifestResourceStream(_resourceNames[resourceName]);
        }

        internal static byte[] GetBytes(string resourceName)
        {
            Stream stream = GetStream(resourceName);
            int length = (int)stream.Length;
            byte[] bytes = new byte[length];
            stream.Read(bytes, 0, length);
            stream.Dispose();
            return bytes;
        }

        /// <summary>
        /// Slot n lives at index n - 1, which leaves 0 free to mean unassigned; a null entry is a
        /// slot whose object is not yet created or was discarded.
        /// </summary>
        private List<IDisposable> _resources = new List<IDisposable>();
        private Dictionary<string, int> _sharedIDs = new Dictionary<string, int>();
        private List<int> _freeIndices = new List<int>();

        internal DxResources(IDxHostControl hostControl)
        {
            _hostControl = hostControl;
        }

        public IDisposable Get(ref int resourceID, Func<IDxHostControl, IDisposable> resourceCreator)
        {
            if (resourceID <= 0)
            {
                // The most recently freed ID is reused first; with no free IDs the list grows by
                // one and the new ID equals the new count.
                int last = _freeIndices.Count - 1;
                if (last >= 0)
                {
                    resourceID = _freeIndices[last];
                    _freeIndices.RemoveAt(last);
                }
                else
                {
                    _resources.Add(null);
                    resourceID = _resources.Count;
                }
            }
            return GetByID(resourceID, resourceCreator);
        }

        public IDisposable GetShared(ref int resourceID, string sharedName, Func<IDxHostControl, IDisposable> resourceCreator)
        {
            // When the name is unknown, TryGetValue sets resourceID to 0, so the Get call below
            // allocates a fresh slot, which is then recorded under the name.
            if (resourceID > 0 || _sharedIDs.TryGetValue(sharedName, out resourceID))
            {
                return GetByID(resourceID, resourceCreator);
            }
            IDisposable resource = Get(ref resourceID, resourceCreator);
            _sharedIDs.Add(sharedName, resourceID);
            return resource;
        }

        private IDisposable GetByID(int resourceID, Func<IDxHostControl, IDisposable> resourceCreator)
        {
            IDisposable resource = _resources[resourceID - 1];
            if (resource == null)
            {
                resource = resourceCreator(_hostControl);
                _resources[resourceID - 1] = resource;
            }
            return resource;
        }

        /// <summary>
        /// Disposes the object and returns the slot to the free list, unless the slot belongs to a
        /// shared name, which keeps it. The caller's ID is set to 0 so that it cannot be used again.
        /// </summary>
        public void Remove(ref int resourceID)
        {
            if (resourceID > 0)
            {
                IDisposable resource = _resources[resourceID - 1];
                if (resource != null)
                {
                    resource.Dispose();
                    _resources[resourceID - 1] = null;
                }
                // A shared slot stays mapped to its name, so a later GetShared for that name gets
                // the same ID back and the creator builds a new object in it.
                if (!_sharedIDs.ContainsValue(resourceID))
                {
                    _freeIndices.Add(resourceID);
                }
                resourceID = 0;
            }
        }

        /// <summary>
        /// Objects are disposed but slots and IDs stay allocated, so the next Get with a kept ID
        /// calls the creator again.
        /// </summary>
        public void DiscardAll()
        {
            for (int i = 0; i < _resources.Count; i++)
            {
                IDisposable resource = _resources[i];
                if (resource != null)
                {
                    resource.Dispose();
                    _resources[i] = null;
                }
            }
        }
    }
}
