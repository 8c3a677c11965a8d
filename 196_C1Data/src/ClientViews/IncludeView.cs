/*
 * Adds an include path to the query built by the source view, so related data along that path is
 * requested with the items. The live view itself is not changed: the source's base view is reused,
 * and ReducesQueryOutput reports false.
 */
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientViews
{
	internal class IncludeView<T> : UnaryClientViewOp<T>
	{

		public string Path { get; private set; }

		public override ClientViewOperatorType ClientOpType
		{
			get { return ClientViewOperatorType.Include; }
		}

		public IncludeView(ClientViewOperator<T> source, string path) : this(source, path, source.BaseOp)
		{

		}

		IncludeView(ClientViewOperator<T> source, string path, LiveLinq.LiveViews.ViewImpl<T> op)
			: base(source, op)
		{
			// An empty or null path is rejected at construction.
			Argument.NotNullOrEmpty(path, "path");
			this.Path = path;
		}

		public override bool ReducesQueryOutput
		{
			get { return false; }
		}

		internal override ClientQuery<T> GenerateQuery()
		{
			var query = base.GenerateQuery();
			// A null query from the source passes through unchanged.
			if (query != null)
				query = query.Include(Path);
			return query;
		}

		protected override LiveLinq.LiveViews.ViewImpl<T> Clone(LiveLinq.LiveViews.ViewImpl<T> baseOp)
		{
			// The clone keeps the same include path over the given base view.
			return new IncludeView<T>(Source, Path, baseOp);
		}
	}
}
