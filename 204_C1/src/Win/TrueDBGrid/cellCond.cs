/*
 * Cell conditions that pick a style for a cell by its status flags, optionally also requiring the
 * cell text to match a regular expression. match reports the style through its out parameter when
 * it applies, and isEqual compares conditions by status, kind and, for the regex kind, pattern
 * text.
 */
using System.Text.RegularExpressions;

namespace C1.Win.TrueDBGrid {
	internal class cellCond {

		internal CellStyleFlag status;
		internal Style style;


		internal cellCond(CellStyleFlag qcds, Style parent) {
			style = parent;
			status = qcds;
		}

		internal cellCond(cellCond other) {
			status = other.status;
			style = other.style;
		}

		internal virtual CellCondEnum getType() {
			return CellCondEnum.CCOND_STATUS;
		}

		internal virtual bool match(out Style result, CellStyleFlag qcds, string text) {
			result = null;
			// Applies when the flags are equal, share any bit, or the condition covers all cells.
			if (status == qcds || ((status & qcds) != 0) || CellStyleFlag.AllCells == status) {
				result = style;
				return true;
			}
			return false;
		}

		internal virtual bool isEqual(cellCond other) {
			if (this.status == other.status && getType() == other.getType()) {
				return true;
			}
			else {
				return false;
			}
		}
	}

	internal class cellCondRegex : cellCond {

		private Regex expr;

		internal string expr_text;

		//constructor
		internal cellCondRegex(CellStyleFlag qcds, Style parent, string reg)
			: base(qcds, parent) {
			set(reg);
		}

		override internal CellCondEnum getType() {
			return CellCondEnum.CCOND_REGEX;
		}

		/// <summary>
		/// An empty pattern leaves expr null, so this condition then never matches anything.
		/// </summary>
		void set(string reg) {
			if (reg.Length > 0) {
				this.expr = new Regex(reg, RegexOptions.Compiled);
				this.expr_text = (string) reg.Clone();
			}
			else {
				this.expr_text = string.Empty;
			}
		}

		internal override bool match(out Style result, CellStyleFlag qcds, string text) {
			result = null;
			// Empty cell text never matches, even before the status check.
			if (text.Length == 0 || this.expr == null) {
				return false;
			}
			if (status == qcds || ((status & qcds) != 0) || CellStyleFlag.AllCells == status) {
				if (this.expr.Match(text).Success) {
					result = style;
					return true;
				}
			}
			return false;
		}

		internal override bool isEqual(cellCond other) {
			if (!base.isEqual(other)) {
				return false;
			}
			else {
				// The cast holds because the base check has already required both conditions to
				// report the regex kind.
				string other_text = ((cellCondRegex) other).expr_text;
				if (other_text.Length > 0 && expr_text.Length > 0) {
					return (other_text.CompareTo(expr_text) == 0);
				}
				else {
					// Two empty patterns count as equal; one empty and one not does not.
					return (expr_text.Length == 0 && other_text.Length == 0);
				}
			}
		}
	} // End of class cellCondRegex
}
