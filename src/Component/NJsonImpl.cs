/*
 * Exposes the NJsonExts JSON helpers through the INJson interface as an IOC bean.
 */
using GLib;
using CallaRix.Common;
using CallaRix.Interface.IOC;
using Newtonsoft.Json;
using System;

namespace CallaRix.Component
{
    [HSInitOnBoot(1024, "Json实现：Newton")]
    public class NJsonImpl : IOCBeanSimple<NJsonImpl, INJson>, INJson
    {
        /// <summary>
        /// The call omits the indented argument, so output is always indented.
        /// </summary>
        public string ToJsonN(object obj) => obj.ToJsonN();
        public object FromJsonN(string str, Type type) => str.FromJsonN(type);
        public T FromJsonN<T>(string str) => str.FromJsonN<T>();
    }
}
