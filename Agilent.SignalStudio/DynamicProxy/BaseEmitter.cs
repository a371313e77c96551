/*
 * Base for IL emitters that share one DataTable and need to push a run of consecutive method
 * arguments onto the evaluation stack before a virtual call. Subclasses implement Emit. EmitCall
 * loads each argument by its index. EmitCallWithOptionalRef loads the argument's address instead
 * where the interceptor method takes a by-ref parameter and the proxied method's matching
 * parameter is not by-ref. Both helpers end with a callvirt, so the call's target instance must
 * already be on the stack when they are called.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal abstract class BaseEmitter : IEmitter
    {
        /// <summary>
        /// Set once by the constructor and read through Table. EmitCallWithOptionalRef reads its
        /// ParamInfos as the proxied method's parameters.
        /// </summary>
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
        /// Emits a load for each argument from start to start+length-1, then a callvirt to method.
        /// Indices 1–3 use the single-opcode forms, indices below 256 otherwise use ldarg.s with a
        /// byte operand, and larger indices use ldarg with a short operand. For example, start 2
        /// and length 3 emits ldarg.2, ldarg.3, ldarg.s 4. Index 0 also takes the ldarg.s branch.
        /// </summary>
        protected static void EmitCall(ILGenerator il, MethodInfo method, int start, int length)
        {
            for (int i = 0; i < length; i++)
            {
                int loc = i + start;

                if (loc == 1)
                {
                    il.Emit(OpCodes.Ldarg_1);
                }
                else if (loc == 2)
                {
                    il.Emit(OpCodes.Ldarg_2);
                }
                else if (loc == 3)
                {
                    il.Emit(OpCodes.Ldarg_3);
                }
                else
                {
                    if (loc < 256)
                    {
                        il.Emit(OpCodes.Ldarg_S, (byte)loc);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg, (short)loc);
                    }
                }
            }

            il.EmitCall(OpCodes.Callvirt, method, null);
        }

        protected void EmitCallWithOptionalRef(ILGenerator il, MethodInfo interceptorMethod, int start, int length)
        {
            ParameterInfo[] proxyParamInfos = Table.ParamInfos;
            ParameterInfo[] interceptorParamInfos = interceptorMethod.GetParameters();

            for (int i = 0; i < length; i++)
            {
                int loc = i + start;
                // Pairs the proxy arguments with the last length parameters of the interceptor
                // method, so any extra leading interceptor parameters are skipped. With 4
                // interceptor parameters and length 2, i=0 maps to index 2 and i=1 to index 3.
                int iCounter = i + interceptorParamInfos.Length - length;

                if (loc == 1)
                {
                    // Loading the argument's address lets the interceptor write back through its
                    // ref parameter into this method's own argument slot, even though the caller
                    // passed that argument by value.
                    if (interceptorParamInfos[iCounter].ParameterType.IsByRef && proxyParamInfos[i].ParameterType.IsByRef == false)
                    {
                        il.Emit(OpCodes.Ldarga_S, (byte)loc);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_1);
                    }
                }
                else if (loc == 2)
                {
                    if (interceptorParamInfos[iCounter].ParameterType.IsByRef && proxyParamInfos[i].ParameterType.IsByRef == false)
                    {
                        il.Emit(OpCodes.Ldarga_S, (byte)loc);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_2);
                    }
                }
                else if (loc == 3)
                {
                    if (interceptorParamInfos[iCounter].ParameterType.IsByRef && proxyParamInfos[i].ParameterType.IsByRef == false)
                    {
                        il.Emit(OpCodes.Ldarga_S, (byte)loc);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg_3);
                    }
                }
                else
                {
                    if (loc < 256)
                    {
                        if (interceptorParamInfos[iCounter].ParameterType.IsByRef && proxyParamInfos[i].ParameterType.IsByRef == false)
                        {
                            il.Emit(OpCodes.Ldarga_S, (byte)loc);
                        }
                        else
                        {
                            il.Emit(OpCodes.Ldarg_S, (byte)loc);
                        }
                    }
                    else
                    {
                        if (interceptorParamInfos[iCounter].ParameterType.IsByRef && proxyParamInfos[i].ParameterType.IsByRef == false)
                        {
                            il.Emit(OpCodes.Ldarga_S, (short)loc);
                        }
                        else
                        {
                            il.Emit(OpCodes.Ldarg, (short)loc);
                        }
                    }
                }
            }

            il.EmitCall(OpCodes.Callvirt, interceptorMethod, null);
        }
    }
}
