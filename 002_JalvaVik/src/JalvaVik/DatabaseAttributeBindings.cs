/*
 * Keeps the AttributeBindings of one database, keyed by table name. Initialize walks a native
 * array of UNB_BROWSE_DATA, builds one AttributeBindings from each entry and files it under that
 * binding's TableName. Callers then look bindings up by table name.
 */
using System.Collections.Generic;

namespace JalvaVik
{
    class DatabaseAttributeBindings
    {
        internal DatabaseAttributeBindings(string databaseId)
        {
            m_databaseId = databaseId;
            m_attributeBindingsByTableName = new Dictionary<string, AttributeBindings>();
        }

        unsafe internal void Initialize(uint dwCount, UNB_BROWSE_DATA* pItemData)
        {
            // Without this check the do-while would run once for a count of 0 and read an entry.
            // The uint decrement would then wrap to its maximum.
            if (0 < dwCount)
            {
                UNB_BROWSE_DATA* item = pItemData;
                uint subItemCount = dwCount;
                do
                {
                    AttributeBindings bindings = new AttributeBindings(item);
                    // Keys use the default ordinal, case-sensitive comparer; when two entries
                    // share a table name, the later one wins.
                    m_attributeBindingsByTableName[bindings.TableName] = bindings;
                    item++;
                    subItemCount--;
                }
                while (subItemCount > 0);
            }
        }

        internal string DatabaseId
        {
            get
            {
                return m_databaseId;
            }
        }

        internal bool ContainsAttributeBindings(string tableName)
        {
            return m_attributeBindingsByTableName.ContainsKey(tableName);
        }

        /// <summary>
        /// On a miss, the out lookup sets the argument to null.
        /// </summary>
        internal bool TryGetAttributeBindings(string tableName, ref AttributeBindings attributeBindigns)
        {
            return m_attributeBindingsByTableName.TryGetValue(tableName, out attributeBindigns);
        }

        private string m_databaseId;
        private Dictionary<string, AttributeBindings> m_attributeBindingsByTableName;
    }
}
