using System.Collections.ObjectModel;

namespace BELVIVAN.Themes.Primitives
{
	/// <summary>
	/// Supplementar class for Node.
	/// </summary>
	public class NodeList<T> : Collection<Node<T>>
	{
		public NodeList() : base() { }

		/// <summary>
		/// Fills the list with null placeholders so that Count equals initialSize; FindByValue must
		/// not run over such a list until every slot holds a node.
		/// </summary>
		public NodeList(int initialSize) : base()
		{
			// Add the specified number of items
			for (int i = 0; i < initialSize; i++)
				Items.Add(null);
		}

		/// <summary>
		/// Returns the first node whose value equals the argument, or null when none matches or the
		/// list is empty.
		/// </summary>
		public Node<T> FindByValue(T value)
		{
			// search the list for the value
			foreach (Node<T> node in Items)
				if (node.Value.Equals(value))
					return node;

			// if we reached here, we didn't find a matching node
			return null;
		}
	}
}
