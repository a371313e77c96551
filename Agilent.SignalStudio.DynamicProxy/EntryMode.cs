namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Determine the position to insert the code.
	/// </summary>
	public enum EntryMode
	{
		/// <summary>
		/// Pre position.
		/// </summary>
		Pre,
		/// <summary>
		/// Replacing the method of target.
		/// </summary>
		Replace,
		/// <summary>
		/// Post position.
		/// </summary>
		Post
	}
}
