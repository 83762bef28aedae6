namespace StatementModel {
	/// <summary>
	/// Row kinds; None is the unset default value.
	/// </summary>
	public enum RowType {
		None,
		SectionHeader, 
		ColumnHeader, 
		GroupHeader,
		GroupFooter, 
		Text, 
		Subtotal, 
		Total, 
		EditableText, 
		Account,
		GroupSubtotal,
		// matches every row type in the reference queries
		Any
	}
}
