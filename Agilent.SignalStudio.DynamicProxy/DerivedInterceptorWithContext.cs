/*
 * Emits a call that hands the interceptor method one MethodContext, built from the proxy, the
 * target MethodInfo, a boxed copy of the arguments, an optional result and the proxy again. In
 * Post mode with a non-void target, the value on top of the stack is first saved in the table's
 * local so it can be passed in and restored. After the call, an object result is unboxed back to a
 * value-type return, or the saved value is reloaded when the interceptor returns void.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal sealed class DerivedInterceptorWithContext : DerivedInterceptor
    {
        public DerivedInterceptorWithContext(
            DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : base(table, interceptorMethod, interceptorField)
        {
        }
        public override void Emit()
        {
            ILGenerator il = Table.IL;

            // In Post mode with a result, the value on the stack is stored in Table.Local. The
            // local is declared only if no earlier emitter using this table already did so.
            if (Table.TargetMethod.ReturnType != typeof(void) && Table.Entry == EntryMode.Post)
            {
                if (Table.Local == null)
                {
                    Table.Local = Table.IL.DeclareLocal(Table.TargetMethod.ReturnType);
                }
                Table.IL.Emit(OpCodes.Stloc, Table.Local);
            }

            LocalBuilder localArray = il.DeclareLocal(typeof(object[]));

            // The interceptor goes on the stack first and stays under the constructor arguments,
            // so it becomes the receiver of the final callvirt.
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, interceptorField);
            il.Emit(OpCodes.Ldarg_0);
            // Ldtoken followed by GetMethodFromHandle recovers the target's MethodInfo at run time
            // from its token.
            il.Emit(OpCodes.Ldtoken, Table.TargetMethod);
            il.EmitCall(OpCodes.Call, typeof(MethodBase).GetMethod("GetMethodFromHandle", new Type[1] { typeof(RuntimeMethodHandle) }), null);
            il.Emit(OpCodes.Ldc_I4, Table.ParamInfos.Length);
            il.Emit(OpCodes.Newarr, typeof(object));
            il.Emit(OpCodes.Stloc, localArray);
            // Element i holds argument i+1, since argument 0 is this; for (int x, string s), boxed
            // x goes to index 0 and s to index 1.
            for (int i = 0; i < Table.ParamInfos.Length; i++)
            {
                il.Emit(OpCodes.Ldloc, localArray);
                il.Emit(OpCodes.Ldc_I4, i);
                EmitParam(il, i + 1);
                // Value-type arguments are boxed so they fit the object array. By-ref arguments
                // are dereferenced first.
                Type paramType = Table.ParamInfos[i].ParameterType;
                if (paramType.IsByRef)
                {
                    paramType = paramType.GetElementType();
                    il.Emit(OpCodes.Ldobj, paramType);
                }
                if (paramType.IsValueType)
                {
                    il.Emit(OpCodes.Box, paramType);
                }
                il.Emit(OpCodes.Stelem_Ref);
            }
            // The fourth constructor argument is the boxed saved result in Post mode with a
            // non-void target, and null otherwise.
            il.Emit(OpCodes.Ldloc, localArray);
            if (Table.TargetMethod.ReturnType != typeof(void) && Table.Entry == EntryMode.Post)
            {
                il.Emit(OpCodes.Ldloc, Table.Local);
                if (Table.Local.LocalType.IsValueType)
                {
                    il.Emit(OpCodes.Box, Table.Local.LocalType);
                }
            }
            else
            {
                il.Emit(OpCodes.Ldnull);
            }
            // this is passed a second time as the last constructor argument. The constructor is
            // looked up with the target's declaring type as its first parameter type.
            il.Emit(OpCodes.Ldarg_0);
            Type[] types = new Type[5] { Table.TargetMethod.DeclaringType, typeof(MethodInfo), typeof(object[]), typeof(object), typeof(object) };
            il.Emit(OpCodes.Newobj, typeof(MethodContext).GetConstructor(types));

            il.EmitCall(OpCodes.Callvirt, interceptorMethod, null);
            Type targetReturnType = Table.TargetMethod.ReturnType;

            // A non-void value-type result that came back as object is unboxed and copied out, so
            // an int boxed by the interceptor becomes an int again.
            if (Table.Entry != EntryMode.Pre &&
                targetReturnType != typeof(void) && targetReturnType.IsValueType &&
                interceptorMethod.ReturnType == typeof(object))
            {
                il.Emit(OpCodes.Unbox, Table.TargetMethod.ReturnType);
                il.Emit(OpCodes.Ldobj, Table.TargetMethod.ReturnType);
            }
            // A void interceptor in Post mode leaves nothing on the stack, so the saved result is
            // reloaded to serve as the method's return value.
            if (targetReturnType != typeof(void) && interceptorMethod.ReturnType == typeof(void) && Table.Entry == EntryMode.Post)
            {
                il.Emit(OpCodes.Ldloc, Table.Local);
            }
        }

        /// <summary>
        /// Loads the argument at index using the shortest form: Ldarg_0 to Ldarg_3, then Ldarg_S
        /// below 256, otherwise Ldarg.
        /// </summary>
        private static void EmitParam(ILGenerator il, int index)
        {
            if (index == 0)
            {
                il.Emit(OpCodes.Ldarg_0);
                return;
            }
            if (index == 1)
            {
                il.Emit(OpCodes.Ldarg_1);
                return;
            }
            if (index == 2)
            {
                il.Emit(OpCodes.Ldarg_2);
                return;
            }
            if (index == 3)
            {
                il.Emit(OpCodes.Ldarg_3);
                return;
            }
            if (index < 256)
            {
                il.Emit(OpCodes.Ldarg_S, (byte)index);
                return;
            }
            il.Emit(OpCodes.Ldarg, (short)index);
        }
    }
}
