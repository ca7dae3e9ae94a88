/*
 * Identifies an item by database id, table name and key string, with value equality over all three
 * parts. The public constructors turn null parts into empty strings. The native constructor copies
 * the three strings out of a RAW_ITEM_KEY. String == compares ordinally and case-sensitively.
 * op_Equality and op_Inequality are plain instance methods, not C# operators, so == between two
 * DataKey references still compares references.
 */
using System;
using LanmeRia;

namespace JalvaVik
{
    public class DataKey : IEquatable<DataKey>
    {
        public DataKey(string databaseId, string tableName, string key)
        {
            m_databaseId = string.Empty;
            m_tableName = string.Empty;
            m_key = string.Empty;

            if (null != databaseId)
            {
                m_databaseId = databaseId;
            }

            if (null != tableName)
            {
                m_tableName = tableName;
            }

            if (null != key)
            {
                m_key = key;
            }
        }

        public DataKey()
        {
            m_databaseId = string.Empty;
            m_tableName = string.Empty;
            m_key = string.Empty;
        }

        unsafe internal DataKey(RAW_ITEM_KEY* rRawKey)
        {
            unsafe
            {
                // PtrToStringUni reads up to the first null character and gives null for a null
                // pointer. So unlike the public constructors, this one can leave a part null.
                m_tableName = LanmeRia.Convert.StringFromLPWSTR(rRawKey->wszTableName);
                m_databaseId = LanmeRia.Convert.StringFromLPWSTR(rRawKey->wszDBId);
                m_key = LanmeRia.Convert.StringFromLPWSTR(rRawKey->wszKey);
            }
        }

        public string TableName
        {
            get { return m_tableName; }
            set { m_tableName = value; }
        }

        public string DatabaseId
        {
            get { return m_databaseId; }
            set { m_databaseId = value; }
        }

        public string Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        public override string ToString()
        {
            string retVal = string.Empty;
            if (!string.IsNullOrEmpty(m_databaseId))
                retVal += String.Format("DB: {0}; ", m_databaseId);

            if (!string.IsNullOrEmpty(m_tableName))
                retVal += String.Format("TBL: {0}; ", m_tableName);

            if (!string.IsNullOrEmpty(m_key))
                retVal += String.Format("KEY: {0}; ", m_key);

            return retVal;
        }

        /// <summary>
        /// Adds the part hashes, with null parts adding nothing. The sum wraps on overflow in the
        /// default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int retVal = 0;
            if (null != m_tableName)
                retVal = m_tableName.GetHashCode();

            if (null != m_databaseId)
                retVal = m_databaseId.GetHashCode() + retVal;

            if (null != m_key)
                retVal = m_key.GetHashCode() + retVal;

            return retVal;
        }

        /// <summary>
        /// Parts are compared ordinally, so "t1" and "T1" differ. A null argument is unequal.
        /// </summary>
        public virtual bool Equals(DataKey other)
        {
            if (Object.ReferenceEquals(other, null))
                return false;

            return (m_databaseId == other.m_databaseId &&
                m_tableName == other.m_tableName &&
                m_key == other.m_key);
        }

        /// <summary>
        /// The same reference counts as equal; otherwise the result comes from Equals, which is
        /// false for null. DataObject.ToString calls this with null, which gives false for any
        /// existing key.
        /// </summary>
        public bool op_Equality(DataKey other)
        {
            if (Object.ReferenceEquals(this, other))
                return true;
            if (Object.ReferenceEquals(this, null))
                return false;
            return Equals(other);
        }

        public bool op_Inequality(DataKey other)
        {
            // True unless both references are the same or every part matches. A null argument
            // gives true.
            return !Object.ReferenceEquals(this, other) && 
                (Object.ReferenceEquals(this, null) || !Equals(other));
        }

        /// <summary>
        /// The shared key with three empty parts. Its setters are public, so a change made through
        /// Root is seen by every user of Root.
        /// </summary>
        public static DataKey Root = new DataKey();

        private string m_tableName;
        private string m_databaseId;
        private string m_key;
    }
}
