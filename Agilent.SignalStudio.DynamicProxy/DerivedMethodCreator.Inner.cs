/*
 * Decides, for one target method of the derived type being built and one interceptor method, which
 * emitter will generate the interceptor call, or returns null when their signatures cannot be
 * bound. The constructor gathers both sides' public instance methods and caches their attributes,
 * so subclasses can find the interceptors that apply. CreateEmitter reads table.Entry, so callers
 * must set the phase on the table before asking for an emitter.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal abstract class DerivedMethodCreator : MethodCreator
	{
		protected TypeBuilder typeBuilder;
		protected FieldBuilder interceptorField;
		protected MethodInfo[] targetMethods;
		protected MethodInfo[] interceptorMethods;

		public DerivedMethodCreator( TypeBuilder typeBuilder, FieldBuilder interceptorField )
		{
			this.typeBuilder = typeBuilder; this.interceptorField = interceptorField;
			// Targets are the base type's public instance methods, and interceptors are the public
			// instance methods of the field's declared type.
			this.targetMethods = typeBuilder.BaseType.GetMethods( BindingFlags.Instance | BindingFlags.Public );
			this.interceptorMethods = interceptorField.FieldType.GetMethods( BindingFlags.Instance | BindingFlags.Public );

			base.MakeHashCollection( targetMethods, interceptorMethods );
		}

		protected override IEmitter CreateEmitter( MethodInfo target, MethodInfo interceptor, DataTable table )
		{
			IEmitter emitter = null;
			ParameterInfo[] targetParameters = target.GetParameters();
			ParameterInfo[] parameters = interceptor.GetParameters();

			// A lone MethodContext parameter is accepted before any check on table.Entry or return
			// type.
			if( ( parameters.Length == 1 ) && ( parameters[0].ParameterType == typeof( MethodContext ) ) ) {
				emitter = new DerivedInterceptorWithContext( table, interceptor, interceptorField );
			}
			else if( ( EntryMode.Replace == table.Entry ) && ( target.ReturnType != interceptor.ReturnType ) ) {
				return( null );
			}
			else if( ( EntryMode.Replace != table.Entry ) && ( interceptor.ReturnType != typeof( void ) ) ) {
				return( null );
			}
			else
			{
				if( parameters.Length == 0 ) {
					emitter = new DerivedInterceptorWithoutArg( table, interceptor, interceptorField );
				}
				#region check parameters
				else if( targetParameters.Length == parameters.Length ) {
					bool typesMatch = true;
					bool isReference = false;
					for( int i = 0; i < targetParameters.Length; i++ ) {
						Type interceptorParameter = parameters[i].ParameterType;
						Type targetParameter = targetParameters[i].ParameterType;
						// A parameter fits when the interceptor type can hold the target type, but
						// value types must match exactly: string to object fits, int to object
						// does not. A by-ref parameter whose element type equals the target type
						// (ref int for int, type name ending in &) also fits and selects the
						// by-ref emitter.
						if( ( targetParameter.IsValueType && interceptorParameter != targetParameter )
							|| !interceptorParameter.IsAssignableFrom( targetParameter ) ) {
							string name = interceptorParameter.ToString();
							if( name.EndsWith( "&" ) && ( interceptorParameter.GetElementType() == targetParameter ) ) {
								isReference = true;
							}
							else {
								typesMatch = false;
							}
						}
					}
					if( typesMatch ) {
						if( isReference ) {
							emitter = new DerivedInterceptorWithRef( table, interceptor, interceptorField );
						}
						else {
							emitter = new DerivedInterceptor( table, interceptor, interceptorField );
						}
					}
				}
				else if( ( targetParameters.Length + 1 ) == parameters.Length ) {
					bool typesMatch = true;
					bool isReference = false;
					// The extra leading parameter must accept the target's declaring type, and the
					// rest are matched pairwise as above.
					if( !parameters[0].ParameterType.IsAssignableFrom( target.DeclaringType ) ) {
						typesMatch = false;
					}
					for( int i = 0; i < targetParameters.Length; i++ ) {
						Type interceptorParameter = parameters[i + 1].ParameterType;
						Type targetParameter = targetParameters[i].ParameterType;
						if( ( targetParameter.IsValueType && interceptorParameter != targetParameter )
							|| !interceptorParameter.IsAssignableFrom( targetParameter ) ) {
							string name = interceptorParameter.ToString();
							if( name.EndsWith( "&" ) && ( interceptorParameter.GetElementType() == targetParameter ) ) {
								isReference = true;
							}
							else {
								typesMatch = false;
							}
						}
					}
					if( typesMatch ) {
						if( isReference ) {
							emitter = new DerivedInterceptorWithRefWithTarget( table, interceptor, interceptorField );
						}
						else {
							emitter = new DerivedInterceptorWithTarget( table, interceptor, interceptorField );
						}
					}
				}
				#endregion
				// Fallback when no shape matched: one parameter that accepts the declaring type,
				// other than object, binds as target-only, even when the target takes arguments.
				if( ( emitter == null ) && ( parameters.Length == 1 ) && 
					( parameters[0].ParameterType.IsAssignableFrom( target.DeclaringType ) ) 
					&& (parameters[0].ParameterType != typeof(object))) {
					emitter = new DerivedInterceptorWithOnlyTarget( table, interceptor, interceptorField );
				}
			}
			return( emitter );
		}

	}
}
