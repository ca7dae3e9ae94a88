/*
 * Tests UnifiedSetupStorage, which keeps per-application setup values in HKEY_CURRENT_USER under a
 * key named after the application, and reads machine-wide Genesis values from HKEY_LOCAL_MACHINE.
 * Tests that write application values use a unique application name and delete their section at
 * the end. Some checks open the registry directly to confirm how values are stored.
 */
using System;
using System.Collections.Specialized;
using Dravarex.Fwx.UnifiedSetupStorage;
using Microsoft.Win32;
using Xunit;

namespace Dravarex.Tests
{
    public class SetupStorageTests
    {
        /// <summary>
        /// This prefix must match the path UnifiedSetupStorage uses, or the direct registry checks
        /// will look in the wrong place.
        /// </summary>
        private const string Root = @"Software\Dravarex\UnifiedSetupStorage\";

        private static string NewApp()
        {
            // The GUID suffix gives each call its own registry key, so leftover values from other
            // runs cannot leak in.
            return "App" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void IntAndBoolPersistPerApplication()
        {
            string app = NewApp();
            using (UnifiedSetupStorage store = new UnifiedSetupStorage(app))
            {
                Assert.True(store.WriteSetupInt("S", "Count", 42));
                Assert.True(store.WriteSetupBool("S", "On", true));
            }
            using (UnifiedSetupStorage store = new UnifiedSetupStorage(app))
            using (UnifiedSetupStorage other = new UnifiedSetupStorage(NewApp()))
            {
                // A new instance for the same application reads back what the first one wrote. A
                // different application falls back to the defaults passed in.
                Assert.Equal(42, store.GetSetupInt("S", "Count", 7));
                Assert.True(store.GetSetupBool("S", "On", false));
                Assert.Equal(7, store.GetSetupInt("S", "Missing", 7));
                Assert.Equal(7, other.GetSetupInt("S", "Count", 7));
                Assert.False(other.GetSetupBool("S", "On", false));
                store.DeleteSection("S");
            }
        }

        [Fact]
        public void StringsAndBlobStandAsTheirKind()
        {
            string app = NewApp();
            using (UnifiedSetupStorage store = new UnifiedSetupStorage(app))
            {
                StringCollection list = new StringCollection();
                list.AddRange(new[] { "one", "two", "three" });
                Assert.True(store.WriteSetupString("S", "Text", "hello"));
                Assert.True(store.WriteSetupStrings("S", "List", list));
                Assert.True(store.WriteSetupBlob("S", "Blob", new byte[] { 1, 2, 255 }));

                // Opening the key directly shows a string stored as REG_SZ, a StringCollection as
                // REG_MULTI_SZ and a byte array as REG_BINARY.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Root + app + @"\S"))
                {
                    Assert.Equal(RegistryValueKind.String, key.GetValueKind("Text"));
                    Assert.Equal("hello", key.GetValue("Text"));
                    Assert.Equal(RegistryValueKind.MultiString, key.GetValueKind("List"));
                    Assert.Equal(new[] { "one", "two", "three" }, (string[])key.GetValue("List"));
                    Assert.Equal(RegistryValueKind.Binary, key.GetValueKind("Blob"));
                    Assert.Equal(new byte[] { 1, 2, 255 }, (byte[])key.GetValue("Blob"));
                }
                // A value that is no whole number reads as the default.
                Assert.Equal(3, store.GetSetupInt("S", "Text", 3));
                store.DeleteSection("S");
            }
        }

        [Fact]
        public void DeleteEntryAndSection()
        {
            using (UnifiedSetupStorage store = new UnifiedSetupStorage(NewApp()))
            {
                store.WriteSetupInt("S", "A", 1);
                store.WriteSetupInt("S", "B", 2);
                // Deletes return true only when something was removed. A second delete of the same
                // entry or section, or deleting an entry in a deleted section, returns false, and
                // reads then give the default.
                Assert.True(store.DeleteEntry("S", "A"));
                Assert.Equal(-1, store.GetSetupInt("S", "A", -1));
                Assert.Equal(2, store.GetSetupInt("S", "B", -1));
                Assert.False(store.DeleteEntry("S", "A"));

                Assert.True(store.DeleteSection("S"));
                Assert.Equal(-1, store.GetSetupInt("S", "B", -1));
                Assert.False(store.DeleteSection("S"));
                Assert.False(store.DeleteEntry("S", "B"));
                // This Dispose runs again at the end of the using block, so a repeated Dispose
                // must not throw.
                store.Dispose();
            }
        }

        [Fact]
        public void GenesisValuesAndDefaults()
        {
            const string genesis = Root + "Genesis";
            // Removing the Genesis key first makes the reads return built-in defaults. The false
            // argument stops DeleteSubKeyTree from throwing when the key is absent. Writing under
            // HKEY_LOCAL_MACHINE normally needs elevated rights.
            Registry.LocalMachine.DeleteSubKeyTree(genesis, false);
            Assert.Equal(1033, UnifiedSetupStorage.GetGenesisInt(GenEntryIds.IntDefaultLcid));
            Assert.Equal(30000, UnifiedSetupStorage.GetGenesisInt(GenEntryIds.IntSystemWideMsgTimeout));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(genesis))
            {
                // Values are written as DWORDs with the GenEntryIds member names, and the finally
                // block removes the key even if an assertion fails.
                key.SetValue("IntDefaultLcid", 1031, RegistryValueKind.DWord);
                key.SetValue("IntSystemWideMsgTimeout", 5000, RegistryValueKind.DWord);
            }
            try
            {
                Assert.Equal(1031, UnifiedSetupStorage.GetGenesisInt(GenEntryIds.IntDefaultLcid));
                Assert.Equal(5000, UnifiedSetupStorage.GetGenesisInt(GenEntryIds.IntSystemWideMsgTimeout));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(genesis, false);
            }
        }
    }
}
