/*
 * Base for the classes that build proxy method overrides. It keeps an attribute cache keyed by
 * MethodInfo, screens each interceptor by return type for the pre, replace or post phase, and then
 * hands it to the subclass's CreateEmitter to check parameters. MethodHash adds a process-wide
 * cache of each interceptor type's methods, grouped by name.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal abstract class MethodCreator
	{

		/// <summary>
		/// Maps a MethodInfo to the AttributeCollection of its attributes, inherited ones included.
		/// </summary>
		protected Hashtable hashCollection = new Hashtable();

		public MethodCreator ()
		{
		}

		public abstract MethodBuilder Create( MethodInfo item );

		protected void MakeHashCollection( MethodInfo[] targetMethods, MethodInfo[] interceptorMethods ) 
		{
			foreach( MethodInfo m in targetMethods ) {
				this.hashCollection[ m ] = 
					new System.ComponentModel.AttributeCollection( m.GetCustomAttributes( typeof( System.Attribute ), true ) 
					as Attribute[] );
			}
			foreach( MethodInfo m in interceptorMethods ) {
				this.hashCollection[ m ] = 
					new System.ComponentModel.AttributeCollection( m.GetCustomAttributes( typeof( System.Attribute ), true )
					as Attribute[] );
			}
		}

		/// <summary>
		/// Returns the emitter for the first interceptor in list order that fits, or null if none
		/// does; a null list throws.
		/// </summary>
		protected IEmitter GetBestMatchPre( MethodInfo target, ArrayList interceptors, DataTable table )
		{
			if( null == interceptors ) {
				throw new ArgumentNullException( "interceptors" );
			}
			foreach( MethodInfo interceptor in interceptors ) {
				IEmitter match = GetEmitterPre( target, interceptor, table );

				if( null != match ) {
					return( match );
				}
			}
			return( null );
		}

		protected IEmitter GetBestMatchReplace( MethodInfo target, ArrayList interceptors, DataTable table )
		{
			if( null == interceptors ) {
				throw new ArgumentNullException( "interceptors" );
			}
			foreach( MethodInfo interceptor in interceptors ) {
				IEmitter match = GetEmitterReplace( target, interceptor, table );

				if( null != match ) {
					return( match );
				}
			}
			return( null );
		}

		protected IEmitter GetBestMatchPost( MethodInfo target, ArrayList interceptors, DataTable table )
		{
			if( null == interceptors ) {
				throw new ArgumentNullException( "interceptors" );
			}

			foreach( MethodInfo interceptor in interceptors ) {
				IEmitter match = GetEmitterPost( target, interceptor, table );

				if( null != match ) {
					return( match );
				}
			}
			return( null );
		}

		protected IEmitter GetEmitterPre( MethodInfo target, MethodInfo interceptor, DataTable table )
		{
			IEmitter emitter = null;
			// Pre calls must return void, since no value can be used before the target runs.
			if( interceptor.ReturnType == typeof( void ) ) {
				emitter = this.CreateEmitter( target, interceptor, table );
			}

			return( emitter );
		}

		/// <summary>
		/// A void target needs a void interceptor. A typed target other than object takes any
		/// assignable return, such as FileStream for Stream. Otherwise only an object return fits,
		/// so an object target rejects a string interceptor.
		/// </summary>
		protected IEmitter GetEmitterReplace( MethodInfo target, MethodInfo interceptor, DataTable table )
		{
			IEmitter emitter = null;
			if( target.ReturnType == typeof( void ) ) {
				if( interceptor.ReturnType == typeof( void ) ) {
					emitter = this.CreateEmitter( target, interceptor, table );
				}
			}
			else {
				if( ( target.ReturnType != typeof( object ) ) && 
					( target.ReturnType.IsAssignableFrom( interceptor.ReturnType ) ) ) {
					emitter = this.CreateEmitter( target, interceptor, table );
				}
				else if( interceptor.ReturnType == typeof( object ) ) {
					emitter = this.CreateEmitter( target, interceptor, table );
				}
			}
			return( emitter );
		}

		protected IEmitter GetEmitterPost( MethodInfo target, MethodInfo interceptor, DataTable table )
		{
			IEmitter emitter = null;
			// Post calls follow the same pairing for void and object targets. Other typed targets
			// also accept object or void interceptors, for example an int target with a void post
			// call.
			if( target.ReturnType == typeof( void ) ) {
				if( interceptor.ReturnType == typeof( void ) ) {
					emitter = this.CreateEmitter( target, interceptor, table );
				}
			}
			else if( target.ReturnType == typeof( object ) ) {
				if( interceptor.ReturnType == typeof( object ) ) {
					emitter = this.CreateEmitter( target, interceptor, table );
				}
			}
			else if( target.ReturnType.IsAssignableFrom( interceptor.ReturnType )
						|| ( interceptor.ReturnType == typeof( object ) )
						|| ( interceptor.ReturnType == typeof( void ) ) ) {

				emitter = this.CreateEmitter( target, interceptor, table );

			}
			return( emitter );
		}

		protected abstract IEmitter CreateEmitter( MethodInfo target, MethodInfo interceptor, DataTable table );

		#region MethodHash
		/// <summary>
		/// Holds one shared table, created on first use, that maps each type to its methods grouped
		/// by name.
		/// </summary>
		protected class MethodHash
		{
			#region Loader
            private static MethodHash loader = null;

            private static MethodHash GetLoader() 
			{
                lock( typeof( MethodHash ) ) {
                    if( loader == null ){
                        loader = new MethodHash();
                    }
                }
                return loader;
            }
            #endregion

			private Hashtable hashType;

			internal MethodHash()
			{
				this.hashType = new Hashtable();
			}

			public static Hashtable GetMethodHash( Type type )
			{
				Hashtable hashType = GetLoader().hashType;

				lock( typeof( Hashtable ) ) {
					// Each type is scanned once; later calls return the same Hashtable and
					// overload lists, so callers must not change them.
					if( !hashType.ContainsKey( type ) ) {
						MethodInfo[] methodInfo = type.GetMethods( 
							BindingFlags.Instance | BindingFlags.Public );

						Hashtable hash = new Hashtable();

						foreach( MethodInfo method in methodInfo ) {
							if( !hash.Contains( method.Name ) ) {
								ArrayList list = new ArrayList();
								list.Add( method );
								hash.Add( method.Name, list );
							}
							else {
								( ( ArrayList )hash[ method.Name ] ).Add( method );
							}
						}

						hashType[ type ] = hash;
					}
				}

				return( hashType[ type ] as Hashtable );
			}
		}
		#endregion
	}
}
