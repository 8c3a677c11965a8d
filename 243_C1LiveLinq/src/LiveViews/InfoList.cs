/*
 * Adds to a linked list but flattens any InfoList argument into its single items, recursively
 * through Add, so lists never nest.
 */
namespace C1.LiveLinq.LiveViews
{
	internal class InfoList: SingleLinkedList<object>
	{
		public override void Add(object info)
		{
			var infoList = info as InfoList;
			if (infoList == null)
			{
				base.Add(info);
				return;
			}

			// avoid recoressive lists
			foreach(var item in infoList)
				this.Add(item);
		}
	}
}
