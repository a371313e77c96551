namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// The system configuration wizard of an application that performs several standards; each
	/// standard is one of its functions.
	/// </summary>
	public class MultiStandardSystemConfigurationWizard : SystemConfigurationWizard
	{
		public MultiStandardSystemConfigurationWizard(Capability[] capabilities)
			: base(capabilities)
		{
		}

		public override string Description
		{
			get { return "Multi-Standard System Configuration Wizard"; }
		}
	}
}
