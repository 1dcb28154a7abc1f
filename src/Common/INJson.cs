/*
 * Contract for turning objects into JSON text and back.
 */
using System;

namespace CallaRix.Common
{
    public interface INJson
    {
        string ToJsonN(object obj);
        object FromJsonN(string str, Type type);
        T FromJsonN<T>(string str);
    }
}
