using System;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Collections;


namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Represents a dynamic method for a type.
	/// </summary>
	internal sealed class ProxyMethodCreatorForAttr : ProxyMethodCreator
	{
		#region Constructor

		/// <summary>
		/// Initializes the creator.
		/// </summary>
		/// <param name="typeBuilder">Specifies the proxy type which will declare the dynamic method.</param>
		/// <param name="targetField">Specifies the field of the proxy instance.</param>
		/// <param name="interceptorField">Specifies the field of the proxy instance.</param>
		public ProxyMethodCreatorForAttr(TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField) : 
			base(typeBuilder, targetField, interceptorField)
		{
		}

		#endregion Constructor


		#region Public Methods

		/// <summary>
		/// Creates a dynamic method and all body statement for the method of the proxy type.
		/// </summary>
		/// <returns>The instance of <see cref="MethodBuilder"/> type.</returns>
		public override MethodBuilder Create(MethodInfo item)
		{
			// The attributes declared on the method being proxied; each interceptor's filter
			// attribute is matched against these by exact type.
			AttributeCollection originalAttrCol = hashCollection[item] as AttributeCollection;

			DataTable table = new DataTable(typeBuilder, item);
			MethodBuilder mb = table.TargetMethodBuilder;


			// Emitters are collected first and emitted afterwards so the IL always runs all Pre
			// code, then one call, then all Post code, whatever order the interceptor methods are
			// listed in.
			ArrayList preEmitters = new ArrayList();
			ArrayList replaceEmitters = new ArrayList(1);
			ArrayList postEmitters = new ArrayList();


			AttributeCollection attrCol;
			AttributeFilterAttribute attr;
			bool find;

			// Interceptor methods without an AttributeFilterAttribute take no part in attribute
			// matching.
			foreach(MethodInfo mi in interceptorMethods)
			{	
				attrCol = hashCollection[mi] as AttributeCollection;
				attr = attrCol[typeof(AttributeFilterAttribute)] as AttributeFilterAttribute;
				if(attr == null)
				{
					continue;
				}

				find = false;
				foreach(Attribute at in originalAttrCol)
				{
					// Exact type comparison: an attribute derived from the filter's AttributeType
					// does not match.
					if(at.GetType() == attr.AttributeType)
					{
						find = true;
					}
				}

				if(!find)
				{
					continue;
				}

				IEmitter emitter = null;
				// Set before asking for an emitter so the helper sees which position it is being
				// built for.
				table.Entry = attr.Mode;
				if(attr.Mode == EntryMode.Pre)
				{
					emitter = this.GetEmitterPre(item, mi, table);
					if(emitter != null)
					{
						preEmitters.Add(emitter);
					}
				}
				else if(attr.Mode == EntryMode.Replace)
				{
					// Only the first matching Replace interceptor is kept; later ones are skipped
					// so the body holds a single call in place of the target.
					if(replaceEmitters.Count == 0)
					{
						emitter = this.GetEmitterReplace(item, mi, table);
						if(emitter != null)
						{
							replaceEmitters.Add(emitter);
						}
					}
				}
				else
				{
					emitter = this.GetEmitterPost(item, mi, table);
					if(emitter != null)
					{
						postEmitters.Add(emitter);
					}
				}
				
			}


			table.Entry = EntryMode.Pre;
			foreach(IEmitter emitter in preEmitters)
			{
				emitter.Emit();
			}


			// Middle
			table.Entry = EntryMode.Replace;
			if(replaceEmitters.Count != 0)
			{
				foreach(IEmitter emitter in replaceEmitters)
				{
					emitter.Emit();
				}
			}
			else
			{
				ProxyTargetEmitter defaultEmitter = new ProxyTargetEmitter(table, this.targetField);
				defaultEmitter.Emit();
			}
			
			// Finish
			table.Entry = EntryMode.Post;
			foreach(IEmitter emitter in postEmitters)
			{
				emitter.Emit();
			}
			
			// Method end
			table.IL.Emit(OpCodes.Ret);
			
			return mb;
		}
		#endregion Public Methods

	}
}
