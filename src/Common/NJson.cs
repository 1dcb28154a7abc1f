/*
 * Extension methods turn objects into JSON text or BSON bytes with Newtonsoft.Json's default
 * settings and read them back, and the clone helpers round-trip an object through one of these
 * formats to get a deep copy. When the generic JSON parse fails, it saves the input text and the
 * target type name under an ErrJson temp folder, logs the file stem and rethrows.
 */
using GLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.IO;

namespace CallaRix.Common
{
    public static class NJsonExts
    {
        public static string ToJsonN(this object obj, bool indented = true)
        {
            // The default gives multi-line indented output; passing false gives compact
            // single-line JSON.
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None);
        }
        public static object FromJsonN(this string str, Type type)
        {
            return JsonConvert.DeserializeObject(str, type);
        }
        public static T FromJsonN<T>(this string str)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(str);
            }
            catch (Exception)
            {
                try
                {
                    // GetRandomFileName creates no file; without its extension it is the unique stem
                    // the .json and .txt dumps share.
                    var fileTemp = Path.GetRandomFileName().NameWithoutExt();
                    // The raw input goes to TempFolder/ErrJson/<stem>.json.
                    FileWriteExts.WriteAllText(PlatformAware.TempFolder.Sub("ErrJson").Sub($"{fileTemp}.json"), str);
                    // The sibling .txt file records which T the text failed to parse into.
                    FileWriteExts.WriteAllText(PlatformAware.TempFolder.Sub("ErrJson").Sub($"{fileTemp}.txt"), typeof(T).ToString());
                    // Only the stem is logged, not the folder path.
                    Mini.Error("解析Json异常，原始json已经存储到 {0}", fileTemp);
                }
                catch { }
                // Failures while saving the dump are swallowed so the parse error, with its own
                // stack trace, still reaches the caller.
                throw;
            }
        }

        public static byte[] ToBsonN(this object obj)
        {
            using (var ms = new MemoryStream())
            {
                using (BsonWriter writer = new BsonWriter(ms))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(writer, obj);
                }
                // ToArray runs after the writer's using block has closed, and MemoryStream.ToArray
                // still returns the bytes after the stream is closed.
                return ms.ToArray();
            }
        }
        public static object FromBsonN(this byte[] data, Type type)
        {
            // A null data array makes the MemoryStream constructor throw ArgumentNullException.
            using (var ms = new MemoryStream(data))
            {
                using (BsonReader reader = new BsonReader(ms))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // A list or array was written as a BSON array root; tell the reader to expect one.
                    reader.ReadRootValueAsArray = serializer.ContractResolver.ResolveContract(type) is Newtonsoft.Json.Serialization.JsonArrayContract;
                    return serializer.Deserialize(reader, type);
                }
            }
        }
        public static T FromBsonN<T>(this byte[] data)
        {
            return (T)data.FromBsonN(typeof(T));
        }
        public static T CloneByJsonN<T>(this T obj)
        {
            // Only what the serializer writes and reads back survives the copy, so members the
            // default settings skip are lost.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
        }
        public static T CloneByBsonN<T>(this T obj)
        {
            // The BSON round trip relies on FromBsonN detecting array types, so lists and arrays
            // can be cloned as well as objects.
            return obj.ToBsonN().FromBsonN<T>();
        }
    }
    public class NJson
    {
        public static void Touch() { }
    }
}
