/*
 * Base for emitters that write IL into the generator held by a shared DataTable. It exposes that
 * table to subclasses and leaves Emit to them. Two helpers push a run of the current method's
 * arguments onto the evaluation stack and then emit a callvirt to a given method, so the caller
 * must already have pushed the receiver. The second helper can pass an argument's address instead
 * of its value when the callee expects a by-ref parameter.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal abstract class BaseEmitter : IEmitter
    {
        private DataTable table;
        protected DataTable Table
        {
            get { return table; }
        }
        public BaseEmitter(DataTable table)
        {
            this.table = table;
        }
        public abstract void Emit();
        /// <summary>
        /// Loads arguments start through start+length-1 in order, using the short Ldarg_1 to
        /// Ldarg_3 forms, then Ldarg_S below 256, otherwise Ldarg. Argument 0 is the instance, so
        /// callers start at 1 to skip it. For example, start 1 and length 2 emits Ldarg_1, Ldarg_2
        /// and then the call, while a length of 0 emits only the call.
        /// </summary>
        protected static void EmitCall(ILGenerator il, MethodInfo method, int start, int length)
        {
            for (int i = 0; i < length; i++)
            {
                int index = i + start;
                if (index == 1)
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
                else if (index < 256)
                {
                    il.Emit(OpCodes.Ldarg_S, Convert.ToByte(index));
                }
                else
                {
                    il.Emit(OpCodes.Ldarg, Convert.ToInt16(index));
                }
            }
            il.EmitCall(OpCodes.Callvirt, method, null);
        }
        /// <summary>
        /// Works like EmitCall, except that each argument is matched against the interceptor's
        /// parameters aligned to the end of that list, so leading interceptor parameters pushed by
        /// the caller are skipped. Where the interceptor parameter is by-ref but the proxied one is
        /// not, the argument's address is loaded so the interceptor can change it.
        /// </summary>
        protected void EmitCallWithOptionalRef(ILGenerator il, MethodInfo interceptorMethod, int start, int length)
        {
            ParameterInfo[] thisParams = Table.ParamInfos;
            ParameterInfo[] methParams = interceptorMethod.GetParameters();

            for (int i = 0; i < length; i++)
            {
                int index = i + start;
                // Parameters align from the right: with 3 interceptor parameters and length 2, i =
                // 0 maps to interceptor parameter 1 and i = 1 maps to parameter 2.
                int methParamsIndex = (i + methParams.Length - length);
                if (index == 1)
                {
                    if (methParams[methParamsIndex].ParameterType.IsByRef && !thisParams[i].ParameterType.IsByRef)
                    {
                        il.Emit(OpCodes.Ldarga_S, Convert.ToByte(index));
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_1);
                    }
                }
                else if (index == 2)
                {
                    if (methParams[methParamsIndex].ParameterType.IsByRef && !thisParams[i].ParameterType.IsByRef)
                    {
                        il.Emit(OpCodes.Ldarga_S, Convert.ToByte(index));
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_2);
                    }
                }
                else if (index == 3)
                {
                    if (methParams[methParamsIndex].ParameterType.IsByRef && !thisParams[i].ParameterType.IsByRef)
                    {
                        il.Emit(OpCodes.Ldarga_S, Convert.ToByte(index));
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_3);
                    }
                }
                else if (index < 256)
                {
                    if (methParams[methParamsIndex].ParameterType.IsByRef && !thisParams[i].ParameterType.IsByRef)
                    {
                        il.Emit(OpCodes.Ldarga_S, Convert.ToByte(index));
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_S, Convert.ToByte(index));
                    }
                }
                else
                {
                    if (methParams[methParamsIndex].ParameterType.IsByRef && !thisParams[i].ParameterType.IsByRef)
                    {
                        il.Emit(OpCodes.Ldarga_S, Convert.ToInt16(index));
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg, Convert.ToInt16(index));
                    }
                }
            }
            il.EmitCall(OpCodes.Callvirt, interceptorMethod, null);
        }
    }
}
