/*
 * Round-trips field definitions, field maps and SerializableDictionary through XML files and
 * strings. FieldItemManager and FieldMapManager each save a list to a file, then read it back or
 * look up one entry. Each test checks both a match and a miss.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FieldCommon;
using SPACommon;
using Xunit;

namespace SPA.Tests
{
    public class FieldCommonTests
    {
        [Fact]
        public void FieldItemsAreWrittenAndReadBack()
        {
            // GetTempFileName creates an empty file, which the save then overwrites.
            string file = Path.GetTempFileName();
            FieldItemManager manager = new FieldItemManager();
            manager.SaveFieldItems(file, new List<FieldDefinition> { new FieldDefinition("Cost Account", FieldMapType.StringField, "Text1") });

            Assert.Single(manager.LoadFieldItems(file));
            Assert.Equal(FieldMapType.StringField, manager.GetFieldItemById("Text1").FieldType);
            // An unknown field id gives null, not an exception.
            Assert.Null(manager.GetFieldItemById("Text2"));
            // Loading from a file that does not exist returns null rather than an empty list.
            Assert.Null(new FieldItemManager().LoadFieldItems(file + ".missing"));
        }

        [Fact]
        public void FieldMapsAreFoundByName()
        {
            string file = Path.GetTempFileName();
            FieldMap map = new FieldMap { ProviderId = "P", SourceField = new FieldDefinition("Cost Account", FieldMapType.StringField, "Text1"), DestinationField = new FieldDefinition("Account", FieldMapType.StringField, "A") };
            new FieldMapManager().SaveFieldMapItems(file, new List<FieldMap> { map });

            FieldMapManager manager = new FieldMapManager();
            // GetMapByName matches on the source field's name and reads the file itself, so a
            // fresh manager works.
            Assert.Equal("Account", manager.GetMapByName(file, "Cost Account").DestinationField.FieldName);
            Assert.Null(manager.GetMapByName(file, "Other"));
            Assert.Null(new FieldMapManager().GetMapByName(file + ".missing", "Cost Account"));
        }

        [Fact]
        public void SerializableDictionaryRoundTripsThroughXml()
        {
            SerializableDictionary<string, int> dictionary = new SerializableDictionary<string, int> { { "a", 1 }, { "b", 2 } };
            XmlSerializer serializer = new XmlSerializer(typeof(SerializableDictionary<string, int>));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, dictionary);

            // The dictionary is serialized to a string and read back through the same serializer,
            // checking both count and values.
            var read = (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(2, read["b"]);
            Assert.Equal(2, read.Count);
        }
    }
}
