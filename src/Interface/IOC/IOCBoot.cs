/*
 * Registers service objects by interface type and creates boot-time classes by reflection. Each
 * IOCBeanSimple subclass stores itself in the shared Beans map under TI when constructed. Boot
 * builds each HSInitOnBoot class in ascending Order so those constructors register, and Get casts
 * the stored entry back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CallaRix.Interface.IOC
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HSInitOnBootAttribute : Attribute
    {
        public HSInitOnBootAttribute(int order, string desc)
        {
            Order = order;
            Desc = desc;
        }
        public int Order { get; }
        public string Desc { get; }
    }
    public abstract class IOCBeanSimple<TImpl, TI>
    {
        /// <summary>
        /// A later instance for the same TI replaces the earlier entry.
        /// </summary>
        protected IOCBeanSimple() => IOCBoot.Beans[typeof(TI)] = this;
    }
    public static class IOCBoot
    {
        internal static readonly Dictionary<Type, object> Beans = new Dictionary<Type, object>();
        /// <summary>
        /// Creates one instance of each [HSInitOnBoot] class in the loaded assemblies, lowest order first.
        /// </summary>
        public static void Boot()
        {
            // OrderBy is stable, so equal Order values keep assembly and type listing order.
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .Select(t => (Type: t, Init: t.GetCustomAttribute<HSInitOnBootAttribute>()))
                .Where(x => x.Init != null).OrderBy(x => x.Init.Order);
            foreach (var x in types)
            {
                // The instance is dropped; only what its constructor registers remains.
                Activator.CreateInstance(x.Type);
            }
        }
        /// <summary>
        /// Throws KeyNotFoundException if nothing registered TI.
        /// </summary>
        public static TI Get<TI>() => (TI)Beans[typeof(TI)];
    }
}
