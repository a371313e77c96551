using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Chooses an emitter by comparing the interceptor method's signature with the target method's.
	/// Returning null means this pairing is not written.
	/// </summary>
	internal abstract class ProxyMethodCreator : MethodCreator
	{
		protected TypeBuilder typeBuilder;
		protected FieldBuilder targetField;
		protected FieldBuilder interceptorField;
		protected MethodInfo[] targetMethods;
		protected MethodInfo[] interceptorMethods;

		public ProxyMethodCreator( TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField )
		{
			this.typeBuilder = typeBuilder;
			this.targetField = targetField;
			this.interceptorField = interceptorField;
			targetMethods =    targetField.FieldType.GetMethods(
  				BindingFlags.Instance |
				BindingFlags.Public);
			interceptorMethods = interceptorField.FieldType.GetMethods(
  				BindingFlags.Instance |
				BindingFlags.Public);
			MakeHashCollection( targetMethods, interceptorMethods );
		}

		protected override IEmitter CreateEmitter( MethodInfo target, MethodInfo interceptor, DataTable table )
		{
			IEmitter emitter;

			ParameterInfo[] targetParams = target.GetParameters();
			ParameterInfo[] interParams = interceptor.GetParameters();
			// A single MethodContext parameter is accepted whatever the return type and the mode.
			if( interParams.Length == 1 && interParams[0].ParameterType == typeof(MethodContext) )
			{
				emitter = new ProxyInterceptorWithContext( table, interceptor, interceptorField, targetField);
				return emitter;
			}
			else
			{
				// Replace mode needs return types that are exactly equal, and Pre and Post need
				// void; any other pairing yields null.
				if( table.Entry == EntryMode.Replace )
				{
					// Replace mode
					// Return value type shold be same
					if( target.ReturnType != interceptor.ReturnType )
					{
						// Just skip to write in this loop
						return null; 
					}

				}
				else
				{
					// Pre or Post mode
					// Interceptor's return type must be void
					if( interceptor.ReturnType != typeof(void) )
					{
						// Just skip to write in this loop
						return null;
					}
				}
			}

			emitter = null;

			// Static
			if( interParams.Length == 0 )
			{
				emitter = new ProxyInterceptorWithoutArg(table, interceptor,interceptorField);
			}
			else if( targetParams.Length == interParams.Length )
			{
				// if the parameter type of the _target_'s method is not same,
				// don't write this proxy.
				// ex: don't write a proxy of
				//     int SomeLongMethod( int i1, int i2, int i3, int i4, int i5, int i6 );
				//     into
				//     int SomeLongMethod( byte i1, int i2, int i3, int i4, int i5, int i6 );
				bool typesMatch = true;
				bool hasRef = false;
				for( int i=0; i<targetParams.Length; ++i)
				{
					Type interType = interParams[i].ParameterType;
					Type targetType = targetParams[i].ParameterType;
					// A value type must match exactly, while a reference type may be any base
					// type. "T&" matching T counts as a by-ref match, e.g. interceptor int& for
					// target int. typesMatch stays true only when every parameter matches.
					if( ( targetType.IsValueType && interType != targetType ) || !interType.IsAssignableFrom( targetType ) )
					{
						// if Reference
						string str = interType.ToString();
						if( str.EndsWith("&") &&
							interType.GetElementType() == targetType )
						{
							hasRef = true;
						}
						else
							typesMatch = false;
					}
				}
				if( typesMatch )
				{
					if( hasRef )
						emitter = new ProxyInterceptorWithRef(table, interceptor, interceptorField);
					else
						emitter = new ProxyInterceptor(table, interceptor, interceptorField);
				}
			}
			else if( targetParams.Length + 1 == interParams.Length )
			{
				// InstanceMethod
				bool typesMatch = true;
				bool hasRef = false;

				// Here the extra first parameter receives the target, so it must accept the target
				// method's declaring type.
				if( !interParams[0].ParameterType.IsAssignableFrom( target.DeclaringType ) )
				{
					typesMatch = false;
				}

				for( int i=0; i<targetParams.Length; ++i )
				{
					Type interType = interParams[i+1].ParameterType;
					Type targetType = targetParams[i].ParameterType;
					if( ( targetType.IsValueType && interType != targetType ) || !interType.IsAssignableFrom( targetType ) )
					{
						// if Reference
						string str = interType.ToString();
						if( str.EndsWith("&") &&
							interType.GetElementType() == targetType )
						{
							hasRef = true;
						}
						else
							typesMatch = false;
					}
				}
				if( typesMatch )
				{
					if( hasRef )
						emitter = new ProxyInterceptorWithRef(table, interceptor,interceptorField, targetField);
					else
						emitter = new ProxyInterceptor(table, interceptor,interceptorField,targetField);
				}
			}
			// As a last resort, a one-parameter interceptor that accepts the declaring type
			// receives only the target. object is excluded because it would match every method.
			if( emitter == null && interParams.Length == 1 && interParams[0].ParameterType.IsAssignableFrom( target.DeclaringType ) && interParams[0].ParameterType != typeof(object) )
			{
				// OnlyTarget
				// support proxy pattern
				emitter = new ProxyInterceptorWithOnlyTarget(table, interceptor, interceptorField,targetField);
			}
			return emitter;
		}
	}
}
