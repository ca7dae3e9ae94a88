/*
 * Drives DravarexServiceManager and DataConfiguration together: stopping the configuration service
 * makes a table read fail, and starting it again restores the read. It also checks construction
 * with an unknown name, double Dispose and Start after Dispose.
 */
using System;
using System.Collections.Generic;
using JalvaVik;
using Xunit;

namespace Dravarex.Tests
{
    public class ServiceManagerTests
    {
        [Fact]
        public void StopAndStartTheConfigurationService()
        {
            using (DravarexServiceManager manager = new DravarexServiceManager("", "DRAVAREXConfigD"))
            using (DataConfiguration config = new DataConfiguration("", "DravarexSrvLocal", "DRAVAREXConfigD"))
            {
                List<ExtendedDataObject> databases;
                Assert.True(config.ReadAllFromTable("", "DravarexDatabases", out databases).Succeeded);

                Assert.True(manager.Stop().Succeeded);
                // The unchecked casts turn hex HRESULTs above int.MaxValue into negative ints. A
                // second Stop and a read while stopped each return a set code.
                Assert.Equal(unchecked((int)0x80020000), manager.Stop().HResult);
                Assert.Equal(unchecked((int)0x80050000), config.ReadAllFromTable("", "DravarexDatabases", out databases).HResult);

                Assert.True(manager.Start().Succeeded);
                Assert.True(manager.Start().Failed);
                Assert.True(config.ReadAllFromTable("", "DravarexDatabases", out databases).Succeeded);
            }
        }

        [Fact]
        public void UnknownServportAndDisposedManager()
        {
            // An unknown name throws at construction, whereas a disposed manager returns a failure
            // code from Start rather than throwing.
            Assert.ThrowsAny<Exception>(() => new DravarexServiceManager("", "NoSuchServport"));
            DravarexServiceManager manager = new DravarexServiceManager("", "DravarexCom");
            manager.Dispose();
            manager.Dispose();
            Assert.Equal(unchecked((int)0x80004005), manager.Start().HResult);
        }
    }
}
