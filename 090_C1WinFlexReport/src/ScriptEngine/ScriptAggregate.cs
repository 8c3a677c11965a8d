/*
 * Implements the report's aggregate functions, such as Sum, over the records of a data scope.
 * ScriptAggregateInfo is a registry of names and factories; InternalGetObjectByName matches a
 * script identifier against it and builds an aggregate bound to the active context. A script call
 * reaches one of the Value overloads, which maps its arguments to expressions, data scope and
 * filter, then calls Evaluate. Evaluate picks the scope and returns a cached per-scope result if
 * one exists. Otherwise it scans the scope's records through the subclass's InternalEvaluate,
 * which for Sum uses the shared DoAggregate helper.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.FlexReport.ScriptEngine
{
	/// <summary>
	/// One registry entry. Name is matched with CompareIdent, CreateMethod builds the aggregate for
	/// a context, and HasSecondArgument changes how Value maps script arguments.
	/// </summary>
	class ScriptAggregateInfo
	{
		public string Name;
		public CreateScriptAggregate CreateMethod;
		public bool HasSecondArgument;

		/// <summary>
		/// Entries without HasSecondArgument take one expression followed by an optional filter and
		/// scope.
		/// </summary>
		public static readonly ScriptAggregateInfo Sum = new ScriptAggregateInfo()
		{
			Name = "Sum",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new SumAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Min = new ScriptAggregateInfo()
		{
			Name = "Min",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new MinAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Max = new ScriptAggregateInfo()
		{
			Name = "Max",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new MaxAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Avg = new ScriptAggregateInfo()
		{
			Name = "Avg",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new AvgAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Count = new ScriptAggregateInfo()
		{
			Name = "Count",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new CountAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo CountDistinct = new ScriptAggregateInfo()
		{
			Name = "CountDistinct",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new CountDistinctAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Range = new ScriptAggregateInfo()
		{
			Name = "Range",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new RangeAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Var = new ScriptAggregateInfo()
		{
			Name = "Var",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new VarAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo VarP = new ScriptAggregateInfo()
		{
			Name = "VarP",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new VarPAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo StDev = new ScriptAggregateInfo()
		{
			Name = "StDev",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new StDevAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo StDevP = new ScriptAggregateInfo()
		{
			Name = "StDevP",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new StDevPAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Median = new ScriptAggregateInfo()
		{
			Name = "Median",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new MedianAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Mode = new ScriptAggregateInfo()
		{
			Name = "Mode",
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new ModeAggregate() { ScriptContext = scriptContext };
			}
		};

		/// <summary>
		/// Entries with HasSecondArgument take a second expression before the filter and scope.
		/// </summary>
		public static readonly ScriptAggregateInfo NthLargest = new ScriptAggregateInfo()
		{
			Name = "NthLargest",
			HasSecondArgument = true,
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new NthLargestAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo NthSmallest = new ScriptAggregateInfo()
		{
			Name = "NthSmallest",
			HasSecondArgument = true,
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new NthSmallestAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo NthMostFrequent = new ScriptAggregateInfo()
		{
			Name = "NthMostFrequent",
			HasSecondArgument = true,
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new NthMostFrequentAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Percentile = new ScriptAggregateInfo()
		{
			Name = "Percentile",
			HasSecondArgument = true,
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new PercentileAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Covariance = new ScriptAggregateInfo()
		{
			Name = "Covariance",
			HasSecondArgument = true,
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new CovarianceAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo Correlation = new ScriptAggregateInfo()
		{
			Name = "Correlation",
			HasSecondArgument = true,
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new CorrelationAggregate() { ScriptContext = scriptContext };
			}
		};

		public static readonly ScriptAggregateInfo WeightedAvg = new ScriptAggregateInfo()
		{
			Name = "WeightedAvg",
			HasSecondArgument = true,
			CreateMethod = delegate(ReportScriptContextBase scriptContext)
			{
				return new WeightedAvgAggregate() { ScriptContext = scriptContext };
			}
		};

		/// <summary>
		/// Searched in this order by InternalGetObjectByName, and the first name that matches wins.
		/// </summary>
		public static readonly ScriptAggregateInfo[] Aggregates = new ScriptAggregateInfo[]
		{
			Sum,
			Min,
			Max,
			Avg,
			Count,
			CountDistinct,
			Range,
			Var,
			VarP,
			StDev,
			StDevP,
			Median,
			Mode,
			NthLargest,
			NthSmallest,
			NthMostFrequent,
			Percentile,
			Covariance,
			Correlation,
			WeightedAvg
		};
	}

	abstract class ScriptAggregate
	{
		/// <summary>
		/// Cache key for one aggregate call within a data scope. Info is compared by reference and
		/// the expressions by their text, so separate Expression objects with the same text share
		/// one cached result.
		/// </summary>
		class ValueKey
		{
			public ScriptAggregateInfo Info;
			public string Expression1;
			public string Expression2;
			public string Filter;

			public override int GetHashCode()
			{
				return Info.GetHashCode() ^ Expression1.GetHashCode() ^ Expression2.GetHashCode() ^ Filter.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				ValueKey v = obj as ValueKey;
				return v != null && Info == v.Info && Expression1 == v.Expression1 && Expression2 == v.Expression2 && Filter == v.Filter;
			}
		}

		public ReportScriptContextBase ScriptContext;

		protected abstract object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression);

		/// <summary>
		/// Same lookup as GroupValueWrapperBase: climb Parent from the base scope, match Name
		/// case-insensitively for strings and Source by reference otherwise, and throw if nothing
		/// matches.
		/// </summary>
		DataScope FindDataScope(DataScope baseDataScope, object dataScopeIdent)
		{
			if (dataScopeIdent == null)
				return baseDataScope;

			string ns = dataScopeIdent as string;
			DataScope dataScope;
			if (ns != null)
			{
				dataScope = baseDataScope;
				while (dataScope != null && string.Compare(dataScope.Name, ns, StringComparison.OrdinalIgnoreCase) != 0)
					dataScope = dataScope.Parent;
			}
			else
			{
				dataScope = baseDataScope;
				while (dataScope != null && dataScope.Source != dataScopeIdent)
					dataScope = dataScope.Parent;
			}

			if (dataScope == null)
				throw new ScriptException(Strings.ScriptEngineDataScopeNotFound, dataScopeIdent);

			return dataScope;
		}

		/// <summary>
		/// When EnableAggregatesOnReportFields is on, clears the state of every Detail-section
		/// report field before a record is evaluated, so the field is computed again for that
		/// record.
		/// </summary>
		void ResetDetailsReportFields(ReportScriptContextBase context)
		{
			C1FlexReport report = context.Report;
			if (!report.BehaviorOptions.EnableAggregatesOnReportFields)
				return;

			foreach (FieldBase field in report.Fields)
			{
				if (field.Section == FieldSection.Detail)
					field.ResetState();
			}
		}

		public object Evaluate(ReportScriptContextBase context, Expression aggregateExpression1, Expression aggregateExpression2, Expression dataScopeExpression, Expression filterExpression)
		{
			DataScope dataScope = context.DataScope;
			if (dataScopeExpression != null)
				dataScope = FindDataScope(dataScope, dataScopeExpression.Evaluate());

			// Info is part of the key, so Sum and Max over the same expression are cached apart. A
			// missing second expression or filter is keyed by the same placeholder text.
			ValueKey vk = new ValueKey() 
			{
				Info = Info,
				Expression1 = aggregateExpression1.Text,
				Expression2 = aggregateExpression2 == null ? String.Empty : aggregateExpression2.Text,
				Filter = filterExpression == null ? String.Empty : filterExpression.Text
			};

			object res;
			// Results are cached on the scope, so repeating the call in the same scope skips the
			// scan.
			if (dataScope.TryGetCachedValue(vk, out res))
				return res;

			// The scan moves the data handler's position; it runs inside a BookmarkHolder that is
			// disposed when the scan ends, even on an exception.
			using (BookmarkHolder bookmark = new BookmarkHolder(dataScope.DataHandler))
			{
				dataScope.DataHandler.MoveFirst();
				res = InternalEvaluate(context, dataScope.DataHandler, aggregateExpression1, aggregateExpression2, filterExpression);
			}
			dataScope.AddCachedValue(vk, res);
			return res;
		}

		/// <summary>
		/// A record is skipped only when the filter yields a value readable as false. No filter, or
		/// a filter result that is not a bool, keeps the record.
		/// </summary>
		protected bool ProcessRecord(Expression filterExpression)
		{
			if (filterExpression == null)
				return true;

			bool b;
			if (ScriptEngineContext.TryAsBool(filterExpression.Evaluate(), out b))
				return b;

			return true;
		}

		/// <summary>
		/// Single-pass sums: the count of numeric values, their sum and the sum of squares, using
		/// the report culture. Records whose value is not numeric are skipped. For values 2 and 3:
		/// count 2, sum 5, sum2 13.
		/// </summary>
		protected void DoAggregate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression, Expression filterExpression, out int count, out double sum, out double sum2)
		{
			count = 0;
			sum = 0;
			sum2 = 0;
			dataHandler.MoveFirst();

			while (!dataHandler.EOF())
			{
				// Runs before the filter and the expression are evaluated for the current record.
				ResetDetailsReportFields(context);

				double val;
				if (ProcessRecord(filterExpression) && ScriptEngine.TryToDbl(aggregateExpression.Evaluate(), context.Culture, false, out val))
				{
					count++;
					sum += val;
					sum2 += val * val;
				}

				dataHandler.MoveNext();
			}
		}

		/// <summary>
		/// Two-variable version for paired aggregates. A record counts only if both values are
		/// numeric, so x and y stay aligned. It returns sums of products of deviations from the
		/// means. For x 1,2,3 and y 2,4,6: means 2 and 4, count 3, sumxy 4, sumx2 2, sumy2 8.
		/// </summary>
		protected void DoAggregate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateXExpression, Expression aggregateYExpression, Expression filterExpression, out int count, out double sumxy, out double sumx2, out double sumy2)
		{
			List<double> x = new List<double>();
			List<double> y = new List<double>();

			dataHandler.MoveFirst();
			while (!dataHandler.EOF())
			{
				ResetDetailsReportFields(context);

				if (ProcessRecord(filterExpression))
				{
					double dx;
					bool bx = ScriptEngine.TryToDbl(aggregateXExpression.Evaluate(), context.Culture, false, out dx);

					double dy;
					bool by = ScriptEngine.TryToDbl(aggregateYExpression.Evaluate(), context.Culture, false, out dy);

					if (bx && by)
					{
						x.Add(dx);
						y.Add(dy);
					}
				}

				dataHandler.MoveNext();
			}

			sumxy = 0;
			sumx2 = 0;
			sumy2 = 0;
			count = x.Count;
			// With no usable pairs, all three sums stay 0 and the averages are never computed.
			if (count == 0)
				return;

			double averageX = x.Average();
			double averageY = y.Average();

			for (int n = 0; n < count; n++)
			{
				double dx = x[n] - averageX;
				double dy = y[n] - averageY;
				sumxy += dx * dy;
				sumx2 += dx * dx;
				sumy2 += dy * dy;
			}
		}

		/// <summary>
		/// Identifies the registry entry; it feeds the cache key and the argument mapping in Value.
		/// </summary>
		public abstract ScriptAggregateInfo Info { get; }

		[Obfuscation(Exclude = true), DoNotObfuscate]
		public object Value(Expression arg1)
		{
			return Value(arg1, null, null, null);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		public object Value(Expression arg1, Expression arg2)
		{
			return Value(arg1, arg2, null, null);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		public object Value(Expression arg1, Expression arg2, Expression arg3)
		{
			return Value(arg1, arg2, arg3, null);
		}

		/// <summary>
		/// Without a second argument the call reads (expression, filter, scope), so Sum(Amount,
		/// Amount &gt; 0, "East") sums positive amounts in the scope named East. With
		/// HasSecondArgument it reads (expression, second, filter, scope). Missing trailing
		/// arguments arrive as null.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		public object Value(Expression arg1, Expression arg2, Expression arg3, Expression arg4)
		{
			if (Info.HasSecondArgument)
				return Evaluate(ScriptContext, arg1, arg2, arg4, arg3);
			return Evaluate(ScriptContext, arg1, null, arg3, arg2);
		}

	}

	/// <summary>
	/// Returns the plain sum of numeric values that pass the filter; a scope with no numeric values
	/// gives 0.
	/// </summary>
	class SumAggregate : ScriptAggregate
	{
		protected override object InternalEvaluate(ReportScriptContextBase context, DataHandler dataHandler, Expression aggregateExpression1, Expression aggregateExpression2, Expression filterExpression)
		{
			int count;
			double sum, sum2;
			DoAggregate(context, dataHandler, aggregateExpression1, filterExpression, out count, out sum, out sum2);
			return sum;
		}

		public override ScriptAggregateInfo Info
		{
			get { return ScriptAggregateInfo.Sum; }
		}
	}
}
