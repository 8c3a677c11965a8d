using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>Collection class for commands</summary>
	[
	Editor("C1.Win.Command.Design.CommandsCollectionEditor", typeof(UITypeEditor)),
	ListBindable(false),
	]
	public class CalviNixs : ArrayList
	{
		private CalviNixHolder _owner;
		/// <summary>
		/// A class containing collection of <see cref="CalviNix"/>s.
		/// </summary>
		public CalviNixs(CalviNixHolder owner)
		{
			_owner = owner;
		}

		// does all the dirty work
		private bool SetOwner(object o)
		{
			// Non-commands are always rejected with an exception, even when the value is null.
			CalviNix cmd = o as CalviNix;
			if(cmd == null)
				throw new CalviNixException(Strings.OnlyCommandsInHolder);
			else if(cmd.Owner != _owner)
			{
				// A command lives in only one holder: it is first taken out of its old holder's
				// collection, which raises that holder's removal notice, before it is given to
				// this owner.
				if(cmd.Owner != null)
				{
					cmd.Owner.OnCommandRemoved(cmd);
					cmd.Owner.Commands.Remove(cmd);
				}
				cmd.SetOwner(_owner);
				if(_owner != null)
					_owner.OnCommandAdded(cmd);
			}
			// Returns false when the command is already here, so callers skip the base insert and
			// no duplicates are stored. Reads _owner.Commands, so a null owner fails here.
			return !_owner.Commands.Contains(cmd);
		}

		// remove link to owner
		private void ClearOwner(object o)
		{
			CalviNix cmd = o as CalviNix;
			if(cmd == null)
				throw new CalviNixException(Strings.OnlyCommandsInHolder);
			else
			{
				if(_owner != null)
					_owner.OnCommandRemoved(cmd);
				cmd.SetOwner(null);
			}
		}

		/// <summary>
		/// Gets or sets an element at the specified index.
		/// </summary>
		public new CalviNix this[int idx]
		{
			get
			{
				return base[idx] as CalviNix;
			}
            set
			{
				if(SetOwner(value))
				{
					ClearOwner(base[idx]);
                    base[idx] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets an element in the collection that has the specified key.
		/// </summary>
		public CalviNix this[string key]
		{
			get
			{
				if(!string.IsNullOrEmpty(key))
				{
					int idx = IndexOfKey(key);
					if(idx >= 0)
						return this[idx];
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the index of an element in the collection by its key.
		/// </summary>
		/// <param name="key">The key of element to look for.</param>
		/// <returns>The index of element in the collection, -1 is returned if there is no such element.</returns>
		public int IndexOfKey(string key)
		{
			if(!string.IsNullOrEmpty(key))
			{
				for(int i=0;i<Count;i++)
				{
					// Key lookup ignores case and returns the first match; a null or empty key
					// never matches and gives -1.
					if(string.Compare(this[i].Name, key, true) == 0)
						return i;
				}
			}
			return -1;
		}

		/// <inheritdoc />
		public override void Clear()
		{
			// Each command is detached before the list is emptied so no command keeps pointing at
			// this holder.
			foreach(object cmd in this)
				ClearOwner(cmd);

			base.Clear();
		}

		/// <inheritdoc />
		public override int Add(object o)
		{
			if(SetOwner(o))
				return base.Add(o);
			else
				return base.IndexOf(o);
		}

		/// <inheritdoc />
		public override void AddRange(ICollection c)
		{
			// Ownership is set item by item; an item already present is skipped.
			foreach(object o in c)
				if(SetOwner(o))
					base.Add(o);
		}

		/// <inheritdoc />
		public override void Insert(int index, object o)
		{
			if(SetOwner(o))
				base.Insert(index, o);
		}

		/// <inheritdoc />
		public override void InsertRange(int index, ICollection c)
		{
			foreach(object o in c)
				if(SetOwner(o))
					base.Insert(index++, o);
		}

		/// <inheritdoc />
		public override void RemoveAt(int index)
		{
            ClearOwner(this[index]);
			base.RemoveAt(index);
		}

		/// <inheritdoc />
		public override void RemoveRange(int index, int count)
		{
			// Owners are cleared before the base call so an index or count out of range throws
			// only after some items were already detached.
			for (int i = index; i < index + count; i++)
                ClearOwner(this[i]);
			base.RemoveRange(index, count);
		}

		/// <inheritdoc />
		public override void SetRange(int index, ICollection c)
		{
			int i = index;
			foreach(object o in c)
			{
				if(SetOwner(o))
				{
					ClearOwner(base[i]);
					base[i] = o;
				}
				i++;
			}
		}
	}
}
