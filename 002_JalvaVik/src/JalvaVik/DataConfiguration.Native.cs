/*
 * Connects the data configuration wrapper to its native browse-configure interface and moves data
 * between them. CreateDataConfiguration connects once and keeps the interface in
 * m_pDataConfiguration. Browse reads entries and turns each into an ExtendedDataObject, using
 * attribute bindings that IntializeAttributeBindings caches per database. InsertImpl, UpdateImpl
 * and DeleteImpl each send a batch of wrapped operations: they build native keys and attribute
 * arrays, call a helper, and free what they built. FillErrors then writes one result per wrapper
 * into the caller's errors list, at that wrapper's Index.
 */
using System;
using System.Collections.Generic;

using LanmeRia;

namespace JalvaVik
{
   public partial class DataConfiguration
   {
      #region Native interface

      /// <summary>
      /// Creates the native data configuration interface and connects it to the servport's service.
      /// Returns at once when already connected, and a negative result when the service cannot be
      /// reached.
      /// </summary>
      unsafe private int CreateDataConfiguration()
      {
         if (m_pDataConfiguration != null)
         {
            return 0;
         }
         CBrowseConfigureInterface* pInterface = (CBrowseConfigureInterface*)Module1.@new((uint)sizeof(CBrowseConfigureInterface));
         if (pInterface == null)
         {
            throw new OutOfMemoryException();
         }
         // Null names become empty strings, so the native side always gets a string. These copies
         // belong to the interface, and BrowseConfigureInterfaceDestruct frees them.
         pInterface->m_wszNetworkNode = LanmeRia.Convert.ComLPWSTRFromString(m_networkNode ?? String.Empty);
         pInterface->m_wszClientNode = LanmeRia.Convert.ComLPWSTRFromString(m_clientNode ?? String.Empty);
         pInterface->m_wszServiceName = LanmeRia.Convert.ComLPWSTRFromString(m_serviceName ?? String.Empty);
         int returnValue = Module1.BrowseConfigureInterfaceConnect(pInterface);
         // On failure the strings are freed and the block deleted, and m_pDataConfiguration stays
         // null, so a later call tries to connect again.
         if (returnValue < 0)
         {
            Module1.BrowseConfigureInterfaceDestruct(pInterface);
            Module1.delete(pInterface);
            return returnValue;
         }
         // The interface is stored only after a connect that did not fail, so a non-null field
         // always means a connected interface.
         m_pDataConfiguration = pInterface;
         return returnValue;
      }

      /// <summary>
      /// Loads the tables of the database and their attribute names once.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe private bool IntializeAttributeBindings(string databaseId)
      {
         // The cache is keyed by database id, so each database is browsed at most once per object.
         // A failed load stores nothing and is tried again on the next call.
         if (m_databaseId2Bindings.ContainsKey(databaseId))
         {
            return true;
         }
         uint count = 0;
         UNB_BROWSE_DATA* pItemData = null;
         UNB_ERROR_INFO error;
         UNB_POSITION position;
         position.Key = Module1.NewRawKey(databaseId, String.Empty, String.Empty);
         int returnValue = BrowseHelper(&position, UNB_BROWSE_TYPE.UNB_TYPE_LEAVES_ONLY, UNB_CACHE_TYPE.UNB_CACHE_ALL, &count, &pItemData, &error);
         // The raw key is freed right after the call, before the result is checked, so both the
         // failure and the success path release it.
         Module1.FreeRawKey(&position.Key);
         if (returnValue < 0)
         {
            return false;
         }
         DatabaseAttributeBindings bindings = new DatabaseAttributeBindings(databaseId);
         // The bindings are built while the browse data is still alive; FreeBrowseData then
         // releases every key, every VARIANT array and the entry array itself.
         bindings.Initialize(count, pItemData);
         Module1.FreeBrowseData(count, pItemData);
         m_databaseId2Bindings[databaseId] = bindings;
         return true;
      }

      /// <summary>
      /// Reads the entries under the key: for a table key, the entries of that table.
      /// </summary>
      unsafe private OperationResult Browse(DataKey dataKey, out List<ExtendedDataObject> extendedDataObjects)
      {
         // The out list is set first, so on every failure path the caller gets an empty list
         // rather than null.
         extendedDataObjects = new List<ExtendedDataObject>();
         dataKey = ToSafeDataKey(dataKey);

         uint count = 0;
         UNB_BROWSE_DATA* pItemData = null;
         UNB_ERROR_INFO error;
         // The error info is cleared before the call, so FromErrorInfo at the end reads defined
         // fields even if the browse writes nothing into it.
         error.hrError = 0;
         error.wszDescription = null;
         UNB_POSITION position;
         position.Key = Module1.NewRawKey(dataKey.DatabaseId, dataKey.TableName, dataKey.Key);
         int returnValue = BrowseHelper(&position, UNB_BROWSE_TYPE.UNB_TYPE_ALL, UNB_CACHE_TYPE.UNB_CACHE_ALL, &count, &pItemData, &error);
         Module1.FreeRawKey(&position.Key);
         if (returnValue < 0)
         {
            return new OperationResult(returnValue);
         }
         // If the database's bindings cannot be loaded, the browse data is freed before returning.
         // unchecked((int)0x80004005) is negative because its high bit is set, so the result reads
         // as a failure.
         if (IntializeAttributeBindings(dataKey) == false)
         {
            Module1.FreeBrowseData(count, pItemData);
            return new OperationResult(unchecked((int)0x80004005));
         }
         for (uint i = 0; i < count; i++)
         {
            // Entries for which CreateExtendedDataObject returns null are skipped, so the list can
            // end up shorter than count.
            ExtendedDataObject extendedDataObject = CreateExtendedDataObject(new DataKey(&pItemData[i].Key), &pItemData[i]);
            if (extendedDataObject != null)
            {
               extendedDataObjects.Add(extendedDataObject);
            }
         }
         Module1.FreeBrowseData(count, pItemData);
         // The final result comes from the error info rather than from returnValue, so a call that
         // did not fail still reports what was written into error.
         return OperationResult.FromErrorInfo(&error);
      }

      /// <summary>
      /// Fills the slot of each handed-on entry in errors from the service's answer, or with the
      /// global failure when the call itself failed.
      /// </summary>
      unsafe private static void FillErrors(List<DataOperationWrapper> wrappers, int returnValue, UNB_ERROR_INFO* pErrors, ref List<OperationResult> errors)
      {
         // wrappers and pErrors run in the same order, so pErrors[i] belongs to wrappers[i], and
         // that wrapper's Index picks the slot; errors must already hold a slot for every Index.
         // Example: wrappers with Index 4 and 7 fill errors[4] from pErrors[0] and errors[7] from
         // pErrors[1].
         for (int i = 0; i < wrappers.Count; i++)
         {
            errors[wrappers[i].Index] = (returnValue < 0 || pErrors == null) ? new OperationResult(returnValue) : OperationResult.FromErrorInfo(&pErrors[i]);
         }
         // FillErrors frees the error array the call returned, so no caller may use pErrors after
         // passing it here.
         if (pErrors != null)
         {
            Module1.CoTaskMemFree(pErrors);
         }
      }

      unsafe private void InsertImpl(DataKey parentDataKey, List<DataOperationWrapper> dataOperationWrappers, ref List<OperationResult> errors)
      {
         // An empty batch returns before any native memory is made or any helper is called, and
         // errors stays untouched.
         uint count = (uint)dataOperationWrappers.Count;
         if (count == 0)
         {
            return;
         }
         parentDataKey = ToSafeDataKey(parentDataKey);
         UNB_POSITION parent;
         parent.Key = Module1.NewRawKey(parentDataKey.DatabaseId, parentDataKey.TableName, parentDataKey.Key);
         // The item arrays live on the stack and are sized by the batch. Only the strings and
         // VARIANT arrays inside them are heap memory, and the loop after the call frees those.
         UNB_ITEM_IDENT* pItems = stackalloc UNB_ITEM_IDENT[(int)count];
         UNB_ITEM_DATA* pItemsData = stackalloc UNB_ITEM_DATA[(int)count];
         for (int i = 0; i < count; i++)
         {
            ExtendedDataObject dataObject = (ExtendedDataObject)dataOperationWrappers[i].Tag;
            pItems[i].Key = Module1.NewRawKey(dataObject.Key.DatabaseId, dataObject.Key.TableName, dataObject.Key.Key);
            ConvertAttributes(dataObject, &pItemsData[i]);
         }

         UNB_ERROR_INFO* pErrors = null;
         UNB_ITEM_PROPERTIES* pProperties = null;
         uint affectedCount = 0;
         UNB_AFFECTED_ITEMS* pAffected = null;
         int returnValue = AddHelper(&parent, count, pItems, pItemsData, &pErrors, &pProperties, &affectedCount, &pAffected);

         for (int i = 0; i < count; i++)
         {
            // The new key is copied back only when the whole call and this one item succeeded.
            // This is how an item added with an empty key gets the key it was given.
            if (returnValue >= 0 && pProperties != null && pErrors[i].hrError >= 0)
            {
               ((ExtendedDataObject)dataOperationWrappers[i].Tag).Key.Key = LanmeRia.Convert.StringFromLPWSTR(pProperties[i].Key.wszKey);
            }
            // The property keys come back from the call and are freed one entry at a time; their
            // array is freed after the loop.
            if (pProperties != null)
            {
               Module1.FreeRawKey(&pProperties[i].Key);
            }
            Module1.FreeRawKey(&pItems[i].Key);
            Module1.FreeItemDataValues(&pItemsData[i]);
         }
         Module1.CoTaskMemFree(pProperties);
         Module1.FreeRawKey(&parent.Key);
         FillErrors(dataOperationWrappers, returnValue, pErrors, ref errors);
      }

      unsafe private void UpdateImpl(List<DataOperationWrapper> dataOperationWrappers, ref List<OperationResult> errors)
      {
         uint count = (uint)dataOperationWrappers.Count;
         if (count == 0)
         {
            return;
         }
         UNB_ITEM_IDENT* pItems = stackalloc UNB_ITEM_IDENT[(int)count];
         UNB_ITEM_ATTRIB* pAttributes = stackalloc UNB_ITEM_ATTRIB[(int)count];
         for (int i = 0; i < count; i++)
         {
            ExtendedDataObject dataObject = (ExtendedDataObject)dataOperationWrappers[i].Tag;
            pItems[i].Key = Module1.NewRawKey(dataObject.Key.DatabaseId, dataObject.Key.TableName, dataObject.Key.Key);
            ConvertAttributes(dataObject, &pAttributes[i]);
         }

         UNB_ERROR_INFO* pErrors = null;
         uint affectedCount = 0;
         UNB_AFFECTED_ITEMS* pAffected = null;
         // Update passes no parent position; each item is addressed by its own full key.
         int returnValue = UpdateHelper(null, count, pItems, pAttributes, &pErrors, &affectedCount, &pAffected);

         for (int i = 0; i < count; i++)
         {
            Module1.FreeRawKey(&pItems[i].Key);
            // Each item's pRemAttributes is a separate block filled by ConvertAttributes. Its
            // values are cleared first, and then the block itself is freed.
            Module1.FreeItemDataValues(pAttributes[i].pRemAttributes);
            Module1.CoTaskMemFree(pAttributes[i].pRemAttributes);
         }
         FillErrors(dataOperationWrappers, returnValue, pErrors, ref errors);
      }

      unsafe private void DeleteImpl(List<DataOperationWrapper> dataOperationWrappers, ref List<OperationResult> errors)
      {
         uint count = (uint)dataOperationWrappers.Count;
         if (count == 0)
         {
            return;
         }
         UNB_ITEM_IDENT* pItems = stackalloc UNB_ITEM_IDENT[(int)count];
         for (int i = 0; i < count; i++)
         {
            // Delete wrappers carry a DataKey in Tag, not the ExtendedDataObject that insert and
            // update wrappers carry.
            DataKey dataKey = (DataKey)dataOperationWrappers[i].Tag;
            pItems[i].Key = Module1.NewRawKey(dataKey.DatabaseId, dataKey.TableName, dataKey.Key);
         }

         UNB_ERROR_INFO* pErrors = null;
         uint affectedCount = 0;
         UNB_AFFECTED_ITEMS* pAffected = null;
         int returnValue = RemoveHelper(null, count, pItems, &pErrors, &affectedCount, &pAffected);

         for (int i = 0; i < count; i++)
         {
            Module1.FreeRawKey(&pItems[i].Key);
         }
         FillErrors(dataOperationWrappers, returnValue, pErrors, ref errors);
      }

      #endregion
   }
}
