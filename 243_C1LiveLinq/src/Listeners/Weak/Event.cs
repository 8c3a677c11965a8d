#if !NETFX_CORE
using C1.LiveLinq.DataStructures;
using SmartAssembly.Attributes;
using System;
using System.Linq;

namespace C1.LiveLinq.Listeners.Weak
{
	internal class Event<T>
	{
		private class Subscription : IDisposable
		{
			private Event<T> _owner;

			public readonly Action<T> Handler;
			public bool IsDisposed;

			public Subscription(Event<T> owner, Action<T> handler)
			{
				_owner = owner;
				Handler = handler;
			}

			public void Dispose()
			{
				if (IsDisposed)
					return;

				_owner._subscriptions.Remove(this);
				IsDisposed = true;
			}
		}

		private WeakCollection<Subscription> _subscriptions;

		[DoNotObfuscate, DoNotPrune]
		public IDisposable Subscribe(Action<T> handler)
		{
			var result = new Subscription(this, handler);

			if (_subscriptions == null)
				_subscriptions = new WeakCollection<Subscription>();

			_subscriptions.Add(result);

			return result;
		}

		public void Trigger(T data)
		{
			if (_subscriptions == null)
				return;

			foreach (var sub in _subscriptions.ToList())
			{
				if (!sub.IsDisposed)
					sub.Handler(data);
			}
		}
	}

	/// <summary>A case for :<code>
	/// <typeparamref name="T"/> =  <see cref="Unit"/>
	/// </code>
	/// Avoids the need for an unnecessary payload data. Replaces use of <see cref="Action"/> and <see cref="EventArgs.Empty"/>.</summary>
	[DoNotObfuscateType, DoNotPruneType]
	internal class Event : Event<Unit>
	{
		public IDisposable Subscribe(Action handler)
		{
			return Subscribe(_ => handler());
		}

		public void Trigger()
		{
			Trigger(default(Unit));
		}
	}
}
#endif
