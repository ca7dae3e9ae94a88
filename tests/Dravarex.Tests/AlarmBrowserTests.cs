/*
 * Checks the alarm browser and alarm editor wrappers. A browser returns the preselected item when
 * its node has it, falls back to the first item of that kind, and reports a cancel with the value
 * left as it was. Language and flag settings round-trip, and Dispose can be called again.
 */
using System;
using JalvaVik;
using UnbServices;
using Xunit;

namespace Dravarex.Tests
{
    public class AlarmBrowserTests
    {
        [Fact]
        public void PickAlarmAreasAndSources()
        {
            // UniversalBrowser keeps its items in static state for the life of the process, so a
            // fresh node per run keeps items added by other runs or tests out of this node's
            // lists.
            string node = "N1-" + Guid.NewGuid().ToString("N");
            UniversalBrowser.AddItem(node, UnbBrowserCategories.OPC_AE, UniversalBrowser.AlarmAreas, "Plant/Area1");
            UniversalBrowser.AddItem(node, UnbBrowserCategories.OPC_AE, UniversalBrowser.AlarmAreas, "Plant/Area2");
            UniversalBrowser.AddItem(node, UnbBrowserCategories.OPC_AE, UniversalBrowser.AlarmSources, "Plant/Area1/Pump1");

            UnbBrowser browser = new UnbBrowser(node);
            string value = "Plant/Area2";
            Assert.True(browser.ShowAlarmAreasBrowser(IntPtr.Zero, node, ref value));
            Assert.Equal("Plant/Area2", value);
            value = "";
            Assert.True(browser.ShowAlarmAreasBrowser(IntPtr.Zero, node, ref value));
            Assert.Equal("Plant/Area1", value);
            // This passes only if an empty node resolves to the node the browser was built with,
            // because only that node holds a source item.
            Assert.True(browser.ShowAlarmSourcesBrowser(IntPtr.Zero, "", ref value));
            Assert.Equal("Plant/Area1/Pump1", value);

            value = "kept";
            Assert.False(browser.ShowAlarmAreasBrowser(IntPtr.Zero, "N2-" + node, ref value));
            Assert.Equal("kept", value);

            Assert.Equal(1033, browser.LCID);
            browser.LCID = 1031;
            Assert.Equal(1031, browser.LCID);
            browser.Dispose();
            browser.Dispose();
        }

        [Fact]
        public void AlarmEditorsLanguageAndGlobalFlag()
        {
            AlarmOleEditors editors = new AlarmOleEditors("N1");
            Assert.Equal(1033, editors.LCID);
            Assert.False(editors.Global);
            editors.LCID = 1036;
            editors.Global = true;
            Assert.Equal(1036, editors.LCID);
            Assert.True(editors.Global);
            editors.Dispose();
            editors.Dispose();
        }
    }
}
