using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using LanmeRia;

namespace JalvaVik
{
   /// <summary>
   /// Wrapper to access UNB (Unified Naming Browser) data configuration interface and its full functionality.<br />
   /// This class uses Browse call to navigate through databases and tables. 
   /// Using unique <see cref="DataKey">data keys</see> on different nesting levels <see cref="ExtendedDataObject">data entries</see>are requested from the server. 
   /// New data entries are added to the database by calling the Insert method. The method Delete is used to remove data entries from a database.
   /// </summary>
   public partial class DataConfiguration: IDisposable
   {
      #region Construction / Destruction
    
      /// <summary>
      /// Constructor of the DataConfiguration class.
      /// </summary>
      /// <param name="networkNode">string identifying the system where the service (clientNode) is running. 
      /// If empty the local system (irrespective of any TCP/IP protocol settings) is assumed to host the service.</param>
      /// <param name="clientNode">string identifying the client process where the service resides. Normally an ICP/END application;
      ///  e.g. for file simulation is should be <i>"DravarexSrvLocal"</i> or <i>"DravarexSrvXml"</i> for XML file<br/>
      /// <i><u>Note:</u> case insensitive</i></param>
      /// <param name="serviceName">name of the servport to connect to; connection point for the service manager<br/>
      /// <i>e.g. 'DRAVAREXConfigD', 'DRAVAREXConfigA'</i></param>
      public DataConfiguration(string networkNode, string clientNode, string serviceName)
      {
         // Only the connection parameters are stored here. The native interface is created later,
         // by the helpers, through CreateDataConfiguration before each call.
         m_networkNode = networkNode;
         m_clientNode = clientNode;
         m_serviceName = serviceName;
      }
            
      /// <summary>
      /// Destructor of the DataConfiguration class.
      /// </summary>
      unsafe ~DataConfiguration()
      {
         // This runs only when Dispose was not called, because Dispose suppresses finalization.
         // The null check and the reset to null stop the native object from being released twice.
         if (m_pDataConfiguration != null)
         {
            Module1.BrowseConfigureInterfaceDestruct(m_pDataConfiguration);
            Module1.delete(m_pDataConfiguration);
            m_pDataConfiguration = null;
         }
      }

      /// <summary>
      /// Explicitly perform cleanup of managed and/or unmanaged resources.
      /// </summary>
      /// <param name="disposing">Set to true when called explicitly (e.g. in the Dispose method).
      /// Set to false when called internally by the runtime (i.e. in the finalizer) -- in this case managed resources
      /// do not have to be disposed.</param>
      protected virtual unsafe void Dispose(bool disposing)
      {
         // Both branches release the same native object. The pointer is set back to null each
         // time, so a second Dispose, or the finalizer, finds nothing left to free.
         if (disposing)
         {
            if (m_pDataConfiguration != null)
            {
               Module1.BrowseConfigureInterfaceDestruct(m_pDataConfiguration);
               Module1.delete(m_pDataConfiguration);
               m_pDataConfiguration = null;
            }
         }
         else
         {
            //this line should match code in the destructor
            if (m_pDataConfiguration != null)
            {
               Module1.BrowseConfigureInterfaceDestruct(m_pDataConfiguration);
               Module1.delete(m_pDataConfiguration);
               m_pDataConfiguration = null;
            }
         }
      }

      /// <summary>
      /// Explicitly perform cleanup of managed and/or unmanaged resources.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         // The native object has already been freed at this point, so the finalizer is taken off
         // the queue.
         GC.SuppressFinalize(this);
      }
      
      #endregion


      #region Interface methods

      /// <summary>
      /// Inserts the new data entries, given in <see cref="DataObject">DataObject</see> collection <i>objectsToInsert</i>, 
      /// into the database specified by the <see cref="DataObject">DataObject's</see> parent <see cref="DataKey">data key</see>.<br/>
      /// <i>Note: Insert returns only global error information; for specific information on insert of a data entry in the collection, check out <i>errors</i> collection.</i>  
      /// </summary>
      /// <param name="parentDataKey">parent key of the data objects to insert</param>
      /// <param name="objectsToInsert">new data objects to insert</param>
      /// <param name="errors">list of operation results describing the successful or failed insert operation.<br/>
      /// It has the same amount of elements as the <i>objectsToInsert</i> collection. 
      /// Each element at the same index contains the corresponding result for the <i>objectToInsert</i>. 
      /// If the insert succeeded applicable ServerOperationResult object will have ErrorCode = 0 and ErrorMessage = <b>null</b>.
      /// Otherwise, ErrorCode will have a defined value and ErrorMessage will contain further description of the error.</param>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing global error specific information on the insert operation. 
      /// In case a global error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned:<br /><i>0</i> - Succeeded<br /><i>0x0005</i> - Connection failure<br />
      /// <i>0x0009</i> - Overflow; too many items<br /><i>0x000A</i> - Access denied<br /><i>0x000E</i> - Out of memory<br />
      /// <i>0x0002</i> - Server status failure<br /><i>0x0007</i> - Timeout<br /><i>0x0003</i> - Item ident error<br />
      /// <i>0x0008</i> - Item already exists<br /> <i>0x000B</i> - Invalid security attribute type<br />
      /// <i>0x000C</i> - Invalid operation result type<br /><i>0x0004</i> - Item protected<br /><i>0x0011</i> - Protection failure<br />
      /// <i>0x0010</i> - File full<br /><i>0xFFF6</i> - Insert failure<br /> <i>0xFFFC</i> - Unknown exception/error<br /><br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      public OperationResult Insert(DataKey parentDataKey, List<ExtendedDataObject> objectsToInsert, out List<OperationResult> errors)
      {
         // errors stays null whenever the method returns before the per-entry pass. That happens
         // when bindings cannot be loaded or when the list is empty. A null objectsToInsert throws
         // on Count.
         errors = null;

         // The database id comes from the parent key, not from each entry. An entry of the
         // databases table turns into its own key, as DatabaseIdFromParentKey shows.
         string databaseId = DatabaseIdFromParentKey(parentDataKey);
         // Bindings must be loaded before the per-entry check, because ContainsAttributesBindings
         // only looks them up and never loads them. If loading fails, the whole call fails with a
         // negative HResult and no entry is checked.
         if (IntializeAttributeBindings(databaseId) == false)
         {
            return new OperationResult(unchecked((int)0x80004005));
         }

         int count = objectsToInsert.Count;
         if (count == 0)
         {
            return new OperationResult(0);
         }

         // errors is filled in the same order as objectsToInsert, one slot per entry, so errors[i]
         // always belongs to objectsToInsert[i].
         errors = new List<OperationResult>(count);

         /// check each data object for correctness and set its database id
         List<DataOperationWrapper> dataOperationWrappers = new List<DataOperationWrapper>();
         for (int i = 0; i < count; ++i)
         {
            ExtendedDataObject dataObject = objectsToInsert[i];

            // An entry is sent on only if it has a key and its table has a binding in the target
            // database. Null entries, null keys and unknown tables are rejected right here.
            if (dataObject != null && dataObject.Key != null && ContainsAttributesBindings(databaseId, dataObject.Key.TableName) == true)
            {
               // This overwrites the caller's key with the parent's database id. Any id the caller
               // had set on the entry is ignored and lost.
               dataObject.Key.DatabaseId = databaseId;
               // The wrapper keeps the original index i, which ties the sent entry to its slot in
               // errors. Rejected entries leave gaps in the sequence of wrappers.
               dataOperationWrappers.Add(new DataOperationWrapper(dataObject, i));
               // A null slot marks an entry that passed the check. Rejected entries get a result
               // with a negative HResult instead.
               errors.Add(null);
            }
            else
            {
               OperationResult error = new OperationResult(unchecked((int)0x80070057));
               errors.Add(error);
            }
         }

         // Per-entry outcomes are reported only through errors. The return value below is success
         // even when every entry was rejected.
         InsertImpl(parentDataKey, dataOperationWrappers, ref errors);

         return new OperationResult(0);
      }

      /// <summary>
      /// Updates the data entries, given in <see cref="ExtendedDataObject">ExtendedDataObject</see> collection <i>objectsToUpdate</i>,
      /// in the databases specified by their <see cref="DataKey">data keys</see>.<br/>
      /// <i>Note: Update returns only global error information; for specific information on update of a data entry in the collection, check out <i>errors</i> collection.</i>
      /// </summary>
      /// <param name="objectsToUpdate">data objects to update</param>
      /// <param name="errors">list of operation results describing the successful or failed update operation.<br/>
      /// It has the same amount of elements as the <i>objectsToUpdate</i> collection.</param>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing global error specific information on the update operation.</returns>
      public OperationResult Update(List<ExtendedDataObject> objectsToUpdate, out List<OperationResult> errors)
      {
         // Unlike Insert, each entry carries its own database id, so the entries of one call may
         // span several databases.
         errors = null;

         int count = objectsToUpdate.Count;
         if (count == 0)
         {
            return new OperationResult(0);
         }

         errors = new List<OperationResult>(count);

         /// gather the database ids of all update objects
         Dictionary<string, object> databaseIdSet = new Dictionary<string, object>();
         // First pass: collect each distinct database id once. The dictionary is used only as a
         // set, and its values are always null.
         for (int i = 0; i < count; ++i)
         {
            ExtendedDataObject dataObject;
            dataObject = (ExtendedDataObject)objectsToUpdate[i];

            if (dataObject != null && dataObject.Key != null && !databaseIdSet.ContainsKey(dataObject.Key.DatabaseId))
            {
               databaseIdSet.Add(dataObject.Key.DatabaseId, null);
            }
         }

         /// initialize attribute bindings for all receiced database ids
         foreach (string databaseId in databaseIdSet.Keys)
         {
            IntializeAttributeBindings(databaseId);
         }

         /// check each data object for correctness
         List<DataOperationWrapper> dataOperationWrappers = new List<DataOperationWrapper>();
         for (int i = 0; i < count; ++i)
         {
            ExtendedDataObject dataObject;
            dataObject = (ExtendedDataObject)objectsToUpdate[i];

            // This is the same gate as in Insert, except that the database id is taken from the
            // entry's own key and left unchanged.
            if (dataObject != null && dataObject.Key != null && ContainsAttributesBindings(dataObject.Key.DatabaseId, dataObject.Key.TableName) == true)
            {
               dataOperationWrappers.Add(new DataOperationWrapper(dataObject, i));
               // errors[i] corresponds to objectsToUpdate[i]. null marks an entry that was passed
               // on.
               errors.Add(null);
            }
            else
            {
               OperationResult error = new OperationResult(unchecked((int)0x80070057));
               errors.Add(error);
            }
         }

         // The global result is always success once the list is non-empty. Failures show up only
         // in errors.
         UpdateImpl(dataOperationWrappers, ref errors);

         return new OperationResult(0);
      }

      /// <summary>
      /// Deletes the data entries, given in <see cref="DataKey">DataKey</see> collection <i>dataKeys</i>,
      /// from the database specified by the data key.<br/>
      /// <i>Note: Delete returns only global error information; for specific information on deletion of a data entry in the collection, check out <i>errors</i> collection.</i> 
      /// </summary>
      /// <param name="dataKeys">collection of data keys uniquely specifying data entries 
      /// which need to be deleted from the server</param>
      /// <param name="errors">list of operation results describing the successful or failed delete operation.<br/>
      /// It has the same amount of elements as the <i>dataKeys</i> collection. 
      /// Each element at the same index contains the corresponding result for the <i>dataKeys</i>. 
      /// If the delete succeeded applicable ServerOperationResult object will have ErrorCode = 0 and ErrorMessage = <b>null</b>.
      /// Otherwise, ErrorCode will have a defined value and ErrorMessage will contain further description of the error.</param>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing global error specific information on the delete operation
      /// In case a global error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned:<br /><i>0</i> - Succeeded<br /><i>0x0005</i> - Connection failure<br />
      /// <i>0x0009</i> - Overflow; too many items<br /><i>0x000A</i> - Access denied<br /><i>0x000E</i> - Out of memory<br />
      /// <i>0x0002</i> - Server status failure<br /><i>0x0007</i> - Timeout<br /><i>0x0003</i> - Item ident error<br />
      /// <i>0x0008</i> - Item already exists<br /> <i>0x000B</i> - Invalid security attribute type<br />
      /// <i>0x000C</i> - Invalid operation result type<br /><i>0x0004</i> - Item protected<br /><i>0x0011</i> - Protection failure<br />
      /// <i>0x0010</i> - File full<br /><i>0xFFF6</i> - Insert failure<br /> <i>0xFFFC</i> - Unknown exception/error<br /><br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      public OperationResult Delete(List<DataKey> dataKeys, out List<OperationResult> errors)
      {
         // An empty list returns success with errors left null. A null list throws on Count.
         errors = null;

         int count = dataKeys.Count;
         if (count == 0)
         {
            return new OperationResult(0);
         }

         errors = new List<OperationResult>(count);

         /// check each data object for correctness
         List<DataOperationWrapper> dataOperationWrappers = new List<DataOperationWrapper>();
         // Only null keys are rejected here. Unlike Insert and Update, no bindings are loaded or
         // checked before deleting.
         for (int i = 0; i < count; ++i)
         {
            DataKey dataKey = dataKeys[i];
            if (dataKey != null)
            {
               dataOperationWrappers.Add(new DataOperationWrapper(dataKey, i));
               errors.Add(null);
            }
            else
            {
               OperationResult error = new OperationResult(unchecked((int)0x80070057));
               errors.Add(error);
            }
         }

         DeleteImpl(dataOperationWrappers, ref errors);

         return new OperationResult(0);
      }
      
      /// <summary>
      /// Reads all the data entries from the database.<br />
      /// This method does not contain global error specific information.
      /// </summary>
      /// <param name="databaseId">unique ID of the database</param>
      /// <param name="tableName">name of the table in database</param>
      /// <param name="extendedDataObjects">collection of extended data objects. Each object in the collection consists of a <see cref="DataKey">data key</see>
      /// and a <see typeref="AttributesManager.Attributes">collection of attributes</see>.</param>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing specific error information on the read operation.
      /// In case an error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned:<br /><i>0 or</i> - Succeeded<br /><i>0x0005</i> - Connection failure<br />
      /// <i>0x0009</i> - Too many browse filters<br /><i>0x000D</i> - Access denied<br /><i>0x000E</i> - Out of memory<br />
      /// <i>0x0002</i> - Server status failure<br /><i>0x0007</i> - Timeout<br /><i>0x0003</i> - Item ident error<br />
      /// <i>0x0008</i> - Group not initialised<br /> <i>0x000A</i> - Invalid browse position type<br />
      /// <i>0x000B</i> - Invalid security attribute type<br /><i>0x000C</i> - Invalid browse filter type<br />
      /// <i>0x0004</i> - Invalid attribute ident<br /><i>0x0011</i> - Invalid cache type<br /><i>0x0010</i> - Web error<br />
      /// <i>0x0001</i> - Overflow<br /><i>0xFFFA</i> - Browse failure<br /><i>0xFFFC</i> - Unknown exception/error<br /><br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      public OperationResult ReadAllFromTable(string databaseId, string tableName, out List<ExtendedDataObject> extendedDataObjects)
      {
         // The empty key string addresses the table as a whole rather than a single entry.
         DataKey dataKey = new DataKey(databaseId, tableName, String.Empty);

         return Browse(dataKey, out extendedDataObjects);
      }

      /// <summary>
      /// Method used for adding new database entries.<br/>
      /// </summary>
      /// <param name="name">name of the database that is being added</param>
      /// <param name="fileName">path where database file is located. String object.</param>
      /// <param name="addedConnection">inserted database.</param>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing error specific information about the add operation;
      /// In case an error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned:<br /><i>0 or</i> - Succeeded<br /><i>0x0005</i> - Connection failure<br />
      /// <i>0x0009</i> - Overflow; too many items<br /><i>0x000A</i> - Access denied<br /><i>0x000E</i> - Out of memory<br />
      /// <i>0x0002</i> - Server status failure<br /><i>0x0007</i> - Timeout<br /><i>0x0003</i> - Item ident error<br />
      /// <i>0x0008</i> - Item already exists<br /> <i>0x000B</i> - Invalid security attribute type<br />
      /// <i>0x000C</i> - Invalid operation result type<br /><i>0x0004</i> - Item protected<br /><i>0x0011</i> - Protection failure<br />
      /// <i>0x0010</i> - File full<br /> <i>0xFFF6</i> - Insert failure.<br /><br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      public OperationResult AddDBConnection(string name, string fileName, out DataObject addedConnection)
      {
         OperationResult operationResult;
         List<ExtendedDataObject> insertObjects;
         List<OperationResult> errors = null;

         addedConnection = null;

         // Both name and fileName must be non-empty. Otherwise nothing is sent, and the result has
         // a negative HResult.
         if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(fileName))
         {
            // trim double quotes from the fileName
            char[] charsToTrim = { '\"', ' ' };
            // Double quotes and spaces are stripped from both ends only. For example,
            // "\"C:\\data\\a.mdb\" " becomes C:\data\a.mdb, while quotes inside the path stay.
            fileName = fileName.Trim(charsToTrim);

            // create new database dataobject
            ExtendedDataObject databaseDataObject = new ExtendedDataObject();
            databaseDataObject.Key.TableName = TableDravarexDatabases;
            databaseDataObject.Name = name;
            databaseDataObject.Attributes.SetAttribute(DatabasesFileName, fileName);
            // The extension check ignores case, so both a.MDB and a.mdb set the flag to true. The
            // check runs on the trimmed name, so a trailing quote does not hide the extension.
            databaseDataObject.Attributes.SetAttribute(DatabasesIsMdb, fileName.EndsWith(".mdb", StringComparison.InvariantCultureIgnoreCase));

            insertObjects = new List<ExtendedDataObject>();
            insertObjects.Add(databaseDataObject);

            // insert new database
            errors = null;
            // New databases are inserted below DataKey.Root as entries of the databases table.
            operationResult = Insert(DataKey.Root, insertObjects, out errors);

            // A negative global result comes first. In that case errors may be null, so errors[0]
            // must not be read before this check.
            if (operationResult.HResult < 0)
            {
               return operationResult;
            }
            if (errors[0].HResult < 0)
            {
               return errors[0];
            }

            // The object handed back is the same instance that was inserted. It is set only on
            // success, and stays null on every failure path.
            addedConnection = insertObjects[0];
            return new OperationResult(0);
         }
         return new OperationResult(unchecked((int)0x80070057));
      }

      /// <summary>
      /// Method used for deleting database entries.
      /// </summary>
      /// <param name="connectionToRemove">DataKey of the database to remove</param>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing error specific information about the delete operation;
      /// In case an error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned:<br /><i>0 or</i> - Succeeded<br /><i>0x0005</i> - Connection failure<br />
      /// <i>0x0009</i> - Overflow; too many items<br /><i>0x000A</i> - Access denied<br /><i>0x000E</i> - Out of memory<br />
      /// <i>0x0002</i> - Server status failure<br /><i>0x0007</i> - Timeout<br /><i>0x0003</i> - Item ident error<br />
      /// <i>0x0008</i> - Item already exists<br /> <i>0x000B</i> - Invalid security attribute type<br />
      /// <i>0x000C</i> - Invalid operation result type<br /><i>0x0004</i> - Item protected<br /><i>0x0011</i> - Protection failure<br />
      /// <i>0x0010</i> - File full<br /> <i>0xFFF6</i> - Insert failure.<br /><br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      public OperationResult RemoveDBConnection(DataKey connectionToRemove)
      {
         OperationResult operationResult;
         List<DataKey> keys;
         List<OperationResult> errors = null;

         // Only keys that name an entry of the databases table itself are accepted: an empty
         // DatabaseId and exactly that table name. String.Equals is ordinal, so the table name
         // must match its case.
         if (connectionToRemove != null && String.IsNullOrEmpty(connectionToRemove.DatabaseId) && String.Equals(connectionToRemove.TableName, TableDravarexDatabases))
         {
            keys = new List<DataKey>();
            keys.Add(connectionToRemove);

            errors = null;
            operationResult = Delete(keys, out errors);

            if (operationResult.HResult < 0)
            {
               return operationResult;
            }
            // With a single key, the per-entry result is the real outcome of the removal, so it is
            // returned as it stands.
            return errors[0];
         }
         return new OperationResult(unchecked((int)0x80070057));
      }

      /// <summary>
      /// Method to make a database active.
      /// </summary>
      /// <param name="connectionToMakeActive">DataKey of the database which will become active.</param>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing error specific information about the update operation;
      /// In case an error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned:<br /><i>0 or</i> - Succeeded<br /><i>0x0005</i> - Connection failure<br />
      /// <i>0x0009</i> - Too many items in buffer<br /> <i>0x000A</i> - Access denied<br /><i>0x000E</i> - Out of memory<br />
      /// <i>0x0002</i> - Server status failure<br /> <i>0x0007</i> - Timeout<br /><i>0x0003</i> - Item ident error<br />
      /// <i>0x0008</i> - Item already exists<br /> <i>0x000B</i> - Invalid security attribute type<br />
      /// <i>0x000C</i> - Invalid operation result type<br /> <i>0x0004</i> - Invalid attribute value<br />
      /// <i>0x0012</i> - Invalid enumeration value<br /> <i>0xFFF3</i> - Update failure<br /><br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      public OperationResult MakeDBActive(DataKey connectionToMakeActive)
      {
         OperationResult operationResult;
         List<ExtendedDataObject> updateObjects;
         ExtendedDataObject updateObject;
         List<OperationResult> errors = null;

         // This is the same key rule as in RemoveDBConnection: only entries of the databases
         // table, with an empty DatabaseId.
         if (connectionToMakeActive != null && String.IsNullOrEmpty(connectionToMakeActive.DatabaseId) && String.Equals(connectionToMakeActive.TableName, TableDravarexDatabases))
         {
            updateObjects = new List<ExtendedDataObject>();
            errors = null;

            updateObject = new ExtendedDataObject();
            // The caller's key instance is used directly, not a copy.
            updateObject.Key = connectionToMakeActive;
            updateObject.Attributes.SetAttribute(DatabasesIsActive, true);

            updateObjects.Add(updateObject);

            operationResult = Update(updateObjects, out errors);

            if (operationResult.HResult < 0)
            {
               return operationResult;
            }
            if (errors[0].HResult < 0)
            {
               return errors[0];
            }

            // The flag is read back from the object that was sent. If it is not true after the
            // update, the call is reported as a failure even though the server raised no error.
            if (updateObject.Attributes.GetBooleanAttribute(DatabasesIsActive, false) == false)
            {
               return new OperationResult(unchecked((int)0x80004005));
            }
            return new OperationResult(0);
         }
         return new OperationResult(unchecked((int)0x80070057));
      }
      #endregion
      
      #region Properties

      /// <summary>
      /// <b>Diagnostic property</b>. Used to get the service name.
      /// </summary>
      public string ConfigIdent
      {
         get { return m_serviceName; }
      }

      /// <summary>
      /// <b>Diagnostic property</b>. Used to get the network node where the server service is running.
      /// </summary>
      public string NetworkNode
      {
         get { return m_networkNode; }
      }
 
      #endregion
            

      #region Helper methods

      /// <summary>
      /// Helper method used to make a call to the Browse method.
      /// If the call to Browse method fails, the method will disconnect and reconnect to the server,
      /// and reissue the Browse call
      /// </summary>
      /// <param name="pBrowsePosition">this parameter is normally NULL, because CLIENT_DATA element is used to 
      /// navigate through datatables, that is CLIENT_DATA + string parameter which is passed,
      /// e.g. CLIENT_DATA or CLIENT_DATA.Notes, other parameters can look like ROOT_DATA, CLIENT_ATTRIBUTES...</param>
      /// <param name="iFilter">defines which types of items to retrieve. This parameter has the following purpose
      /// if set to UNB_TYPE_ALL then all the children's type will be returned
      /// UNB_TYPE_BRANCHES_ONLY will retrieve only branch items (datatabes - they have children)
      /// UNB_TYPE_LEAVES_ONLY will retrieve only leaf items (database tables - they don't have children);
      /// simply said during UNB_TYPE_BRANCHES_ONLY we will see only database names and in UNB_TYPE_LEAVES_ONLY we will
      /// see only table names
      /// </param>
      /// <param name="iCache">this parameter defines should items be retrieved from the cache, 
      /// if set to UNB_CACHE_ALL then all items will be retrieved from the cache
      /// if set to UNB_CACHE_SMALL_BROWSE then item attributes will not be requested from the cache.</param>
      /// <param name="pdwCount">returns the number of items written into the buffer of
      /// (len: pdwCount * sizeof(UNB_BROWSE_DATA)).</param>
      /// <param name="ppItemData">retrieved items that match the browse filter.</param>
      /// <param name="pError">error information describing the failed operation</param>
      /// <returns>status return value. It is a combination of USR_SS_Status, USR_Result, USR_Action.</returns>
      unsafe private int BrowseHelper(UNB_POSITION* pBrowsePosition, UNB_BROWSE_TYPE iFilter, UNB_CACHE_TYPE iCache, uint* pdwCount, UNB_BROWSE_DATA** ppItemData, UNB_ERROR_INFO* pError)
      {
         // The status is held in bits 16 to 28 of the return value. For example, 0x80050000 >> 16
         // gives 0xFFFF8005, and masking with 0x1FFF leaves 0x0005.
         int status = 1;
         int returnValue;
         bool firstRun = true;

         // If the interface cannot be created, the browse is never tried, and the creation result
         // is returned instead.
         returnValue = CreateDataConfiguration();
         if (returnValue >= 0)
         {
            do
            {
               returnValue = Module1.BrowseConfigureInterfaceBrowse(m_pDataConfiguration, pBrowsePosition, iFilter, iCache, pdwCount, ppItemData, pError);
              
               status = ((returnValue >> 0x10) & 0x1FFF);
               // Only the two connection statuses trigger a retry. Every other result, success or
               // failure, leaves the loop at once.
               if (((UNB_STATUS)status != UNB_STATUS.USR_SS_CONNECT_FAILURE) && ((UNB_STATUS)status != UNB_STATUS.USR_SS_NOT_INITIALISED))
               {
                  break;
               }

               // The broken interface is always released. On the second failure this leaves no
               // interface behind, and the next call creates a new one.
               DestroyDataConfiguration();
               
               // There is at most one reconnect. A second connection failure returns the browse
               // status without trying again.
               if (firstRun == false)
               {
                  break;
               }               

               CreateDataConfiguration();
               // Clearing the flag before reconnecting makes the next connection failure final.
               firstRun = false;
               // If reconnecting fails, the value is negative. That ends the loop, and the
               // creation result is returned instead of the browse status.
               returnValue = CreateDataConfiguration();
            } while (returnValue >= 0);
         }

         return returnValue;
      }

      /// <summary>
      /// Helper method used to make a call to the Add method.
      /// If the call to Add method fails, the method will disconnect and reconnect to the server,
      /// and reissue the Add call
      /// </summary>
      /// <param name="pParentBrowsePosition">since Add isn't only datatable related
      /// this parameter defines the ROOT point of inserting there can be 3 possibilities as follows
      /// ROOT_DATA - inserting a new datatable,
      /// CLIENT_DATA - inserting new datatable items,
      /// CLIENT_ATTRIBUTES - inserting new user attributes
      /// </param>
      /// <param name="dwCount">number of items to store</param>
      /// <param name="pItems">array of UNB_ITEM_IDENT </param>
      /// <param name="pItemsData">array of UNB_ITEM_DATA with modified  field</param>
      /// <param name="ppError">operation errors if any</param>
      /// <param name="ppItemProperties">properties of the items added too</param>
      /// <param name="pdwAffectedCount">count of other items affected by the insert</param>
      /// <param name="ppAffectedItems">other thems affected too, by the insert</param>
      /// <returns>status return value. It is a combination of <see cref="UNB_STATUS">USR_SS_Status</see>, <see cref="UNB_RESULT">USR_Result</see>,
      /// <see cref="UNB_ACTION">USR_Action</see></returns>
      unsafe private int AddHelper(UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ITEM_DATA* pItemsData, UNB_ERROR_INFO** ppError, UNB_ITEM_PROPERTIES** ppItemProperties, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems)
      {
         int returnValue;
         bool firstRun = true;
         
         returnValue = CreateDataConfiguration();
         if (returnValue >= 0)
         {
            do
            {
               returnValue = Module1.BrowseConfigureInterfaceAdd(m_pDataConfiguration, pParentBrowsePosition, dwCount, pItems, pItemsData, ppError, ppItemProperties, pdwAffectedCount, ppAffectedItems);
               // This uses the same status test as the other helpers, kept in IsConnectionFailure,
               // with the same limit of a single reconnect.
               if (IsConnectionFailure(returnValue) != 0)
               {
                  DestroyDataConfiguration();
                  if (firstRun == false)
                  {
                     break;
                  }
                  CreateDataConfiguration();
                  firstRun = false;
                  // A failed reconnect ends the loop with the creation result in returnValue.
                  returnValue = CreateDataConfiguration();
               }
               else
               {
                  break;
               }
            } while (returnValue >= 0);
         }

         return returnValue;
      }

      /// <summary>
      /// Helper method used to make a call to the Delete method.
      /// If the call to Delete method fails, the method will disconnect and reconnect to the server,
      /// and reissue the Delete call
      /// </summary>
      /// <param name="pParentBrowsePosition">since Remove isn't only datatable related
      /// this parameter defines the ROOT point of deleting there can be 3 possibilities as follows
      /// ROOT_DATA - removinging a<b> datatable</b>,
      /// CLIENT_DATA - removing 1 to N <b>items in datatable</b>,
      /// CLIENT_ATTRIBUTES - removing <b>user attributes</b>
      /// </param>
      /// <param name="dwCount">number of items we remove from the datatable</param>
      /// <param name="pItems">array of UNB_ITEM_IDENT array of items to remove</param>
      /// <param name="ppError">array of UNB_ITEM_ERROR - error that occured removing these items</param>
      /// <param name="pdwAffectedCount">final count of affected items</param>
      /// <param name="ppAffectedItems">number of affected items</param>
      /// <returns>status return value. It is a combination of <see cref="UNB_STATUS">USR_SS_Status</see>, <see cref="UNB_RESULT">USR_Result</see>,
      /// <see cref="UNB_ACTION">USR_Action</see></returns>
      unsafe private int RemoveHelper(UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ERROR_INFO** ppError, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems)
      {
         int status = 1;
         int returnValue;
         bool firstRun = true;

         returnValue = CreateDataConfiguration();
         if (returnValue >= 0)
         {
            do
            {
               returnValue = Module1.BrowseConfigureInterfaceRemove(m_pDataConfiguration, pParentBrowsePosition, dwCount, pItems, ppError, pdwAffectedCount, ppAffectedItems);
              
               // The status is extracted the same way as in BrowseHelper: bits 16 to 28 of the
               // return value.
               status = ((returnValue >> 0x10) & 0x1FFF);
                if (((UNB_STATUS)status != UNB_STATUS.USR_SS_CONNECT_FAILURE) && ((UNB_STATUS)status != UNB_STATUS.USR_SS_NOT_INITIALISED))
                {
                  break;
                }

               DestroyDataConfiguration();                              
               // There is only one reconnect per call. After a second connection failure the
               // remove status is returned.
               if (firstRun == false)
               {
                  break;
               }
               CreateDataConfiguration();
               firstRun = false;
               // A negative creation result here ends the loop and replaces the remove status.
               returnValue = CreateDataConfiguration();
            } while (returnValue >= 0);
         }

         return returnValue;
      }

      /// <summary>
      /// Helper method used to make a call to the Update method.
      /// If the call to Update method fails, the method will disconnect and reconnect to the server,
      /// and reissue the Update call
      /// </summary>
      /// <param name="pParentBrowsePosition">the ROOT point of updateding there can be 3 possibilities as follows
      /// ROOT_DATA - if updateding datatable user attribibutes or datatable properties (like description..),
      /// CLIENT_DATA - updateding datatable items,
      /// CLIENT_ATTRIBUTES - updateding user attribibutes
      /// </param>
      /// <param name="dwCount">number of items we updated from the datatable</param>
      /// <param name="pItems">array of UNB_ITEM_IDENT array of items to updateded</param>
      /// <param name="pAttributes">array of UNB_ITEM_ATTRIB array of items attributes</param>
      /// <param name="ppError">array of UNB_ITEM_ERROR - error that occured updating these items</param>
      /// <param name="pdwAffectedCount">final count of affected items</param>
      /// <param name="ppAffectedItems">number of affected items</param>
      /// <returns>status return value. It is a combination of <see cref="UNB_STATUS"/> USR_SS_Status, <see cref="UNB_RESULT"/> USR_Result,
      /// <see cref="UNB_ACTION"/> USR_Action</returns>
      unsafe private int UpdateHelper(UNB_POSITION* pParentBrowsePosition, uint dwCount, UNB_ITEM_IDENT* pItems, UNB_ITEM_ATTRIB* pAttributes, UNB_ERROR_INFO** ppError, uint* pdwAffectedCount, UNB_AFFECTED_ITEMS** ppAffectedItems)
      {
         int status = 1;
         int returnValue;
         bool firstRun = true;

         returnValue = CreateDataConfiguration();
         if (returnValue >= 0)
         {
            do
            {
               returnValue = Module1.BrowseConfigureInterfaceUpdate(m_pDataConfiguration, pParentBrowsePosition, dwCount, pItems, pAttributes, ppError, pdwAffectedCount, ppAffectedItems);
               
               // The status sits in bits 16 to 28, extracted as in BrowseHelper.
               status = ((returnValue >> 0x10) & 0x1FFF);
               if (((UNB_STATUS)status != UNB_STATUS.USR_SS_CONNECT_FAILURE) && ((UNB_STATUS)status != UNB_STATUS.USR_SS_NOT_INITIALISED))
                {
                  break;
                }
               
               DestroyDataConfiguration();                              
               
               // A second connection failure is final, and the update status is returned.
               if (firstRun == false)
               {
                  break;
               }

               CreateDataConfiguration();
               firstRun = false;
               // If reconnecting fails, the creation result is returned instead of the update
               // status.
               returnValue = CreateDataConfiguration();
            } while (returnValue >= 0);
         }

         return returnValue;
      }

      /// <summary>
      /// Helper method used to make a call to the CustomAction method.
      /// If the call to CustomAction method fails, the method will disconnect and reconnect to the server,
      /// and reissue the CustomAction call
      /// </summary>
      /// <param name="szXMLRequest">XML request</param>
      /// <param name="pszXMLResponse">receives the XML response</param>
      /// <returns>status return value. It is a combination of <see cref="UNB_STATUS">USR_SS_Status</see>, <see cref="UNB_RESULT">USR_Result</see>,
      /// <see cref="UNB_ACTION">USR_Action</see></returns>
      unsafe private int CustomActionHelper(UInt16* szXMLRequest, UInt16** pszXMLResponse)
      {
         int status = 1;
         int returnValue;
         bool firstRun = true;

         returnValue = CreateDataConfiguration();
         if (returnValue >= 0)
         {
            do
            {
               returnValue = Module1.BrowseConfigureInterfaceCustomAction(m_pDataConfiguration, szXMLRequest, pszXMLResponse);
               // The status sits in bits 16 to 28 of the result, as in the other helpers.
               status = ((returnValue >> 0x10) & 0x1FFF);
               if (((UNB_STATUS)status != UNB_STATUS.USR_SS_CONNECT_FAILURE) && ((UNB_STATUS)status != UNB_STATUS.USR_SS_NOT_INITIALISED))
               {
                  break;
               }
               
               DestroyDataConfiguration();
               // There is only one reconnect for a custom action. A second connection failure
               // returns its status.
               if (firstRun == false)
               {
                  break;
               }

               CreateDataConfiguration();
               firstRun = false;
               // A negative creation result here ends the loop and is returned.
               returnValue = CreateDataConfiguration();
            } while (returnValue >= 0);
         }

         return returnValue;         
      }
      
      /// <summary>
      /// Tests if passed hexadecimal number equals to USR_SS_CONNECT_FAILURE or USR_SS_NOT_INITIALISED (status of the service),
      /// which will cause the disconnection.
      /// </summary>
      /// <param name="hr">reposnse from the servport</param>
      /// <returns>1 if disconnection should be done, or 0 if not</returns>
      static private int IsConnectionFailure(int hr)
      {
         UNB_STATUS status;
         int returnValue;

         // The mask keeps 13 bits. For example, hr = 0x80070000 gives (0xFFFF8007 & 0x1FFF) =
         // 0x0007.
         status = (UNB_STATUS)((hr >> 0x10) & 0x1FFF);

         if ((status != UNB_STATUS.USR_SS_CONNECT_FAILURE) && (status != UNB_STATUS.USR_SS_NOT_INITIALISED))
         {
            returnValue = 0;
         }
         else
         {
            returnValue = 1;
         }
         return returnValue;
      }      

      /// <summary>
      /// Destroys the created data configuration interface.
      /// </summary>
      unsafe private void DestroyDataConfiguration()
      {
         // Safe to call repeatedly: the pointer is reset so that the next helper call creates a
         // new interface.
         if (m_pDataConfiguration != null)
         {
            Module1.BrowseConfigureInterfaceDestruct(m_pDataConfiguration);
            Module1.delete(m_pDataConfiguration);
            m_pDataConfiguration = null;
         }
      }

      /// <summary>
      /// Creates an object of type ExtendedDataObject from the given UNB_BROWSE_DATA object, and passed DataKey.
      /// </summary>
      /// <param name="dataKey">DataKey</param>
      /// <param name="rItemData">UNB_BROWSE_DATA</param>
      /// <returns><i>ExtendedDataObject</i> with new  data of type UNB_BROWSE_DATA, or <b>null</b> if the attributes could not be converted</returns>
      unsafe private ExtendedDataObject CreateExtendedDataObject(DataKey dataKey, UNB_BROWSE_DATA* rItemData)
      {
         ExtendedDataObject extendedDataObject;
         AttributesManager attributesManager;
         AttributeBindings attributeBindings = null;

         // Without bindings for the key's database and table, no object is built. The caller gets
         // null and must handle it.
         if (TryGetAttributesBindings(dataKey, ref attributeBindings))
         {
            attributesManager = new AttributesManager();

            if (attributeBindings.UnbAttributes2Attributes(&(rItemData->RemItemData), attributesManager) == false)
            {
               return null;
            }
         }
         else
         {
            return null;
         }

         // Only bit 0 of IsFolder is used. For example, a value of 3 counts as a folder and a
         // value of 2 does not.
         extendedDataObject = new ExtendedDataObject(dataKey, ((rItemData->IsFolder & 1) != 0));

         if(extendedDataObject != null)
         {
            extendedDataObject.Initialize(attributesManager);
         }
        
         return extendedDataObject;
      }

      unsafe private DataObject CreateDataObject(DataKey dataKey, UNB_BROWSE_DATA* rItemData)
      {
         DataObject dataObject;
         AttributesManager attributesManager;
         AttributeBindings attributeBindings = null;

         // This follows the same rules as CreateExtendedDataObject, but builds a plain DataObject.
         // null is returned when bindings are missing or conversion fails.
         if (TryGetAttributesBindings(dataKey, ref attributeBindings))
         {
            attributesManager = new AttributesManager();

            if (attributeBindings.UnbAttributes2Attributes(&(rItemData->RemItemData), attributesManager) == false)
            {
               return null;
            }
         }
         else
         {
            return null;
         }

         // Only bit 0 of IsFolder decides whether the entry is a folder.
         dataObject = new DataObject(dataKey, ((rItemData->IsFolder & 1) != 0));

         if (dataObject != null)
         {
            dataObject.Initialize(attributesManager);
         }

         return dataObject;
      }
      /// <summary>
      /// Converts attributes of the ExtendedDataObject to the UNB item attributes.
      /// </summary>
      /// <param name="dataObject">ExtendedDataObject</param>
      /// <param name="rItemAttrib">UNB_ITEM_ATTRIB</param>
      /// <exception cref="OutOfMemoryException">thrown if the item data could not be allocated</exception>
      /// <exception cref="ArgumentException">thrown if dataObject couldn't be found in the map</exception>
      unsafe private void ConvertAttributes(ExtendedDataObject dataObject, UNB_ITEM_ATTRIB* rItemAttrib)
      {
         void* pMemory;

         // The block comes from the COM task allocator and is not freed here. Whatever consumes
         // rItemAttrib owns it afterwards.
         pMemory = Module1.CoTaskMemAlloc((uint)sizeof(UNB_ITEM_DATA));
         // The pointer is stored before the null check. On failure the caller's structure holds
         // null rather than a stale value.
         rItemAttrib->pRemAttributes = (UNB_ITEM_DATA*)pMemory;

         if (pMemory == null)
         {
            throw new OutOfMemoryException();
         }

         *((int*)((byte*)pMemory + 8)) = 0;

         // The nested data is filled in place, inside the block just allocated.
         ConvertAttributes(dataObject, (UNB_ITEM_DATA*)rItemAttrib->pRemAttributes);

      }

      /// <summary>
      /// Converts the data object to the UNB_ITEM_DATA structure.
      /// </summary>
      /// <param name="dataObject">ExtendedDataObject</param>
      /// <param name="rItemData">UNB_ITEM_DATA</param>
      /// <exception cref="ArgumentException">thrown if dataObject couldn't be found in the map</exception>
      unsafe private void ConvertAttributes(ExtendedDataObject dataObject, UNB_ITEM_DATA* rItemData)
      {
         AttributeBindings attributeBindings = null;

         // A key whose database or table has no loaded bindings cannot be converted, so this
         // throws rather than sending partial data.
         if (TryGetAttributesBindings(dataObject.Key, ref attributeBindings) == false)
         {
            throw new ArgumentException("Invalid item type");
         }
         if (dataObject.Attributes != null)
         {
            // Name and Description are copied into the attributes only when set. A null leaves any
            // existing attribute value in place.
            if (dataObject.Name != null)
            {
               dataObject.Attributes.SetAttribute(AttributeNames.Name, dataObject.Name);               
            }

            // The sequence number is always written, and it overwrites any Sequence value already
            // present in the attributes.
            dataObject.Attributes.SetAttribute(AttributeNames.Sequence, dataObject.ModifiedSeqNumber);

            if (dataObject.Description != null)
            {
               dataObject.Attributes.SetAttribute(AttributeNames.Description, dataObject.Description);               
            }
           
         }
         attributeBindings.Attributes2UnbAttributes(dataObject.Attributes, rItemData);
  
      }

      /// <summary>
      /// Tries to initialize attribute bindings with the given string. If the passed argument is NULL, initializes
      /// default attribute bindings.
      /// </summary>
      /// <param name="dataKey">DataKey object</param>
      /// <returns><i>true</i> if the AttributeBindings are successfully loaded, <i>false</i> otherwise</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      private bool IntializeAttributeBindings(DataKey dataKey)
      {
         // A null key is treated as a key with an empty database id.
         if (dataKey == null)
         {
            return IntializeAttributeBindings(String.Empty);
         }
         return IntializeAttributeBindings(dataKey.DatabaseId);
         
      }

      /// <summary>
      /// Performs test if the AttributeBindings contains binding for the table denoted by <b>tableName</b>,
      /// in the database <b>databaseId</b>
      /// </summary>
      /// <param name="databaseId">string </param>
      /// <param name="tableName">string</param>
      /// <returns><i>true</i> if the AttributeBindings contain binding for the table,<i>false</i> otherwise</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      private bool ContainsAttributesBindings(string databaseId, string tableName)
      {
         DatabaseAttributeBindings bindings = null;
         // The lookup only reads the dictionary. Bindings must already have been loaded by
         // IntializeAttributeBindings, or the check fails. A null databaseId throws, because
         // Dictionary keys cannot be null.
         if (!m_databaseId2Bindings.TryGetValue(databaseId, out bindings))
         {
            return false;
         }
         return bindings.ContainsAttributeBindings(tableName);
      }

      /// <summary>
      /// Performs test if AttributeBindings contains binding for the table denoted by <i><b>dataKey</b></i>, 
      /// in the database <i><b>databaseId</b></i>.<br />
      /// If the binding exists it is written in the parameter <i><b>attributeBindings</b></i>
      /// </summary>
      /// <param name="dataKey">DataKey</param>
      /// <param name="attributeBindings">AttributeBindings</param>
      /// <returns><i>true</i> if the AttributeBindings contain binding for the table,<i>false</i> otherwise</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      private bool TryGetAttributesBindings(DataKey dataKey, ref AttributeBindings attributeBindings)
      {
         // A null key simply reports no bindings rather than throwing.
         if (dataKey == null)
         {
            return false;
         }
         
         string tableName = dataKey.TableName;
         string databaseId = dataKey.DatabaseId;
         DatabaseAttributeBindings bindings = null;

         // A missing database and a missing table both give false, so callers cannot tell the two
         // cases apart.
         if (!m_databaseId2Bindings.TryGetValue(databaseId, out bindings))
         {
            return false;
         }
         return bindings.TryGetAttributeBindings(tableName, ref attributeBindings);
      }

      /// <summary>
      /// Performs test if AttributeBindings contains binding for the table denoted by a <b>tableName</b>, 
      /// in the database <b>databaseId</b>.<br />
      /// If the binding exists it is written in the parameter <i><b>attributeBindings</b></i>
      /// </summary>
      /// <param name="databaseId">string</param>
      /// <param name="tableName">string</param>
      /// <param name="attributeBindings">AttributeBindings</param>
      /// <returns><i>true</i> if the AttributeBindings contain binding for the table,<i>false</i> otherwise</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      private bool TryGetAttributesBindings(string databaseId, string tableName, ref AttributeBindings attributeBindings)
      {
         DatabaseAttributeBindings bindings = null;

         if (!m_databaseId2Bindings.TryGetValue(databaseId, out bindings))
         {
            return false;
         }
         return bindings.TryGetAttributeBindings(tableName, ref attributeBindings);
      }
      [return: MarshalAs(UnmanagedType.U1)]
      unsafe private bool TryCreateAttributesManager(DataKey dataKey, UNB_BROWSE_DATA* rItemData, ref AttributesManager attributeManager)
      {
         // The out value is reset first, so it is null whenever no bindings exist.
         attributeManager = null;

         AttributesManager attributesManager;
         AttributeBindings attributeBindings = null;

         if (TryGetAttributesBindings(dataKey, ref attributeBindings))
         {
            attributesManager = new AttributesManager();
            // The manager is handed out before conversion. When conversion returns false, the
            // caller still receives a partly filled manager.
            attributeManager = attributesManager;

            return attributeBindings.UnbAttributes2Attributes(&(rItemData->RemItemData), attributesManager);
         }
         return false;
      }

      /// <summary>
      /// Determines the database identificator from the parent datakey. For a database entry its key is the database id.
      /// </summary>
      /// <param name="parentKey">DataKey</param>
      /// <returns>string whit the database id</returns>
      private string DatabaseIdFromParentKey(DataKey parentKey)
      {
         // A null parent gives an empty database id, the same one IntializeAttributeBindings uses
         // for a null key.
         if (parentKey == null)
         {
            return String.Empty;
         }
         // An entry of the databases table has no DatabaseId of its own; its Key is the database
         // id. For example, a parent ("", TableDravarexDatabases, "Db1") gives "Db1".
         if (String.IsNullOrEmpty(parentKey.DatabaseId) && parentKey.TableName == TableDravarexDatabases)
         {
            return parentKey.Key;
         }
         return parentKey.DatabaseId;
      }

      /// <summary>
      /// Checks if the passed DataKey is NULL. If so, returns the empty DataKey.
      /// </summary>
      /// <param name="dataKey">DataKey</param>
      /// <returns>DataKey</returns>
      private DataKey ToSafeDataKey(DataKey dataKey)
      {
         DataKey safeDataKey = dataKey;
         // Callers always receive a usable key. A null argument becomes a new, default DataKey.
         if (dataKey == null)
         {
            safeDataKey = new DataKey();
         }

         return safeDataKey;
      }
      #endregion

      #region Data members

      /// <summary>
      /// Pointer to the native data configuration interface.
      /// See CreateDataConfiguration
      /// </summary>
      private unsafe CBrowseConfigureInterface* m_pDataConfiguration;

      /// <summary>
      /// Bindings are kept per database id and are shared by all operations on this instance.
      /// </summary>
      private Dictionary<string, DatabaseAttributeBindings> m_databaseId2Bindings = new Dictionary<string, DatabaseAttributeBindings>();
      private string m_networkNode;
      private string m_clientNode;
      private string m_serviceName;

      private static string TableDravarexDatabases = "DravarexDatabases";
      private static string DatabasesName = "Name";
      private static string DatabasesFileName = "FileName";
      private static string DatabasesIsMdb = "IsMdb";
      private static string DatabasesIsActive = "IsActive";

      #endregion
   }
}
