namespace StatementModel {
	/// <summary>
	/// Enum containing the different possible orientations
	/// </summary>
	public enum Orientation {
		None,
		Landscape,
		Portrait
	}
}
