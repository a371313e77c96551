using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;
using System.ComponentModel;


namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Represents a dynamic method for a type.
	/// </summary>
	internal sealed class ProxyMethodCreatorForTarget : ProxyMethodCreator
	{
		#region Constructor

		/// <summary>
		/// Initializes the creator.
		/// </summary>
		/// <param name="typeBuilder">Specifies the proxy type which will declare the dynamic method.</param>
		/// <param name="targetField">Specifies the field of the proxy instance.</param>
		/// <param name="interceptorField">Specifies the field of the proxy instance.</param>
		public ProxyMethodCreatorForTarget(TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField) : 
			base(typeBuilder, targetField, interceptorField)
		{
			// Interceptor methods are looked up by name here; each entry holds a list of
			// overloads, from which the best match is chosen per call.
			hashInterceptor = MethodCreator.MethodHash.GetMethodHash(interceptorField.FieldType);
		}
		#endregion Constructor


		#region Public Methods
		/// <summary>
		/// Creates a dynamic method and all body statement for the method of the proxy type.
		/// </summary>
		/// <returns>The instance of <see cref="MethodBuilder"/> type.</returns>
		public override MethodBuilder Create(MethodInfo item)
		{
			DataTable table = new DataTable(typeBuilder, item);
			MethodBuilder mb = table.TargetMethodBuilder;

			AttributeCollection attrCol = hashCollection[item] as AttributeCollection;
			PreCallAttribute preCallAttr = attrCol[typeof(PreCallAttribute)] as PreCallAttribute;

			table.Entry = EntryMode.Pre;
			// The typed lookup only tells whether any PreCallAttribute exists; the loop then
			// handles every one of them, in the order the collection yields them.
			if(preCallAttr != null)
			{
				foreach(System.Attribute attr in attrCol)
				{
					preCallAttr = attr as PreCallAttribute;
					if(preCallAttr == null)
					{
						continue;
					} 

					// A named method absent from the interceptor is skipped without error.
					ArrayList methodArray = hashInterceptor[preCallAttr.MethodName] as ArrayList;

					if(methodArray != null)
					{
						IEmitter emitter = this.GetBestMatchPre(item, methodArray, table);
						if(emitter != null)
						{
							emitter.Emit();
						}
					}
				}
			}

			
			table.Entry = EntryMode.Replace;
			// Only one ReplaceCallAttribute is read; the fallback below runs if it is missing,
			// names no method, or no overload fits.
			ReplaceCallAttribute repCallAttr = attrCol[typeof(ReplaceCallAttribute)] as ReplaceCallAttribute;
			bool found = false;
			if(repCallAttr != null)
			{
				ArrayList methodArray = hashInterceptor[repCallAttr.MethodName] as ArrayList;
				if(methodArray != null)
				{
					IEmitter emitter = this.GetBestMatchReplace(item, methodArray, table);
					if(emitter != null)
					{
						emitter.Emit();
						found = true;
					}
				}
			}

			if(!found)
			{
				ProxyTargetEmitter defaultEmitter = new ProxyTargetEmitter(table, this.targetField);
				defaultEmitter.Emit();
			}


			table.Entry = EntryMode.Post;
			// Post calls are emitted after the target call, in attribute order, just as Pre calls
			// are.
			PostCallAttribute postCallAttr = attrCol[typeof(PostCallAttribute)] as PostCallAttribute;
			if(postCallAttr != null)
			{
				foreach(System.Attribute attr in attrCol)
				{
					postCallAttr = attr as PostCallAttribute;
					if(postCallAttr == null)
					{
						continue;
					}

					ArrayList methodArray = hashInterceptor[postCallAttr.MethodName] as ArrayList;

					if(methodArray != null)
					{
						IEmitter emitter = this.GetBestMatchPost(item, methodArray, table);
						if(emitter != null)
						{
							emitter.Emit();
						}
					}
				}

			}
			
			
			// Method end
			table.IL.Emit(OpCodes.Ret);
			
			return mb;
		}
		#endregion Public Methods


		#region Private Field
		private Hashtable hashInterceptor;
		#endregion Private Field
	}
}
