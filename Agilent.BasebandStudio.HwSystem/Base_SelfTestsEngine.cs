namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Runs the self-tests of a hardware system.
	/// </summary>
	public abstract class Base_SelfTestsEngine
	{
		public virtual bool RunSelfTests()
		{
			return false;
		}
	}
}
