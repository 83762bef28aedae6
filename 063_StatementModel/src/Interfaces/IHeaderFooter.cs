/*
 * Contract for a header or footer with left, center and right text, a read-only formatted form of
 * each, and a method that takes a Statement for change events.
 */
namespace StatementModel.Interfaces {
	public interface IHeaderFooter {
		#region Public Properties

		string Left { get; set; }
		string Center { get; set; }
		string Right { get; set; }

		string FormattedLeftText { get; }
		string FormattedCenterText { get; }
		string FormattedRightText { get; }
		#endregion

		#region Methods

		void AttachChangeEvents(Statement _statement);
		#endregion
	}
}
