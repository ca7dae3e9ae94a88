using System;
using System.Collections.Generic;
using System.Linq;
using JalvaVik;
using LanmeRia;
using Xunit;

namespace Dravarex.Tests
{
    public class DataConfigurationTests
    {
        private const string Databases = "DravarexDatabases";
        /// <summary>
        /// This is the Windows E_INVALIDARG code. The configuration is expected to return it for an
        /// empty database name, for a key that is not a database key, and for an entry in an
        /// unknown table.
        /// </summary>
        private const int InvalidArg = unchecked((int)0x80070057);

        private static DataObject AddDatabase(DataConfiguration config, string name)
        {
            DataObject added;
            // The file name is quoted and followed by a space. The checks below expect FileName to
            // come back as /data/Db1.mdb, so the quotes and surrounding blanks must be stripped.
            Assert.True(config.AddDBConnection(name, "\"/data/" + name + ".mdb\" ", out added).Succeeded);
            return added;
        }

        private static ExtendedDataObject Note(string name, string text)
        {
            ExtendedDataObject note = new ExtendedDataObject();
            note.Key.TableName = "Notes";
            note.Name = name;
            note.Description = name + " description";
            note.ModifiedSeqNumber = 4;
            note.SetAttribute("Text", text);
            return note;
        }

        [Fact]
        public void DatabaseConnectionsAddListActivateRemove()
        {
            using (DataConfiguration config = new DataConfiguration("", "DravarexSrvLocal", "DRAVAREXConfigA"))
            {
                DataObject db1 = AddDatabase(config, "Db1");
                Assert.False(string.IsNullOrEmpty(db1.Key.Key));
                Assert.True(((ExtendedDataObject)db1).GetAttribute("IsMdb", null) is true);
                Assert.Equal("/data/Db1.mdb", ((ExtendedDataObject)db1).GetAttribute("FileName", null));
                DataObject db2 = AddDatabase(config, "Db2");

                List<ExtendedDataObject> databases;
                Assert.True(config.ReadAllFromTable("", Databases, out databases).Succeeded);
                Assert.Contains(databases, d => d.Key.Key == db1.Key.Key && d.Name == "Db1");
                Assert.Contains(databases, d => d.Key.Key == db2.Key.Key && d.Name == "Db2");

                Assert.True(config.MakeDBActive(db1.Key).Succeeded);
                Assert.True(config.MakeDBActive(db2.Key).Succeeded);
                config.ReadAllFromTable("", Databases, out databases);
                // ConfigurationService.Update sets IsActive to false on every other database entry
                // when it is set true on one. After activating Db1 and then Db2, only Db2 is
                // active.
                Assert.Equal(new[] { db2.Key.Key }, databases.Where(d => d.GetAttribute("IsActive", null) is true).Select(d => d.Key.Key));

                DataObject none;
                Assert.Equal(InvalidArg, config.AddDBConnection("", "x.mdb", out none).HResult);
                Assert.Null(none);
                // This key names an entry in the Notes table of Db1, not a database entry, so it
                // must be rejected without removing anything.
                Assert.Equal(InvalidArg, config.RemoveDBConnection(new DataKey(db1.Key.Key, "Notes", "1")).HResult);
                Assert.True(config.RemoveDBConnection(db1.Key).Succeeded);
                Assert.True(config.RemoveDBConnection(db1.Key).Failed);
                config.ReadAllFromTable("", Databases, out databases);
                Assert.DoesNotContain(databases, d => d.Key.Key == db1.Key.Key);
            }
        }

        [Fact]
        public void InsertReadUpdateDeleteEntries()
        {
            using (DataConfiguration config = new DataConfiguration("", "DravarexSrvLocal", "DRAVAREXConfigA"))
            {
                DataObject db = AddDatabase(config, "Entries");
                ExtendedDataObject unknown = new ExtendedDataObject();
                unknown.Key.TableName = "NoSuchTable";
                List<OperationResult> errors;
                // The call as a whole succeeds even though one entry fails. errors holds one
                // result per input entry in the same order, so index 2 is the entry in the unknown
                // table.
                Assert.True(config.Insert(db.Key, new List<ExtendedDataObject> { Note("First", "one"), Note("Second", "two"), unknown }, out errors).Succeeded);
                Assert.True(errors[0].Succeeded && errors[0].Details == null);
                Assert.True(errors[1].Succeeded && errors[1].Details == null);
                Assert.Equal(InvalidArg, errors[2].HResult);

                List<ExtendedDataObject> notes;
                Assert.True(config.ReadAllFromTable(db.Key.Key, "Notes", out notes).Succeeded);
                Assert.Equal(2, notes.Count);
                ExtendedDataObject first = notes.Single(n => n.Name == "First");
                Assert.Equal("First description", first.Description);
                Assert.Equal(4, first.ModifiedSeqNumber);
                Assert.Equal("one", first.GetAttribute("Text", null));
                // The key that is read back is built from the database key, the table name and the
                // entry key the service assigned.
                Assert.Equal(new DataKey(db.Key.Key, "Notes", first.Key.Key), first.Key);

                first.SetAttribute("Text", "changed");
                Assert.True(config.Update(new List<ExtendedDataObject> { first }, out errors).Succeeded);
                Assert.True(errors[0].Succeeded);
                config.ReadAllFromTable(db.Key.Key, "Notes", out notes);
                Assert.Equal("changed", notes.Single(n => n.Name == "First").GetAttribute("Text", null));

                Assert.True(config.Delete(new List<DataKey> { first.Key }, out errors).Succeeded);
                Assert.True(errors[0].Succeeded);
                config.Delete(new List<DataKey> { first.Key }, out errors);
                Assert.True(errors[0].HResult < 0);
                config.ReadAllFromTable(db.Key.Key, "Notes", out notes);
                Assert.Equal(new[] { "Second" }, notes.Select(n => n.Name));
            }
        }

        [Fact]
        public void UnknownServportFails()
        {
            using (DataConfiguration config = new DataConfiguration("", "DravarexSrvLocal", "NoSuchServport"))
            {
                List<ExtendedDataObject> entries;
                OperationResult result = config.ReadAllFromTable("", Databases, out entries);
                Assert.Equal(unchecked((int)0x80050000), result.HResult);
                // A failed read still hands back an empty list, not null.
                Assert.Empty(entries);
            }
        }

        [Fact]
        public void ExtendedDataObjectTextShowsExtraAttributes()
        {
            ExtendedDataObject note = Note("First", "one");
            Assert.EndsWith("Icon Index: 0; Text: one; ", note.ToString());
        }
    }
}
