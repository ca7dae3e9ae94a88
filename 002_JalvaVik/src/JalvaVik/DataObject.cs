/*
 * Represents one browsed item: its DataKey, a leaf flag, and a name, description, icon id and
 * modified sequence number. Initialize takes those four values from an AttributesManager under the
 * AttributeNames keys and removes each one after reading it, which leaves only the other
 * attributes in the manager. ToString builds on the key's own text.
 */
using System;

namespace JalvaVik
{
    public class DataObject
    {
        /// <summary>
        /// Starts with an all-empty key and IsLeaf false.
        /// </summary>
        public DataObject()
        {
            m_key = new DataKey();
        }

        internal DataObject(DataKey key, bool isLeaf)
        {
            m_key = key;
            m_leaf = isLeaf;
        }

        internal virtual void Initialize(AttributesManager attributeManager)
        {
            if(null == attributeManager)
            {
                throw new ArgumentNullException("attributeManager");
            }

            // Each value is read before its removal; swapping the two steps would always yield the
            // default.
            m_name = attributeManager.GetStringAttribute(AttributeNames.Name, string.Empty);
            attributeManager.RemoveAttribute(AttributeNames.Name);

            m_description = attributeManager.GetStringAttribute(AttributeNames.Description, string.Empty);
            attributeManager.RemoveAttribute(AttributeNames.Description);

            // A missing Sequence gives 0, as does one stored as a non-int type, through
            // GetInt32Attribute's catch.
            m_modifiedSeqNumber = attributeManager.GetInt32Attribute(AttributeNames.Sequence, 0);
            attributeManager.RemoveAttribute(AttributeNames.Sequence);

            m_iconId = attributeManager.GetInt32Attribute(AttributeNames.Icon, 0);
            attributeManager.RemoveAttribute(AttributeNames.Icon);
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        public int IconId
        {
            get
            {
                return m_iconId;
            }
            set
            {
                m_iconId = value;
            }
        }

        public int ModifiedSeqNumber
        {
            get
            {
                return m_modifiedSeqNumber;
            }
            set
            {
                m_modifiedSeqNumber = value;
            }
        }

        public DataKey Key
        {
            get
            {
                return m_key;
            }
            set
            {
                m_key = value;
            }
        }

        public bool IsLeaf
        {
            get
            {
                return m_leaf;
            }
            set
            {
                m_leaf = value;
            }
        }

        public override string ToString()
        {
            // True whenever m_key refers to a key, because op_Equality(null) is false for any
            // instance.
            if (!m_key.op_Equality(null))
            {
                string retString = m_key.ToString();
                // For example, DB "A", table "T", key "1", name "X", empty description and icon 3
                // give "DB: A; TBL: T; KEY: 1; Name: X; Icon Index: 3; ". Empty name and
                // description are left out, while the icon is always written.
                if (!string.IsNullOrEmpty(m_name))
                    retString += string.Format("Name: {0}; ", m_name);
                if (!string.IsNullOrEmpty(m_description))
                    retString += string.Format("Description: {0}; ", m_description);

                retString += string.Format("Icon Index: {0}; ", m_iconId);
                return retString;
            }

            return m_name;
        }

        private string m_name;
        private string m_description;
        private int m_iconId;
        private int m_modifiedSeqNumber;
        private DataKey m_key;
        private bool m_leaf;
    }
}
