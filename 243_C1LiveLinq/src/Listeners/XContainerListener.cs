/*
 * Raises a PropertyChanged with a null name whenever an XML container reports a change, through a
 * weak event subscription. Each node has one entry that holds its subscription and counts repeated
 * StartListening calls; the subscription is cleared and the entry dropped when the count reaches
 * zero, or for all nodes on Clear.
 */
using System.ComponentModel;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using C1.LiveLinq.Listeners.Weak;

namespace C1.LiveLinq.Listeners
{
	internal class XContainerListener<TNode> : PropertyChangeListener<TNode> where TNode : XContainer
	{
		Dictionary<TNode, Entry> _listeners = new Dictionary<TNode, Entry>();

		class Entry
		{
			public EventWeakListenerManager Listeners;
			public int StartListeningCallCount;
		}

		public override void StartListening(TNode item)
		{
			if (_listeners.TryGetValue(item, out Entry entry))
			{
				entry.StartListeningCallCount++;
				return;
			}

			var listenerManager = new EventWeakListenerManager();
			// A single args instance with a null name is reused for every change of this node.
			var nodeChangedEA = new PropertyChangedEventArgs(null);

			// Both event arguments are ignored; the tracked node is always the reported sender.
			listenerManager.OnXObjectChanged(item, (a, b) => OnPropertyChanged(item, nodeChangedEA));

			_listeners.Add(item, new Entry { Listeners = listenerManager, StartListeningCallCount = 1 });
		}

		public override void StopListening(TNode item)
		{
			if (_listeners.TryGetValue(item, out Entry entry))
			{
				// A stop for a node that was never started does nothing.
				if (--entry.StartListeningCallCount <= 0)
				{
					entry.Listeners.Clear();
					_listeners.Remove(item);
				}
			}
		}

		public override void Clear()
		{
			foreach (var entry in _listeners.Values)
			{
				entry.Listeners.Clear();
			}

			_listeners.Clear();
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			// No names are listed, since every change is reported with a null name.
			return Enumerable.Empty<string>();
		}
	}
}
