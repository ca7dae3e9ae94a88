// Stand-in for DravarexSecurityCommon, the maker's shared security library, which is not part of
// this repository. It holds only the members that RalneTra.SecurityManager uses.
using System;
using System.Collections.Generic;

namespace DravarexSecurityCommon
{
    /// <summary>
    /// The kind of security item an update or a check is about.
    /// </summary>
    public enum Category
    {
        Action,
        Area,
        Group,
        User
    }

    /// <summary>
    /// One change of a security item: its category, its name (for Action, the action code as
    /// text), whether access is granted, and when the change was made.
    /// </summary>
    public class SecurityUpdate
    {
        public Category category;
        public string item;
        public bool access;
        public DateTime time;

        public SecurityUpdate(Category category, string item, bool access, DateTime time)
        {
            this.category = category;
            this.item = item;
            this.access = access;
            this.time = time;
        }
    }

    public class SecurityChangeEventArgs : EventArgs
    {
        private List<SecurityUpdate> m_updates;

        public SecurityChangeEventArgs(List<SecurityUpdate> updates)
        {
            m_updates = updates;
        }

        public List<SecurityUpdate> Updates
        {
            get { return m_updates; }
        }
    }

    public delegate void SecurityChangeEventHandler(SecurityChangeEventArgs args);

    /// <summary>
    /// Converts between application action codes and the names of the actions they stand for.
    /// One code may stand for several names.
    /// </summary>
    public static class AppActionConversion
    {
        private static readonly Dictionary<int, string[]> s_actions = new Dictionary<int, string[]>
        {
            { 1, new[] { "StartRuntime" } },
            { 2, new[] { "StopRuntime" } },
            { 3, new[] { "AcknowledgeAlarm", "ShelveAlarm" } },
            { 4, new[] { "EditConfiguration" } },
            { 5, new[] { "ChangeSetpoint", "ForceValue" } }
        };

        /// <summary>
        /// The code of the named action (names match ignoring case), or 0 for a name it does not
        /// know.
        /// </summary>
        public static int ActionFromItem(string item)
        {
            foreach (KeyValuePair<int, string[]> action in s_actions)
            {
                foreach (string name in action.Value)
                {
                    if (string.Equals(name, item, StringComparison.OrdinalIgnoreCase))
                        return action.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// The names that the code stands for; an empty list for a code it does not know.
        /// </summary>
        public static void ItemsFromAction(int action, out List<string> items)
        {
            string[] names;
            items = s_actions.TryGetValue(action, out names) ? new List<string>(names) : new List<string>();
        }
    }
}
