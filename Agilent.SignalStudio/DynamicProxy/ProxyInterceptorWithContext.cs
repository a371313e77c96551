using System;
using System.Data;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyInterceptorWithContext : ProxyInterceptor
	{
		public ProxyInterceptorWithContext(DataTable table,
			MethodInfo interceptorMethod, FieldInfo interceptorField,
			FieldInfo targetField) 
			: base(table, interceptorMethod, interceptorField, targetField)
		{
		}

		public override void Emit()
		{
			ILGenerator il = Table.IL;
			Type retType = Table.TargetMethod.ReturnType;
			// If it's post call wrapper and the return type isn't null,
			// at here the execution result has already been on the execution
			// evaluation stack. So we need declare a variable to temporarily
			// restore it to avoid any issue due the operation of following.
			// Table.Local is used to save the result.
			if (retType != typeof(void) && 
				Table.Entry == EntryMode.Post)
			{
				// Declare the local variable only when
				// the target method really needs to return result
				// It can avoid declaring too many variables while using
				// proxy in factories.
				if (Table.Local == null)
				{
					Table.Local = Table.IL.DeclareLocal(
						Table.TargetMethod.ReturnType);
				}
				Table.IL.Emit(OpCodes.Stloc, Table.Local);
			}
			// Create or get an Object[] Array which is used to save the
			// original or result parameters of method.
			LocalBuilder localBuilder = il.DeclareLocal(typeof(object[]));
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldfld, interceptorField);
			if (targetField != null)
			{
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldfld, targetField);
			}
			// Push a function call description object to the
			// execution evaluation stack, including method, target,
			// parameters(original or result), return value, inheritence information
			// Now it is:
			// this, targetObject, target
			il.Emit(OpCodes.Ldtoken, Table.TargetMethod);
			// Turns the method token into a MethodBase at run time without a lookup by name.
			il.EmitCall(OpCodes.Call, 
				typeof(MethodBase).GetMethod(
				"GetMethodFromHandle", 
				new Type[] { typeof(RuntimeMethodHandle) }), null);
			// this, targetObject, target, methodInfo

			il.Emit(OpCodes.Ldc_I4, Table.ParamInfos.Length);
			// this, targetObject, target, methodInfo, intValue

			il.Emit(OpCodes.Newarr, typeof(object));
			// this, targetObject, target, methodInfo, array

			il.Emit(OpCodes.Stloc, localBuilder);
			// this, targetObject, target, methodInfo
			
			for (int i = 0; i < Table.ParamInfos.Length; i++)
			{
				// Argument 0 is this, so parameter i is loaded from argument i + 1.
				il.Emit(OpCodes.Ldloc, localBuilder);
				// this, targetObject, target, methodInfo, array
				
				il.Emit(OpCodes.Ldc_I4, i);
				// this, targetObject, target, methodInfo, array, intValue

				EmitParam(il, i + 1);
				// this, targetObject, target, methodInfo, array, intValue, arg
				
				Type paramType = Table.ParamInfos[i].ParameterType;
				if (paramType.IsByRef)
				{
					// A ref or out argument is a pointer: its value is loaded first.
					paramType = paramType.GetElementType();
					il.Emit(OpCodes.Ldobj, paramType);
				}
				if (paramType.IsValueType)
				{
					// Stelem_Ref stores only references, so value-type arguments must be boxed
					// first.
					il.Emit(OpCodes.Box, paramType);
				}
				// this, targetObject, target, methodInfo, array, intValue, arg
				
				il.Emit(OpCodes.Stelem_Ref);
				// this, targetObject, target, methodInfo, array
			}
			// Finally array is loaded to evaluation stack.
			il.Emit(OpCodes.Ldloc, localBuilder);
			// If it is post-call warpper and the return value is not null,
			// The return value or the modified return value will be pushed
			// into the evaluation stack
			if (retType != typeof(void) && 
				Table.Entry == EntryMode.Post)
			{
				// The same condition held earlier, so Table.Local already holds the saved result.
				il.Emit(OpCodes.Ldloc, Table.Local);
				if (Table.Local.LocalType.IsValueType)
				{
					il.Emit(OpCodes.Box, Table.Local.LocalType);
				}
			}
			else
			{
				// If it is pre-call wrapper or the return value is null,
				// Push null instead.
				il.Emit(OpCodes.Ldnull);
			}
			// Push this into the evaluation stack
			il.Emit(OpCodes.Ldarg_0);
			// Create an instance of MethodContext
			Type[] types = { targetField.FieldType, typeof(MethodInfo),
							   typeof(object[]), typeof(object), typeof(object) };
			// Uses the top five stack values (target, method, argument array, return value, this)
			// and leaves the interceptor below them as the receiver of the next call. targetField
			// must not be null here, because its FieldType picks the constructor.
			il.Emit(OpCodes.Newobj, 
				typeof(MethodContext).GetConstructor(types));
			
			// Interceptor interface is used.
			il.EmitCall(OpCodes.Callvirt, interceptorMethod, null);
			
			// Process return
			// If it is a proxy pre-call wrapper, nothing will be returned.
			// If it is a proxy post-call wrapper, the result or the
			// modified result, if any, will be left on the evaluation stack.
			Type return1 = Table.TargetMethod.ReturnType;
			// An interceptor that returns object gives back a boxed value. For a value-type result
			// it is unboxed to the target's return type, so the stack matches the proxied
			// signature.
			if (Table.Entry != EntryMode.Pre && return1 != typeof(void) 
				&& return1.IsValueType && interceptorMethod.ReturnType == typeof(object))
			{
				il.Emit(OpCodes.Unbox, Table.TargetMethod.ReturnType);
				il.Emit(OpCodes.Ldobj, Table.TargetMethod.ReturnType);
			}
			// A void interceptor returns nothing, so the saved result is reloaded and a post-call
			// wrapper still returns the original value.
			if (return1 != typeof(void) && interceptorMethod.ReturnType == typeof(void) && 
				Table.Entry == EntryMode.Post)
			{
				il.Emit(OpCodes.Ldloc, Table.Local);
			}
		}

		/// <summary>
		/// Uses the shortest ldarg form: indexes 0 to 3 have their own opcodes, 4 to 255 use the
		/// one-byte Ldarg_S (for example 5 gives Ldarg_S 5), and larger indexes use Ldarg.
		/// </summary>
		static private void EmitParam(ILGenerator il, int index)
		{
			if (index == 0)
			{
				il.Emit(OpCodes.Ldarg_0);
			}
			else if (index == 1)
			{
				il.Emit(OpCodes.Ldarg_1);
			}
			else if (index == 2)
			{
				il.Emit(OpCodes.Ldarg_2);
			}
			else if (index == 3)
			{
				il.Emit(OpCodes.Ldarg_3);
			}
			else
			{
				if (index < 256)
				{
					il.Emit(OpCodes.Ldarg_S, (byte)index);
				}
				else 
				{
					il.Emit(OpCodes.Ldarg, (short)index);
				}
			}
		}
	}
}
