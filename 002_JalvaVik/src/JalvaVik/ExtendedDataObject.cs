/*
 * Builds a data object from a bag of attributes: Initialize pulls the Name, Description and
 * Sequence entries out into the object's own properties and removes them. Whatever is left stays
 * in the bag, which GetAttribute, SetAttribute and ToString use. The public constructor starts
 * with an empty bag, while the internal keyed constructor leaves it null until Initialize supplies
 * one.
 */
using System;

namespace JalvaVik
{
	///<summary>
	/// Provides basic object functionality with support for Name, Description and Modified Sequence properties
	///</summary>
	public class ExtendedDataObject : DataObject
	{
		#region Class instance variables

		#region Private members
		private AttributesManager m_attributes;
		#endregion

		#endregion

		#region Class constructors

		#region Public members

		public ExtendedDataObject() 
		{
            m_attributes = new AttributesManager();
		}

		#endregion

		#region Internal members

		/// <summary>
		/// m_attributes is not set here, so Initialize must run before GetAttribute, SetAttribute
		/// or ToString.
		/// </summary>
		internal ExtendedDataObject(DataKey key, bool isLeaf) 
			: base(key, isLeaf)
		{
		}
		#endregion

		#endregion

		#region Implementation

		#region Public members

		#endregion

		#region Private members

		#endregion

		#region Internal members

		internal override void Initialize(AttributesManager attributeManager) 
		{
			if (attributeManager == null)
			{
				throw new ArgumentNullException("attributeManager");
			}

			// A missing Name attribute yields an empty string; once read, it is removed from the
			// bag.
			Name = attributeManager.GetStringAttribute(AttributeNames.Name, string.Empty);
			attributeManager.RemoveAttribute(AttributeNames.Name);

			Description = attributeManager.GetStringAttribute(AttributeNames.Description, string.Empty);
			attributeManager.RemoveAttribute(AttributeNames.Description);

			// A missing Sequence attribute gives ModifiedSeqNumber 0.
			ModifiedSeqNumber = attributeManager.GetInt32Attribute(AttributeNames.Sequence, 0);
			attributeManager.RemoveAttribute(AttributeNames.Sequence);

			// The same manager is kept, now without the three removed entries, so ToString does
			// not list Name, Description or Sequence twice.
			m_attributes = attributeManager;
		}

		#endregion

		#endregion

		#region Class methods

		#region Public members

		public object GetAttribute(string name, object defaultValue) 
		{
			return m_attributes.GetAttribute(name, defaultValue);
		}

		public void SetAttribute(string name, object value) 
		{
			m_attributes.SetAttribute(name, value);
		}

		#endregion

		#region Internal members

		#endregion

		#region Private members

		#endregion

		#region Override members

		public override string ToString() 
		{
			// The base text is followed directly by the remaining attributes, with no separator.
			return base.ToString() + m_attributes.ToString();
		}

		#endregion

		#endregion

		#region Class properties

		#region Public members

		#endregion

		#region Internal members

		internal AttributesManager Attributes 
		{
			get 
			{
				return m_attributes;
			}
		}

		#endregion

		#region Private members

		#endregion

		#endregion
	}
}
