/*
 * Copies one native attribute record into an AttributesManager by name, using this table's
 * index-to-name map to label each VARIANT in the record. AddBinding fills the name-to-index and
 * index-to-name maps together. UnbAttributes2Attributes reads the attribute count and index map,
 * and refuses a record whose count differs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace JalvaVik
{
    partial class AttributeBindings
    {
        unsafe internal bool UnbAttributes2Attributes(UNB_ITEM_DATA* rAttributes, AttributesManager attributes)
        {
            // A record whose attribute count differs from the count held here is rejected before
            // any value is read or written.
            if (m_attributeCount != rAttributes->dwAttrCount)
            {
                return false;
            }

            string attributeName = null;
            for (uint i = 0; i < rAttributes->dwAttrCount; i++)
            {
                // Positions with no bound name are passed over, so their values never reach the
                // manager.
                if (m_index2Name.TryGetValue((int)i, out attributeName))
                {
                    try
                    {
                        // Each VARIANT takes sizeof(tagVARIANT) bytes (24 in a 64-bit process), so
                        // entry i starts at rgAttrs + i*sizeof(tagVARIANT).
                        // Variant types that cannot be converted are skipped.
                        object attributeValue = Marshal.GetObjectForNativeVariant(new IntPtr((byte*)rAttributes->rgAttrs + (i * sizeof(tagVARIANT))));
                        attributes.SetAttribute(attributeName, attributeValue);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }

            return true;
        }

        internal string TableName
        {
            get
            {
                return m_tableName;
            }
        }

        /// <summary>
        /// Both maps are written, so the name for an index and the index for that name agree.
        /// Binding a name again under a new index leaves the old index still mapped to that name.
        /// </summary>
        private void AddBinding(string name, int index)
        {
            m_name2Index[name] = index;
            m_index2Name[index] = name;
        }

        private int m_attributeCount;
        private Dictionary<string, int> m_name2Index;
        private Dictionary<int, string> m_index2Name;
        private string m_tableName;
    }
}
