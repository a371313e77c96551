/*
 * Builds overriding methods for a derived proxy type in three ways: by regular-expression match on
 * the target's name, by a marker attribute on the target, or by named interceptors listed in the
 * target's own attributes. Each Create first collects pre, replace and post interceptors, and
 * returns null when none apply, so no method is built. Otherwise it emits the body in a fixed
 * order: pre calls, then either the replacing interceptor or a call to the base method, then post
 * calls, then ret. table.Entry is set before each phase because CreateEmitter checks it.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Chooses interceptors whose NameFilterAttribute pattern matches the target method's name.
	/// </summary>
	internal sealed class DerivedMethodCreatorForName : DerivedMethodCreator
	{
		public DerivedMethodCreatorForName( TypeBuilder typeBuilder, FieldBuilder interceptorField ) : 
			base( typeBuilder, interceptorField )
		{
		}

		public override MethodBuilder Create( MethodInfo item )
		{
			ArrayList pre = new ArrayList();
			ArrayList replace = new ArrayList(1);
			ArrayList post = new ArrayList();

			foreach( MethodInfo method in interceptorMethods ) {
				// Every interceptor method has an entry here because the base constructor cached
				// attributes for all of them.
				AttributeCollection collection = this.hashCollection[ method ] as AttributeCollection;
				NameFilterAttribute attribute = collection[ typeof( NameFilterAttribute ) ] as NameFilterAttribute;
				// The pattern is matched anywhere in the name unless it is anchored, so "Set"
				// matches both SetValue and Reset.
				if( ( attribute != null ) && ( Regex.IsMatch( item.Name, attribute.Pattern, RegexOptions.CultureInvariant ) ) ) {
					switch( attribute.Mode ) {
						case EntryMode.Pre:	
							pre.Add( method ); 
							break;
						case EntryMode.Replace:	
							// Only the first Replace interceptor, in the order GetMethods returned
							// them, is kept; later ones are dropped.
							if( replace.Count == 0 ) {
								replace.Add( method ); 
							}
							break;
						default:	
							post.Add( method ); 
							break;
					}
				}
			}


			if( ( pre.Count > 0 ) || ( post.Count > 0 ) || ( replace.Count > 0 ) ) {
				DataTable table = new DataTable( this.typeBuilder,  item );
				MethodBuilder builder = table.TargetMethodBuilder;

				table.Entry = EntryMode.Pre;
				foreach( MethodInfo method in pre ) {
					// An interceptor whose signature or return type does not fit yields no emitter
					// and is skipped without error.
					IEmitter emitter = GetEmitterPre( item, method, table );
					if( null != emitter ) {
						emitter.Emit();
					} // no else
				}

				table.Entry = EntryMode.Replace;

				// If the replacing interceptor cannot be bound, the base method is still called,
				// so the override never loses the original behaviour by accident.
				bool emittedReplace = false;
				if( replace.Count > 0 ) {
					MethodInfo method = replace[0] as MethodInfo;
					IEmitter emitter = GetEmitterReplace( item, method, table );
					if( null != emitter ) {
						emitter.Emit();
						emittedReplace = true;
					} // no else
				}
				if( !emittedReplace ) {
					DerivedTargetEmitter emitter = new DerivedTargetEmitter( table );
					emitter.Emit();
				}
				
				table.Entry = EntryMode.Post;
				foreach( MethodInfo method in post ) {
					IEmitter emitter = GetEmitterPost( item, method, table );
					if( null != emitter ) {
						emitter.Emit();
					} // no else
				}

				// A single ret ends the body, so whatever the replace step or post steps left on
				// the stack becomes the return value.
				table.IL.Emit( OpCodes.Ret );

				return( builder );
			}
			else {
				return( null );
			}
		}
	}

	/// <summary>
	/// Chooses interceptors whose AttributeFilterAttribute names an attribute defined on the target
	/// method, inherited definitions included.
	/// </summary>
	internal sealed class DerivedMethodCreatorForAttr : DerivedMethodCreator
	{
		public DerivedMethodCreatorForAttr( TypeBuilder typeBuilder, FieldBuilder interceptorField ) : 
			base( typeBuilder, interceptorField )
		{
		}

		public override MethodBuilder Create( MethodInfo item ) 
		{
			ArrayList pre = new ArrayList();
			ArrayList replace = new ArrayList(1);
			ArrayList post = new ArrayList();

			foreach( MethodInfo method in interceptorMethods ) {
				AttributeCollection collection = this.hashCollection[ method ] as AttributeCollection;
				AttributeFilterAttribute attribute = collection[ typeof( AttributeFilterAttribute ) ] as AttributeFilterAttribute;
				if( ( attribute != null ) && ( item.IsDefined( attribute.AttributeType, true ) ) ) {
					switch( attribute.Mode ) {
						case EntryMode.Pre:	
							pre.Add( method ); 
							break;
						case EntryMode.Replace:	
							if( replace.Count == 0 ) {
								replace.Add( method ); 
							}
							break;
						default:	
							post.Add( method ); 
							break;
					}
				}
			}

			if( ( pre.Count > 0 ) || ( post.Count > 0 ) || ( replace.Count > 0 ) ) {
				DataTable table = new DataTable( this.typeBuilder, item );
				MethodBuilder builder = table.TargetMethodBuilder;

				table.Entry = EntryMode.Pre;
				foreach( MethodInfo method in pre ) {
					IEmitter emitter = GetEmitterPre( item, method, table );
					if( null != emitter ) {
						emitter.Emit();
					} // no else
				}

				table.Entry = EntryMode.Replace;

				bool emittedReplace = false;
				if( replace.Count > 0 ) {
					MethodInfo method = replace[0] as MethodInfo;
					IEmitter emitter = GetEmitterReplace( item, method, table );
					if( null != emitter ) {
						emitter.Emit();
						emittedReplace = true;
					} // no else
				}
				if( !emittedReplace ) {
					DerivedTargetEmitter emitter = new DerivedTargetEmitter( table );
					emitter.Emit();
				}
				
				table.Entry = EntryMode.Post;
				foreach( MethodInfo method in post ) {
					IEmitter emitter = GetEmitterPost( item, method, table );
					if( null != emitter ) {
						emitter.Emit();
					} // no else
				}

				table.IL.Emit( OpCodes.Ret );

				return( builder );
			}
			else {
				return( null );
			}
		}
	}

	/// <summary>
	/// Chooses interceptors named by PreCall, ReplaceCall and PostCall attributes placed on the
	/// target method itself.
	/// </summary>
	internal sealed class DerivedMethodCreatorForTarget : DerivedMethodCreator
	{
		private Hashtable hashInterceptor;

		public DerivedMethodCreatorForTarget( TypeBuilder typeBuilder, FieldBuilder interceptorField ) : 
			base( typeBuilder, interceptorField )
		{
			// Maps each interceptor method name to the list of its overloads, shared through
			// MethodHash's cache for this type.
			hashInterceptor = MethodHash.GetMethodHash( interceptorField.FieldType );
		}

		public override MethodBuilder Create( MethodInfo item ) 
		{
			// item must be one of the base type's public instance methods cached in the
			// constructor; any other method has no entry here.
			AttributeCollection collection = this.hashCollection[ item ] as AttributeCollection;

			PreCallAttribute		preCall = collection[ typeof( PreCallAttribute ) ] as PreCallAttribute;
			ReplaceCallAttribute	replaceCall = collection[ typeof( ReplaceCallAttribute ) ] as ReplaceCallAttribute;
			PostCallAttribute		postCall = collection[ typeof( PostCallAttribute ) ] as PostCallAttribute;

			if( ( preCall != null ) || ( postCall != null ) || ( replaceCall != null ) ) {
				DataTable table = new DataTable( this.typeBuilder, item );
				MethodBuilder builder = table.TargetMethodBuilder;

				if( preCall != null ) {
					table.Entry = EntryMode.Pre;
					// The typed lookup above yields a single attribute, so this loop visits every
					// PreCallAttribute to emit each named pre call in attribute order.
					foreach( Attribute attribute in collection ) {
						preCall = attribute as PreCallAttribute;
						if( preCall != null ) {
							// A name with no interceptor method is ignored; among its overloads,
							// the first that fits is used.
							ArrayList interceptors = hashInterceptor[ preCall.MethodName ] as ArrayList;
							if( interceptors != null ) {
								IEmitter emitter = GetBestMatchPre( item, interceptors, table );
								if( null != emitter ) {
									emitter.Emit();
								} // no else
							} // no else
						} // no else
					}
				} // no else

				table.Entry = EntryMode.Replace;

				bool emittedReplace = false;
				if( replaceCall != null ) {
					ArrayList interceptors = hashInterceptor[ replaceCall.MethodName ] as ArrayList;
					if( interceptors != null ) {
						// Unlike the other creators, every overload of the replacing name is tried
						// until one fits.
						IEmitter emitter = GetBestMatchReplace( item, interceptors, table );
						if( null != emitter ) {
							emitter.Emit();
							emittedReplace = true;
						} // no else
					} // no else
				} // no else

				if( !emittedReplace ) {
					DerivedTargetEmitter emitter = new DerivedTargetEmitter( table );
					emitter.Emit();
				}
				
				if( postCall != null ) {
					table.Entry = EntryMode.Post;
					foreach( Attribute attribute in collection ) {
						postCall = attribute as PostCallAttribute;
						if( postCall != null ) {
							ArrayList interceptors = hashInterceptor[ postCall.MethodName ] as ArrayList;
							if( interceptors != null ) {
								IEmitter emitter = GetBestMatchPost( item, interceptors, table );
								if( null != emitter ) {
									emitter.Emit();
								} // no else
							}// no else
						} // no else
					}
				} // no else

				table.IL.Emit( OpCodes.Ret );

				return( builder );
			
			}
			else {
				return( null );
			}
		}
	}
}
