/*
 * Exercises the JSON and BSON helpers and the booted INJson service on a two-level Box graph.
 * Malformed text is an unterminated object holding a fresh Guid, so its failure dump can be picked
 * out by exact content among the files in the temp ErrJson folder. DumpOf gives that file's stem,
 * which leads to the matching .txt holding the target type's name. All tests share that folder and
 * the static IOCBoot map.
 */
using CallaRix.Common;
using CallaRix.Component;
using CallaRix.Interface.IOC;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CallaRix.Tests
{
    public class Box
    {
        public string Name { get; set; }
        public Box Inner { get; set; }
    }
    public class NJsonTests
    {
        static Box Sample() => new Box { Name = "a", Inner = new Box { Name = "b" } };
        /// <summary>
        /// A new Guid per call keeps dumps left by other runs from matching.
        /// </summary>
        static string Malformed() => "{\"Name\": \"" + Guid.NewGuid();
        static string ErrJson => Path.Combine(Path.GetTempPath(), "ErrJson");
        // The stem of the .json dump holding exactly this text, or null.
        static string DumpOf(string text) => Directory.GetFiles(ErrJson, "*.json").Where(f => File.ReadAllText(f) == text)
            .Select(Path.GetFileNameWithoutExtension).SingleOrDefault();

        [Fact]
        public void JsonTextRoundTrips()
        {
            var json = Sample().ToJsonN();
            // Default output is indented; passing false gives single-line text.
            Assert.Contains("\n", json);
            Assert.DoesNotContain("\n", Sample().ToJsonN(false));
            Assert.Equal("b", json.FromJsonN<Box>().Inner.Name);
            Assert.Equal("b", ((Box)json.FromJsonN(typeof(Box))).Inner.Name);
        }

        [Fact]
        public void OnlyTheGenericParseDumpsItsFailure()
        {
            var bad = Malformed();
            var ex = Assert.ThrowsAny<JsonException>(() => bad.FromJsonN<Box>());
            // The exception thrown must still carry Newtonsoft frames in its stack trace.
            Assert.Contains("Newtonsoft", ex.StackTrace);
            Assert.Equal(typeof(Box).ToString(), File.ReadAllText(Path.Combine(ErrJson, DumpOf(bad) + ".txt")));
            var other = Malformed();
            Assert.ThrowsAny<JsonException>(() => other.FromJsonN(typeof(Box)));
            // The non-generic parse fails the same way but leaves no dump.
            Assert.Null(DumpOf(other));
        }

        [Fact]
        public void BsonRoundTrips()
        {
            var data = Sample().ToBsonN();
            Assert.Equal("b", data.FromBsonN<Box>().Inner.Name);
            Assert.Equal("b", ((Box)data.FromBsonN(typeof(Box))).Inner.Name);
            // A top-level array also survives the BSON clone.
            Assert.Equal(new[] { 1, 2 }, new[] { 1, 2 }.CloneByBsonN());
        }

        [Fact]
        public void ClonesAreEqualButSeparate()
        {
            var box = Sample();
            foreach (var copy in new[] { box.CloneByJsonN(), box.CloneByBsonN() })
            {
                // Nested objects are new instances, yet both clones serialize identically.
                Assert.NotSame(box.Inner, copy.Inner);
                Assert.Equal(box.ToJsonN(), copy.ToJsonN());
            }
        }

        [Fact]
        public void BootCreatesNJsonImplAsINJson()
        {
            NJson.Touch();
            IOCBoot.Boot();
            var json = IOCBoot.Get<INJson>();
            Assert.IsType<NJsonImpl>(json);
            var text = json.ToJsonN(Sample());
            // The service's text matches the extension method's default formatting.
            Assert.Equal(Sample().ToJsonN(), text);
            Assert.Equal("b", json.FromJsonN<Box>(text).Inner.Name);
            Assert.Equal("b", ((Box)json.FromJsonN(text, typeof(Box))).Inner.Name);
            var bad = Malformed();
            Assert.ThrowsAny<JsonException>(() => json.FromJsonN<Box>(bad));
            // The service's generic parse also writes a dump.
            Assert.NotNull(DumpOf(bad));
        }
    }
}
