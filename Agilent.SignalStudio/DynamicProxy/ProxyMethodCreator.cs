/*
 * Builds the IL body of a proxy method for a target method, weaving interceptor calls in before,
 * instead of, or after the call to the wrapped target object. The constructor reads the public
 * instance methods of the target field's type and of the interceptor field's type, and passes them
 * to MakeHashCollection, which fills the hashCollection lookups used later. Create clears the
 * three emitter lists and fills them in two passes. The first pass matches by name pattern; the
 * second matches by attributes on the target method or by attribute type, depending on Mark.
 * Create then emits a body that locks on the proxy instance, runs the pre emitters, then one
 * replacement or the default target call, then the post emitters, and releases the lock in a
 * finally. CreateEmitter picks the emitter class that fits an interceptor's signature, or returns
 * null when none fits.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;

namespace Agilent.SignalStudio.DynamicProxy
{
    class ProxyMethodCreator : MethodCreator
    {
        protected TypeBuilder typeBuilder;
        protected FieldBuilder targetField;
        protected FieldBuilder interceptorField;
        protected MethodInfo[] targetMethods;
        protected MethodInfo[] interceptorMethods; 

        public ProxyMethodCreator(TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField)
        {
            this.typeBuilder = typeBuilder;
            this.targetField = targetField;
            this.interceptorField = interceptorField;
            // GetMethods with these flags also returns inherited public instance methods, so
            // interceptors declared on base types are candidates too.
            this.targetMethods = targetField.FieldType.GetMethods(BindingFlags.Public | BindingFlags.Instance);
            this.interceptorMethods = interceptorField.FieldType.GetMethods(BindingFlags.Public | BindingFlags.Instance);

            this.MakeHashCollection(targetMethods, interceptorMethods);
        }

        public override MethodBuilder Create(MethodInfo item)
        {
            DataTable table = new DataTable(typeBuilder, item);
            MethodBuilder MemberBuilder = table.TargetMethodBuilder;
            // The lists are instance fields reused for every method, so they must be emptied
            // first, or emitters from the previously built method would be emitted again.
            listPre.Clear();
            listReplace.Clear();
            listPost.Clear();
            // Name-pattern matches are collected first, so their emitters come before the ones
            // added by the second pass in each list, and a name-pattern replacement blocks any
            // later one.
            this.PrepareEmitterForName(table, item);
            if (Mark == Mark.Name)
            {
                this.PrepareEmitterForTarget(table, item);
            }
            else
            {
                this.PrepareEmitterForAttr(table, item);
            }

            // The return value goes into a local so it can be stored inside the protected block
            // and loaded after EndExceptionBlock, because IL does not allow a ret inside a try.
            LocalBuilder ret = null;
            if (table.TargetMethod.ReturnType != typeof(void))
            {
                ret = table.IL.DeclareLocal(table.TargetMethod.ReturnType);
            }
            // Dup followed by Stloc keeps one copy of this on the stack for Monitor.Enter and
            // saves the other, so the finally block exits the same object that was entered.
            LocalBuilder current = table.IL.DeclareLocal(typeof(object));
            table.IL.Emit(OpCodes.Ldarg_0);
            table.IL.Emit(OpCodes.Dup);
            table.IL.Emit(OpCodes.Stloc, current);
            System.Type monitorClassType = typeof(System.Threading.Monitor);
            MethodInfo methodInfo = monitorClassType.GetMethod("Enter", new Type[1] { typeof(object) });
            table.IL.EmitCall(OpCodes.Call, methodInfo, null);
            // Enter is emitted before the try begins, so any exception thrown by the body still
            // reaches Exit in the finally.
            table.IL.BeginExceptionBlock();

            table.Entry = EntryMode.Pre;
            foreach (IEmitter emitter in listPre)
            {
                emitter.Emit();
            }

            table.Entry = EntryMode.Replace;
            // At most one replacement is kept; when none matched, the proxy calls the same method
            // on the object held in targetField.
            if (listReplace.Count != 0)
            {
                foreach (IEmitter emitter in listReplace)
                {
                    emitter.Emit();
                }
            }
            else
            {
                new ProxyTargetEmitter(table, this.targetField).Emit();
            }

            table.Entry = EntryMode.Post;
            foreach (IEmitter emitter in listPost)
            {
                emitter.Emit();
            }
            // Stores whatever value is left on top of the stack, so for non-void methods the
            // emitted calls are expected to leave exactly the target's return value there.
            if (ret != null)
            {
                table.IL.Emit(OpCodes.Stloc, ret);
            }

            table.IL.BeginFinallyBlock();
            table.IL.Emit(OpCodes.Ldloc, current);
            // Monitor.Exit has a single overload taking object, so looking it up by name alone is
            // unambiguous.
            methodInfo = monitorClassType.GetMethod("Exit");
            table.IL.EmitCall(OpCodes.Call, methodInfo, null);

            table.IL.EndExceptionBlock();
            if (ret != null)
            {
                table.IL.Emit(OpCodes.Ldloc, ret);
            }
            table.IL.Emit(OpCodes.Ret);
            return MemberBuilder;
        }
        ////////////////////////////////////////

		#region PrepareEmitNameFilter
		//It handles NameFilter Condition.
		private void PrepareEmitterForName(DataTable table, MethodInfo item)
		{
			// An interceptor method matches when its NameFilterAttribute Pattern matches anywhere
			// in the target method's name, because Regex.IsMatch is unanchored. For example, a
			// pattern Get matches both GetValue and TryGetValue.
			foreach (MethodInfo method in interceptorMethods)
			{
				AttributeCollection attribs = hashCollection[method] as AttributeCollection;
				if (attribs != null)
				{
					NameFilterAttribute attrib = attribs[typeof(NameFilterAttribute)] as NameFilterAttribute;
					if(attrib!=null&&Regex.IsMatch(item.Name,attrib.Pattern,RegexOptions.CultureInvariant))
					{		
						IEmitter emitterType = null;
						
						// The entry mode is set before the emitter is requested, since
						// CreateEmitter branches on table.Entry when it checks return types.
						table.Entry = attrib.Mode;
						if(attrib.Mode==EntryMode.Pre)
						{
							emitterType = GetEmitterPre(item,method,table); 
							if(emitterType!=null)
							{
								listPre.Add(emitterType);
							}	 
						}
						else if(attrib.Mode==EntryMode.Replace)
						{
							// Only the first matching replacement is used; later Replace matches
							// are skipped without building an emitter.
							if (listReplace.Count == 0)
							{
								emitterType = GetEmitterReplace(item, method, table);
								if (emitterType != null)
								{
									listReplace.Add(emitterType);
								}
							}
						}
						else
						{							
							// Any mode other than Pre or Replace is treated as Post.
							emitterType = GetEmitterPost(item,method,table);
							if(emitterType!=null)
							{
								listPost.Add(emitterType);							
							}
						}						
					}
				}
			}
		}
		#endregion

		#region PrepareEmitAttribFilter
		// It handles AttributeFilter condition;
		private void PrepareEmitterForAttr(DataTable table, MethodInfo item)
		{
			// An interceptor matches when its AttributeFilterAttribute names a type equal to the
			// exact runtime type of some attribute on the target method; subclasses of that type
			// do not match, because the comparison uses ==.
			foreach (MethodInfo method in interceptorMethods)
			{
				// The target's attributes do not depend on the loop variable; if the target has no
				// entry in hashCollection, no interceptor can match.
				AttributeCollection targetAttribs = hashCollection[item] as AttributeCollection;
				AttributeCollection interceptorAttribs = hashCollection[method] as AttributeCollection;
				if (interceptorAttribs != null && targetAttribs != null)
				{
					AttributeFilterAttribute attrib = interceptorAttribs[typeof(AttributeFilterAttribute)] as AttributeFilterAttribute;
					if (attrib != null)
					{
						bool ismatch = false;
						foreach(System.Attribute aattrib in targetAttribs)
						{
							if(aattrib.GetType() == attrib.AttributeType)
							{
								ismatch = true;
							}
						}
						if(ismatch)
						{
							IEmitter emitterType = null;
							
							table.Entry = attrib.Mode;
							if (table.Entry == EntryMode.Pre)
							{
								emitterType = GetEmitterPre(item, method, table);
								if (emitterType != null)
								{
									listPre.Add(emitterType);
								}
							}
							else if (table.Entry == EntryMode.Replace)
							{
								if (listReplace.Count == 0)
								{
									emitterType = GetEmitterReplace(item, method, table);
									if (emitterType != null)
									{
										listReplace.Add(emitterType);
									}
								}
							}
							else
							{
								emitterType = GetEmitterPost(item, method, table);
								if (emitterType != null)
								{
									listPost.Add(emitterType);
								}
							}
						}
					}
				}
			}
		}
		#endregion
	
		#region Prepare target filter
		// It handles Method-individual condition
		private void PrepareEmitterForTarget(DataTable table, MethodInfo item)
		{
			// In this pass the target method's own PreCall, ReplaceCall and PostCall attributes
			// name interceptor methods; each name is looked up in the method table built from the
			// interceptor type, and a GetBestMatch call picks from the candidates.
			Hashtable methodHash = MethodCreator.MethodHash.GetMethodHash(interceptorField.FieldType);
			AttributeCollection attribs = hashCollection[item] as AttributeCollection;
			// A target with no recorded attributes gets nothing from this pass, so Create falls
			// back to the default target call plus any name-pattern emitters.
			if(attribs == null)
			{
				return;
			}

			// first filter typeof(PreAttrubite)
			PreCallAttribute attrib = attribs[ typeof ( PreCallAttribute )] as PreCallAttribute;
			table.Entry = EntryMode.Pre;
			if (attrib != null)
			{
				// The indexer only tells whether some PreCallAttribute is present. The loop then
				// visits every attribute, so several PreCall attributes each add an emitter, in
				// the collection's order.
				foreach ( System.Attribute attribute in attribs)
				{
					attrib = attribute as PreCallAttribute;
					if(attrib != null)
					{
						ArrayList array = methodHash[attrib.MethodName] as ArrayList;
						if(array!=null)
						{                            
							IEmitter typeEmitter = GetBestMatchPre(item,array,table);
							if(typeEmitter != null)
							{
								listPre.Add(typeEmitter);
							}
						}
					}
				}
			}
			// typeif(ReplaceAttribute)
			table.Entry = EntryMode.Replace;
			ReplaceCallAttribute attrib1 = attribs[ typeof ( ReplaceCallAttribute )] as ReplaceCallAttribute;
			// Only one ReplaceCall attribute is read, and it is ignored when a name-pattern
			// replacement is already in the list.
			if (listReplace.Count == 0 && attrib1 != null)
			{
				ArrayList array = methodHash[attrib1.MethodName] as ArrayList;
				if(array!=null)
				{
					IEmitter typeEmitter = GetBestMatchReplace(item,array,table);
					if(typeEmitter != null)
					{
						listReplace.Add(typeEmitter);
					}
				}
			}

			// typeif(PostAttrubite)
			table.Entry = EntryMode.Post;
			PostCallAttribute attrib2 = attribs[typeof(PostCallAttribute)] as PostCallAttribute;
			if(attrib2 != null)
			{
				foreach ( System.Attribute attribute in attribs)
				{
					attrib2 = attribute as PostCallAttribute;
					if(attrib2 != null)
					{
						// A name that has no entry in the method table is skipped without error.
						ArrayList array = methodHash[attrib2.MethodName] as ArrayList;
						if(array!=null)
						{
							IEmitter typeEmitter = GetBestMatchPost(item,array,table);
							if(typeEmitter != null)
							{
								listPost.Add(typeEmitter);
							}
						}
					}
				}
			}
		}
		#endregion

		#region  Create emitter for ILGeather.
		// Create emitter for ILGeather.
		protected override IEmitter CreateEmitter(MethodInfo target, MethodInfo interceptor, DataTable table)
		{
			IEmitter emit = null;
			ParameterInfo[] targetArgs = target.GetParameters();
			ParameterInfo[] interceptorArgs = interceptor.GetParameters();
			// make sure interceptor has (MethodContext) as its first argument
			if (interceptorArgs.Length == 1 && interceptorArgs[0].ParameterType == typeof(MethodContext))
			{
				// This check runs before the mode and return-type checks, so an interceptor taking
				// a single MethodContext gets the context emitter in every mode.
				emit = new ProxyInterceptorWithContext(table, interceptor, interceptorField, targetField);
				return emit;
			}

			// A replacement must return exactly the target's return type, since its result becomes
			// the proxy's return value. Pre and Post interceptors must return void, so they leave
			// nothing on the stack.
			if (table.Entry == EntryMode.Replace)
			{
				if (target.ReturnType != interceptor.ReturnType)
				{
					return null;
				}
			}
			else
			{
				// Check method return type
				if (interceptor.ReturnType != typeof(void))
				{
					return null;
				}
			}

			// An interceptor with no parameters is called without any arguments.
			if (interceptorArgs.Length == 0)
			{
				// make sure interceptor don't has any argument;
				// only invoke interceptor
				emit = new ProxyInterceptorWithoutArg(table, interceptor, interceptorField);
			}
			else if (targetArgs.Length == interceptorArgs.Length)
			{
				bool match = true;
				bool byRef = false;
				// Each interceptor parameter must accept the target argument at the same position:
				// a value type needs the identical type, while a reference type only needs to be
				// assignable. A by-ref form of the target type still matches but switches to the
				// by-ref emitter; for example, int& against int gives "System.Int32&", whose
				// element type is int.
				for (int i = 0; i < targetArgs.Length; i++)
				{
					Type argType = interceptorArgs[i].ParameterType;
					Type targetArgType = targetArgs[i].ParameterType;
					if (targetArgType.IsValueType && argType != targetArgType || !argType.IsAssignableFrom(targetArgType))
					{
						string argTypeStr = argType.ToString();
						if (argTypeStr.EndsWith("&") && argType.GetElementType() == targetArgType)
						{
							byRef = true;
						}
						else
						{
							match = false;
						}
					}
				}
				if (match)
				{
					if (byRef)
					{
						emit = new ProxyInterceptorWithRef(table, interceptor, interceptorField);
					}
					else
					{
						emit = new ProxyInterceptor(table, interceptor, interceptorField);
					}
				}
			}
			else if (targetArgs.Length + 1 == interceptorArgs.Length)
			{
				//check if the first argument of interceptor is compatable with target type
				//notice that the de facto type of target maybe a proxy type

				bool match = true;
				bool byRef = false;
				// The extra leading parameter must accept the target's declaring type, and the
				// remaining parameters are compared shifted by one. For example, target Run(int)
				// on type Foo matches an interceptor OnRun(Foo f, int n).
				if (!interceptorArgs[0].ParameterType.IsAssignableFrom(target.DeclaringType))
				{
					match = false;
				}
				for (int i = 0; i < targetArgs.Length; i++)
				{
					Type argType = interceptorArgs[i + 1].ParameterType;
					Type targetArgType = targetArgs[i].ParameterType;
					if (targetArgType.IsValueType && argType != targetArgType || !argType.IsAssignableFrom(targetArgType))
					{
						string argTypeStr = argType.ToString();
						if (argTypeStr.EndsWith("&") && argType.GetElementType() == targetArgType)
						{
							byRef = true;
						}
						else
						{
							match = false;
						}
					}
				}
				if (match)
				{
					if (byRef)
					{
						emit = new ProxyInterceptorWithRef(table, interceptor, interceptorField, targetField);
					}
					else
					{
						emit = new ProxyInterceptor(table, interceptor, interceptorField, targetField);
					}
				}
			}
			// This is the fallback when no branch produced an emitter: a one-parameter interceptor
			// whose parameter accepts the declaring type receives only the target object. For
			// example, Log(Foo) against Run(int) fails the same-length check on int and lands
			// here. Object is excluded because it would accept every declaring type.
			if (emit == null && interceptorArgs.Length == 1 && interceptorArgs[0].ParameterType.IsAssignableFrom(target.DeclaringType) && interceptorArgs[0].ParameterType != typeof(object))
			{
				emit = new ProxyInterceptorWithOnlyTarget(table, interceptor, interceptorField, targetField);
			}
			return emit;
		}
		#endregion

		#region Private field for emitter table
		/// <summary>
		/// These lists hold the emitters for the method currently being built and are cleared at
		/// the start of each Create.
		/// </summary>
		private ArrayList listPre = new ArrayList();
		private ArrayList listReplace = new ArrayList();
		private ArrayList listPost = new ArrayList();
		#endregion
	}
}
