/*
 * Keeps themes by name. At design time it holds strong references in one dictionary; at run time
 * it wraps each theme in a WeakReference so unused themes can be collected. Run-time ToList,
 * Contains, Add, Remove and the indexer purge dead entries through CleanUp. Add, Remove, Clear,
 * ToList and the indexer lock on the SyncRoot of the dictionary for the current mode, which is
 * also exposed to callers. Names are dictionary keys, so adding an existing name throws from
 * Dictionary.Add.
 */
using System;
using System.Collections.Generic;
using C1.Framework;
using C1.Win.Design;

namespace C1.Win.Schedule.UI {
	// !!!IMPORTANT
	// Use this class to add/remove themes from collection only
	// You should not create WeakReferences when adding and
	// should not unwrap weak reference when removing
	internal class ThemesCollection {
		// fields
		private Dictionary<String, WeakReference> _themes = new Dictionary<string, WeakReference>();
		private bool _isCleaning;
		private object _syncRoot;
		private Dictionary<String, BaseTheme> _designTimeThemes = new Dictionary<string, BaseTheme>();
		/// <summary>
		/// Fixed at construction; decides which dictionary every member uses.
		/// </summary>
		private bool _designMode;

		// ctor 
		internal ThemesCollection() {
			_designMode = DesignUtil.IsInDesignMode();
			_syncRoot = (_designMode) ? ((System.Collections.ICollection)_designTimeThemes).SyncRoot :
				((System.Collections.ICollection)_themes).SyncRoot;
		}

		// methods
		public List<Theme> ToList() {
			List<Theme> retVal = new List<Theme>();
			if (_designMode) {
				retVal.AddRange(_designTimeThemes.Values);
			} else {
				this.CleanUp();
				lock (_syncRoot) {
					foreach (KeyValuePair<String, WeakReference> kvp in _themes) {
						if (kvp.Value.IsAlive) {
							retVal.Add(kvp.Value.Target as Theme);
						}
					}
				}
			}
			return retVal;
		}

		public bool Contains(string name) {
			this.CleanUp();
			if (_designMode) {
				return _designTimeThemes.ContainsKey(name);
			} else {
				return _themes.ContainsKey(name);
			}
		}
		public object SyncRoot {
			get {
				return _syncRoot;
			}
		}
		public void Add(BaseTheme theme) {
			if (_designMode) {
				lock (_syncRoot) {
					_designTimeThemes.Add(theme.Name, theme);
				}
			} else {
				this.CleanUp();
				lock (_syncRoot) {
					_themes.Add(theme.Name, new WeakReference(theme));
				}
			}
		}

		public void Remove(BaseTheme theme) {
			this.Remove(theme.Name);
		}

		public void Remove(string name) {
			if (_designMode) {
				lock (_syncRoot) {
					_designTimeThemes.Remove(name);
				}
			} else {
				lock (_syncRoot) {
					if (_themes.ContainsKey(name)) {
						_themes.Remove(name);
					}
				}
				this.CleanUp();
			}
		}

		public BaseTheme this[string key] {
			get {
				if (_designMode) {
					lock (_syncRoot) {
						if (_designTimeThemes.ContainsKey(key)) {
							return _designTimeThemes[key];
						}
					}
				} else {
					CleanUp();
					lock (_syncRoot) {
						if (_themes.ContainsKey(key)) {
							// Target can be null if the theme was collected after CleanUp; the
							// cast then yields null.
							return _themes[key].Target as BaseTheme;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Clears both dictionaries regardless of mode.
		/// </summary>
		public void Clear() {
			lock (_syncRoot) {
				_themes.Clear();
				_designTimeThemes.Clear();
			}
		}

		/// <summary>
		/// Dead keys are gathered first and removed afterwards, because a Dictionary cannot change
		/// while it is enumerated. A call made while _isCleaning is set returns at once.
		/// </summary>
		private void CleanUp() {
			if (_designMode)
				return;
			if (_isCleaning) {
				return;
			}
			_isCleaning = true;
			List<string> deleteList = new List<string>();
			lock (_syncRoot) {
				foreach (KeyValuePair<string, WeakReference> kvp in _themes) {
					if (!kvp.Value.IsAlive) {
						deleteList.Add(kvp.Key);
					}
				}
				foreach (String name in deleteList) {
					_themes.Remove(name);
				}
			}
			_isCleaning = false;
		}
	}
}
