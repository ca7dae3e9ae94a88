/*
 * Holds named attribute values in one dictionary whose keys compare case-insensitively under the
 * invariant culture. The typed getters take the stored object when the name is present and the
 * caller's default otherwise, then convert it. When the stored value has the wrong type, the Int32
 * and Boolean getters return 0 or false, not the default. DataObject.Initialize reads the common
 * attributes and then removes them, so whatever remains afterwards is table-specific.
 */
using System;
using System.Collections.Generic;
using LanmeRia;

namespace JalvaVik
{
    public class AttributesManager
    {
        public AttributesManager()
        {
            // "Name" and "NAME" are one key here, so setting either replaces the value stored
            // under the other.
            m_attributes = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        }

        public int GetInt32Attribute(string name, int defaultValue)
        {
            try
            {
                object value = null;
                object castValue = (object)defaultValue;
                if (m_attributes.TryGetValue(name, out value))
                    castValue = value;

                // Unboxing needs a boxed int exactly; a stored long or short throws
                // InvalidCastException. A stored null returns the default.
                return (null != castValue) ? (int)castValue : defaultValue;
            }
            catch(InvalidCastException)
            {
            }

            // Reached only after a failed cast; the result is 0 whatever default was passed.
            return 0;
        }

        public string GetStringAttribute(string name, string defaultValue)
        {
            try
            {
                object objectValue = null;
                string rValue = null;
                object castValue = defaultValue;
                if (m_attributes.TryGetValue(name, out objectValue))
                    castValue = objectValue;

                // Non-string values come back through ToString, so a stored int 5 yields "5". A
                // null value with a null default yields an empty string.
                rValue = castValue as string;
                if (null != rValue)
                    return rValue;

                if (null != castValue)
                    return castValue.ToString();

                return string.Empty;
            }
            catch (InvalidCastException)
            {
            }

            return string.Empty;
        }

        public bool GetBooleanAttribute(string name, bool defaultValue)
        {
            try
            {
                object objectValue = null;
                object castValue = (object)defaultValue;
                if (m_attributes.TryGetValue(name, out objectValue))
                    castValue = objectValue;

                // Like the Int32 getter: only a boxed bool casts, and a stored null gives the
                // default.
                return (null != castValue) ? (bool)castValue : defaultValue;
            }
            catch (InvalidCastException)
            {
            }

            // Reached only after a failed cast; the result is false whatever default was passed.
            return false;
        }

        public object GetAttribute(string name, object defaultValue)
        {
            object objectValue = null;
            if (m_attributes.TryGetValue(name, out objectValue))
                return objectValue;

            return defaultValue;
        }

        public bool TryGetAttribute(string name, out object value)
        {
            return m_attributes.TryGetValue(name, out value);
        }

        public void SetAttribute(string name, object value)
        {
            m_attributes[name] = value;
        }

        /// <summary>
        /// Returns a copy of the keys, so a caller may remove attributes while walking the list.
        /// </summary>
        public List<string> AttributeNames
        {
            get
            {
                if (null != m_attributes)
                {
                    return new List<string>(m_attributes.Keys);
                }

                return new List<string>();
            }
        }

        public void RemoveAttribute(string name)
        {
            // Removing a name that is not present does nothing.
            m_attributes.Remove(name);
        }

        /// <summary>
        /// Lists the attributes as "name: value; " pairs, the form DataObject.ToString uses.
        /// </summary>
        public override string ToString()
        {
            string retString = string.Empty;
            foreach (KeyValuePair<string, object> attribute in m_attributes)
            {
                // Pairs come out in dictionary enumeration order, and every pair ends with "; ".
                retString += string.Format("{0}: {1}; ", attribute.Key, attribute.Value);
            }
            return retString;
        }

        private Dictionary<string, object> m_attributes;
    }
}
