using System.Reflection.Emit;




namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Methods of any types that inherit from this interface will be used as the generation of code.
	/// </summary>
	internal interface IEmitter
	{
		/// <summary>
		/// Emits the IL code in a dynamic method IL stream.
		/// </summary>
		void Emit();
	}
}
