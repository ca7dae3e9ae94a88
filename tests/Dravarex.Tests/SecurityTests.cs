/*
 * Exercises SecurityManager against the static SecurityServer. A manager subscribes by node name
 * and receives published update lists through its OnSecurityChange event, and Dispose ends that
 * subscription. The other tests pin ItemExists results by category and how Timeout behaves.
 */
using System;
using System.Collections.Generic;
using DravarexSecurityCommon;
using RalneTra;
using Xunit;

namespace Dravarex.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void ChangesReachSubscribersOfTheNodeWithActionsExpanded()
        {
            // A fresh GUID in the node name keeps these publishes away from managers made
            // elsewhere, and the second manager's differing name means it must see none of them.
            string node = "N1-" + Guid.NewGuid().ToString("N");
            List<SecurityUpdate> received = null;
            int otherCalls = 0;
            SecurityManager manager = new SecurityManager(node);
            using (SecurityManager other = new SecurityManager("N2-" + node))
            {
                manager.OnSecurityChange += args => received = args.Updates;
                other.OnSecurityChange += args => otherCalls++;

                SecurityUpdate area = new SecurityUpdate(Category.Area, "Plant", false, DateTime.Now);
                SecurityServer.Publish(node, new List<SecurityUpdate>
                {
                    new SecurityUpdate(Category.Action, "3", true, DateTime.Now),
                    new SecurityUpdate(Category.Action, "not a code", true, DateTime.Now),
                    area
                });

                // Three updates come back: the test expects two named actions with access granted,
                // then the very same area object passed through.
                Assert.Equal(3, received.Count);
                Assert.Equal(Category.Action, received[0].category);
                Assert.Equal("AcknowledgeAlarm", received[0].item);
                Assert.Equal("ShelveAlarm", received[1].item);
                Assert.True(received[0].access && received[1].access);
                Assert.Same(area, received[2]);
                Assert.Equal(0, otherCalls);

                // After Dispose the manager no longer hears its node, so received stays null.
                manager.Dispose();
                received = null;
                SecurityServer.Publish(node, new List<SecurityUpdate> { area });
                Assert.Null(received);
            }
        }

        [Fact]
        public void ItemExistsChecksActionNames()
        {
            using (SecurityManager manager = new SecurityManager("N1"))
            {
                Assert.True(manager.ItemExists(Category.Action, "StartRuntime").Succeeded);
                // An unknown action name must fail with a negative HResult, while the User
                // category succeeds for any name.
                Assert.True(manager.ItemExists(Category.Action, "NoSuchAction").HResult < 0);
                Assert.True(manager.ItemExists(Category.User, "anyone").Succeeded);
            }
        }

        [Fact]
        public void TimeoutDefaultSetAndAfterDispose()
        {
            // Timeout starts at 30. Once disposed it reads 0 and ignores writes, and the second
            // Dispose checks that repeating it does not throw.
            SecurityManager manager = new SecurityManager("N1");
            Assert.Equal(30u, manager.Timeout);
            manager.Timeout = 45;
            Assert.Equal(45u, manager.Timeout);
            manager.Dispose();
            Assert.Equal(0u, manager.Timeout);
            manager.Timeout = 10;
            Assert.Equal(0u, manager.Timeout);
            manager.Dispose();
        }
    }
}
