namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Marks an instrument that can take the faded signal (the sink of a channel resource).
	/// </summary>
	internal interface ISink
	{
	}
}
