// Stand-in for the security server, which is outside this repository and is not rebuilt. Clients
// connect per node; its caller (a test, the example) publishes a list of updates for a node, and
// the server delivers it to every client connected on that node.
using System;
using System.Collections.Generic;

namespace DravarexSecurityCommon
{
    public static class SecurityServer
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<int, KeyValuePair<string, Action<List<SecurityUpdate>>>> s_clients =
            new Dictionary<int, KeyValuePair<string, Action<List<SecurityUpdate>>>>();
        private static int s_nextConnection = 1;

        /// <summary>
        /// Connects a client on a node; the updates published there reach it through deliver.
        /// Returns the connection's id for Disconnect.
        /// </summary>
        public static int Connect(string node, Action<List<SecurityUpdate>> deliver)
        {
            lock (s_lock)
            {
                int connection = s_nextConnection++;
                s_clients[connection] = new KeyValuePair<string, Action<List<SecurityUpdate>>>(node, deliver);
                return connection;
            }
        }

        public static void Disconnect(int connection)
        {
            lock (s_lock)
            {
                s_clients.Remove(connection);
            }
        }

        /// <summary>
        /// Delivers the updates to every client connected on the node (names match ignoring case).
        /// </summary>
        public static void Publish(string node, List<SecurityUpdate> updates)
        {
            List<Action<List<SecurityUpdate>>> targets = new List<Action<List<SecurityUpdate>>>();
            lock (s_lock)
            {
                foreach (KeyValuePair<string, Action<List<SecurityUpdate>>> client in s_clients.Values)
                {
                    if (string.Equals(client.Key, node, StringComparison.OrdinalIgnoreCase))
                        targets.Add(client.Value);
                }
            }
            foreach (Action<List<SecurityUpdate>> deliver in targets)
                deliver(new List<SecurityUpdate>(updates));
        }
    }
}
