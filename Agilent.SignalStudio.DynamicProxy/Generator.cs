/*
 * Base for proxy generators. GetType validates its inputs and returns a cached proxy type for a
 * target and interceptor pair; otherwise it asks the subclass's CreateType to build one and stores
 * it. The cache belongs to each generator instance, while the counter used for generated names is
 * static and shared by all generators.
 */
using System;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    public abstract class Generator
    {
        /// <summary>
        /// Starts at 1, so the first generated name ends in 1.
        /// </summary>
        private static int typeCount = 1;
        private HashtableTwo hashTwo = new HashtableTwo();
        private Mark mark;
        protected static int TypeCount
        {
            get { return typeCount; }
            set { typeCount = value; }
        }
        protected Mark Mark
        {
            get { return mark; }
        }
        protected Generator(Mark mark)
        {
            this.mark = mark;
        }
        public Type GetType(Type targetType, Type interceptorType)
        {
            return GetType(targetType, interceptorType, string.Empty);
        }
        public Type GetType(Type targetType, Type interceptorType, string proxyName)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }
            if (interceptorType == null)
            {
                throw new ArgumentNullException("interceptorType");
            }
            if (proxyName == null)
            {
                throw new ArgumentNullException("proxyName");
            }
            // A cached type is returned even if a later call passes a different proxyName; the
            // name matters only on the first request for the pair.
            Type type = hashTwo[targetType, interceptorType] as Type;
            if (type == null)
            {
                type = CreateType(targetType, interceptorType, proxyName);
                hashTwo[targetType, interceptorType] = type;
            }
            return type;
        }

        protected abstract Type CreateType(Type targetType, Type interceptorType, string proxyName);
    }
}
