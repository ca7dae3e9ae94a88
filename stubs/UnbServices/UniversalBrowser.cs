// Stand-in for the universal browser dialog, another product's window, which is not rebuilt: it
// shows no window. It holds the items of each node per browser and kind, which its caller (a
// test, the example) gives it as a server's address space would. Showing it picks the item equal
// to the one passed in (the preselected one, confirmed), else the first of that kind; a node with
// none of that kind is a cancel.
using System;
using System.Collections.Generic;

namespace UnbServices
{
    public static class UniversalBrowser
    {
        public const string AlarmAreas = "Areas";
        public const string AlarmSources = "Sources";

        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, List<string>> s_items = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        private static string ItemsKey(string node, string browserId, string kind)
        {
            return node + "|" + browserId + "|" + kind;
        }

        public static void AddItem(string node, string browserId, string kind, string itemId)
        {
            lock (s_lock)
            {
                List<string> items;
                if (!s_items.TryGetValue(ItemsKey(node, browserId, kind), out items))
                {
                    items = new List<string>();
                    s_items[ItemsKey(node, browserId, kind)] = items;
                }
                items.Add(itemId);
            }
        }

        /// <summary>
        /// True with the picked item in itemId; false, itemId unchanged, when cancelled.
        /// </summary>
        public static bool Show(IntPtr parentWnd, string node, string browserId, string kind, int lcid, ref string itemId)
        {
            lock (s_lock)
            {
                List<string> items;
                if (!s_items.TryGetValue(ItemsKey(node, browserId, kind), out items) || items.Count == 0)
                    return false;
                itemId = items.Contains(itemId) ? itemId : items[0];
                return true;
            }
        }
    }
}
