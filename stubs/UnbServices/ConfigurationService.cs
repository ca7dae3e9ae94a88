// Stand-in for the UNB configuration service behind a servport, with the service manager's start
// and stop. The real service is outside this repository. This one keeps, per servport and for the
// life of the process, the databases table and the tables of each database (schema.txt), and
// answers in the UNB form: negative on failure, with the status in bits 16 to 28.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnbServices
{
    /// <summary>
    /// One item of a browse: a table (its attribute names as Values) or an entry of a table (its
    /// attribute values, in the table's order).
    /// </summary>
    public class BrowseItem
    {
        public string DatabaseId;
        public string TableName;
        public string Key;
        public bool IsFolder;
        public object[] Values;
    }

    public static class ConfigurationService
    {
        public const int ServerStatusFailure = unchecked((int)0x80020000);
        public const int ItemIdentError = unchecked((int)0x80030000);
        public const int ConnectFailure = unchecked((int)0x80050000);
        public const int ItemAlreadyExists = unchecked((int)0x80080000);

        private class Servport
        {
            public bool Running = true;
            public int NextKey = 1;
            // database id ("" for the root) -> table name -> entry key -> values
            public Dictionary<string, Dictionary<string, Dictionary<string, object[]>>> Databases =
                new Dictionary<string, Dictionary<string, Dictionary<string, object[]>>>();
        }

        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, Servport> s_servports = new Dictionary<string, Servport>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<KeyValuePair<string, string[]>> s_schema = new List<KeyValuePair<string, string[]>>();

        static ConfigurationService()
        {
            foreach (string line in ReadData("servports.txt"))
            {
                Servport servport = new Servport();
                servport.Databases[string.Empty] = NewTables(true);
                s_servports[line] = servport;
            }
        }

        private static IEnumerable<string> ReadData(string name)
        {
            using (StreamReader reader = new StreamReader(typeof(ConfigurationService).Assembly.GetManifestResourceStream(name)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length > 0 && !line.StartsWith("#"))
                        yield return line;
                }
            }
        }

        private static List<KeyValuePair<string, string[]>> Schema
        {
            get
            {
                if (s_schema.Count == 0)
                {
                    foreach (string line in ReadData("schema.txt"))
                    {
                        string[] parts = line.Split(':');
                        string[] names = parts[1].Split(',');
                        for (int i = 0; i < names.Length; i++)
                            names[i] = names[i].Trim();
                        s_schema.Add(new KeyValuePair<string, string[]>(parts[0].Trim(), names));
                    }
                }
                return s_schema;
            }
        }

        /// <summary>
        /// The tables of the root (the databases table) or of a database (the others).
        /// </summary>
        private static Dictionary<string, Dictionary<string, object[]>> NewTables(bool root)
        {
            Dictionary<string, Dictionary<string, object[]>> tables = new Dictionary<string, Dictionary<string, object[]>>();
            for (int i = root ? 0 : 1; i < (root ? 1 : Schema.Count); i++)
                tables[Schema[i].Key] = new Dictionary<string, object[]>();
            return tables;
        }

        private static string[] AttributeNames(string tableName)
        {
            foreach (KeyValuePair<string, string[]> table in Schema)
            {
                if (table.Key == tableName)
                    return table.Value;
            }
            return null;
        }

        public static bool IsKnown(string servport)
        {
            return servport != null && s_servports.ContainsKey(servport);
        }

        /// <summary>
        /// Runs a stopped service; a running or unknown one gives the server status failure.
        /// </summary>
        public static int Start(string networkNode, string servport)
        {
            return SetRunning(servport, true);
        }

        /// <summary>
        /// Stops a running service; a stopped or unknown one gives the server status failure.
        /// </summary>
        public static int Stop(string networkNode, string servport)
        {
            return SetRunning(servport, false);
        }

        private static int SetRunning(string servport, bool running)
        {
            lock (s_lock)
            {
                Servport state;
                if (servport == null || !s_servports.TryGetValue(servport, out state) || state.Running == running)
                    return ServerStatusFailure;
                state.Running = running;
                return 0;
            }
        }

        /// <summary>
        /// 0 when the servport's service is known and running, else the connection failure.
        /// </summary>
        public static int Connect(string networkNode, string clientNode, string servport)
        {
            Servport state;
            return Find(servport, out state);
        }

        private static int Find(string servport, out Servport state)
        {
            state = null;
            if (servport == null || !s_servports.TryGetValue(servport, out state) || !state.Running)
                return ConnectFailure;
            return 0;
        }

        private static Dictionary<string, object[]> FindTable(Servport state, string databaseId, string tableName)
        {
            Dictionary<string, Dictionary<string, object[]>> tables;
            Dictionary<string, object[]> entries;
            if (!state.Databases.TryGetValue(databaseId ?? string.Empty, out tables) || !tables.TryGetValue(tableName ?? string.Empty, out entries))
                return null;
            return entries;
        }

        /// <summary>
        /// With an empty tableName the tables of the database, each with its attribute names; else
        /// the entries of the table with their values.
        /// </summary>
        public static int Browse(string networkNode, string clientNode, string servport, string databaseId, string tableName, out List<BrowseItem> items)
        {
            items = new List<BrowseItem>();
            lock (s_lock)
            {
                Servport state;
                int hr = Find(servport, out state);
                if (hr < 0)
                    return hr;
                databaseId = databaseId ?? string.Empty;
                Dictionary<string, Dictionary<string, object[]>> tables;
                if (!state.Databases.TryGetValue(databaseId, out tables))
                    return ItemIdentError;
                if (string.IsNullOrEmpty(tableName))
                {
                    foreach (string table in tables.Keys)
                        items.Add(new BrowseItem { DatabaseId = databaseId, TableName = table, Key = string.Empty, IsFolder = true, Values = AttributeNames(table) });
                    return 0;
                }
                Dictionary<string, object[]> entries;
                if (!tables.TryGetValue(tableName, out entries))
                    return ItemIdentError;
                foreach (KeyValuePair<string, object[]> entry in entries)
                    items.Add(new BrowseItem { DatabaseId = databaseId, TableName = tableName, Key = entry.Key, IsFolder = false, Values = (object[])entry.Value.Clone() });
                return 0;
            }
        }

        /// <summary>
        /// Adds an entry; an empty key gets a new unique one. A new database entry gets its tables.
        /// </summary>
        public static int Add(string networkNode, string clientNode, string servport, string databaseId, string tableName, ref string key, object[] values)
        {
            lock (s_lock)
            {
                Servport state;
                int hr = Find(servport, out state);
                if (hr < 0)
                    return hr;
                Dictionary<string, object[]> entries = FindTable(state, databaseId, tableName);
                if (entries == null)
                    return ItemIdentError;
                if (string.IsNullOrEmpty(key))
                    key = (state.NextKey++).ToString();
                if (entries.ContainsKey(key))
                    return ItemAlreadyExists;
                object[] row = new object[AttributeNames(tableName).Length];
                Array.Copy(values, row, Math.Min(values.Length, row.Length));
                entries[key] = row;
                if (string.IsNullOrEmpty(databaseId))
                    state.Databases[key] = NewTables(false);
                return 0;
            }
        }

        /// <summary>
        /// Sets the non-null values of an entry. Setting IsActive on a database clears it on the
        /// others.
        /// </summary>
        public static int Update(string networkNode, string clientNode, string servport, string databaseId, string tableName, string key, object[] values)
        {
            lock (s_lock)
            {
                Servport state;
                int hr = Find(servport, out state);
                if (hr < 0)
                    return hr;
                Dictionary<string, object[]> entries = FindTable(state, databaseId, tableName);
                object[] row;
                if (entries == null || key == null || !entries.TryGetValue(key, out row))
                    return ItemIdentError;
                for (int i = 0; i < row.Length && i < values.Length; i++)
                {
                    if (values[i] != null)
                        row[i] = values[i];
                }
                int isActive = Array.IndexOf(AttributeNames(tableName), "IsActive");
                if (string.IsNullOrEmpty(databaseId) && isActive >= 0 && isActive < values.Length && true.Equals(values[isActive]))
                {
                    foreach (KeyValuePair<string, object[]> other in entries)
                    {
                        if (other.Key != key)
                            other.Value[isActive] = false;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Removes an entry; removing a database entry removes its tables.
        /// </summary>
        public static int Remove(string networkNode, string clientNode, string servport, string databaseId, string tableName, string key)
        {
            lock (s_lock)
            {
                Servport state;
                int hr = Find(servport, out state);
                if (hr < 0)
                    return hr;
                Dictionary<string, object[]> entries = FindTable(state, databaseId, tableName);
                if (entries == null || key == null || !entries.Remove(key))
                    return ItemIdentError;
                if (string.IsNullOrEmpty(databaseId))
                    state.Databases.Remove(key);
                return 0;
            }
        }
    }
}
