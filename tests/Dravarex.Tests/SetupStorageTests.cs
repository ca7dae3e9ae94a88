using System;
using Dravarex.Fwx.UnifiedSetupStorage;
using Xunit;

namespace Dravarex.Tests
{
    public class SetupStorageTests
    {
        [Fact]
        public void IntAndBoolPersistPerApplication()
        {
            string app = "A" + Guid.NewGuid().ToString("N");
            using (UnifiedSetupStorage store = new UnifiedSetupStorage(app))
            {
                Assert.True(store.WriteSetupInt("S", "Count", 42));
                Assert.True(store.WriteSetupBool("S", "On", true));
            }
            using (UnifiedSetupStorage store = new UnifiedSetupStorage(app))
            {
                Assert.Equal(42, store.GetSetupInt("S", "Count", 7));
                Assert.True(store.GetSetupBool("S", "On", false));
                Assert.Equal(7, store.GetSetupInt("S", "Missing", 7));
                store.DeleteSection("S");
            }
        }
    }
}
