using System;
using System.Collections.Generic;

namespace JalvaVik
{
    partial class AttributeBindings
    {
        /// <summary>
        /// Binds a table's attribute names to their indexes, from the browse data of the table: its
        /// name in the key and its attribute names as the values.
        /// </summary>
        unsafe internal AttributeBindings(UNB_BROWSE_DATA* rBrowseData)
        {
            m_name2Index = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
            m_index2Name = new Dictionary<int, string>();
            m_tableName = LanmeRia.Convert.StringFromLPWSTR(rBrowseData->Key.wszTableName);
            m_attributeCount = (int)rBrowseData->RemItemData.dwAttrCount;
            for (int i = 0; i < m_attributeCount; i++)
            {
                AddBinding((string)LanmeRia.Convert.ObjectFromNativeVariant(rBrowseData->RemItemData.rgAttrs + i), i);
            }
        }

        /// <summary>
        /// The inverse of UnbAttributes2Attributes: a VARIANT per bound attribute, in index order;
        /// an attribute the manager lacks stays empty.
        /// </summary>
        unsafe internal void Attributes2UnbAttributes(AttributesManager attributes, UNB_ITEM_DATA* rAttributes)
        {
            rAttributes->dwAttrCount = (uint)m_attributeCount;
            rAttributes->rgAttrs = (tagVARIANT*)Module1.CoTaskMemAlloc((uint)(m_attributeCount * sizeof(tagVARIANT)));
            for (int i = 0; i < m_attributeCount; i++)
            {
                object attributeValue = null;
                string attributeName;
                if (m_index2Name.TryGetValue(i, out attributeName) && attributes != null)
                {
                    attributes.TryGetAttribute(attributeName, out attributeValue);
                }
                LanmeRia.Convert.NativeVariantFromObject(attributeValue, rAttributes->rgAttrs + i);
            }
        }
    }
}
