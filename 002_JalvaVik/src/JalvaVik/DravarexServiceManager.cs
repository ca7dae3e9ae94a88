using System;
using System.Runtime.InteropServices;

using LanmeRia;

namespace JalvaVik
{ 
   /// <summary>
   /// Class used to start or stop UNB data configuration service.
   /// </summary>
   public partial class DravarexServiceManager: IDisposable
   {
      #region Construction / Destruction

      /// <summary>
      /// Constructor of the DravarexServiceManager class.
      /// </summary>
      /// <param name="networkNode">string identifying the system where the service is running.
      /// If empty the local system (irrespective of any TCP/IP protocol settings) is assumed to host the service.</param>
      /// <param name="serviceName">name of the servport to connect to; connection point for the service manager<br/>
      /// Example: <i>'DravarexCom', 'DravarexDA'</i></param>
      /// <exception cref="Exception">Generic exception is thrown if loading of UNB data configuration service fails. 
      /// Verify if the servport exists. Try with Ugm to check whether the servport is functional.</exception>
      public DravarexServiceManager(string networkNode, string serviceName)
      {
        // The native manager is created right away. Start and Stop work only while
        // m_pServiceManagerImpl is set.
        Create(networkNode, serviceName);
      }

      /// <summary>
      /// Destructor of the DravarexServiceManager class.
      /// </summary>
      unsafe ~DravarexServiceManager()
      {
         // This is reached only when Dispose was not called. The native object is destroyed before
         // its memory is deleted, and the pointer is reset in both cases.
         if (m_pServiceManagerImpl != null)
         {
            Module1.ServiceManagerImplDestruct(m_pServiceManagerImpl);
            Module1.delete(m_pServiceManagerImpl);
         }
         m_pServiceManagerImpl = null;
      }

      /// <summary>
      /// Explicitly perform cleanup of managed and/or unmanaged resources.
      /// </summary>
      /// <param name="disposing">Set to true when called explicitly (e.g. in the Dispose method).
      /// Set to false when called internally by the runtime (i.e. in the finalizer) -- in this case managed resources
      /// do not have to be disposed.</param>
      protected virtual unsafe void Dispose(bool disposing)
      {
         // Both paths release the native manager the same way, and setting it to null makes
         // repeated calls harmless.
         if (disposing)
         {
            if (m_pServiceManagerImpl != null)
            {
               Module1.ServiceManagerImplDestruct(m_pServiceManagerImpl);
               Module1.delete(m_pServiceManagerImpl);
            }
            m_pServiceManagerImpl = null;
         }
         else
         {
            //this line should match the code in the destructor
            if (m_pServiceManagerImpl != null)
            {
               Module1.ServiceManagerImplDestruct(m_pServiceManagerImpl);
               Module1.delete(m_pServiceManagerImpl);
            }
            m_pServiceManagerImpl = null;
         }
      }

      /// <summary>
      /// Explicitly perform cleanup of managed and/or unmanaged resources.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         // The native manager has already been released, so the finalizer has nothing left to do.
         GC.SuppressFinalize(this);
      }

      #endregion
      

      #region Interface methods

      /// <summary>
      /// Starts the UNB service.
      /// </summary>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing error specific information about the start operation.<br />
      /// In case an error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned :<br /><i>0 or</i> - Succeeded<br /><i>0x0005</i> - Connection failure
      /// <br /><i>0x0002</i> - Server status failure<br /> <i>0x0007</i> - Timeout<br /><i>0xFFF9</i> - Request denied<br />
      /// <i>0xFF01</i> - Unexpected error<br /> <i>0xFF02</i> - Unexpected spontaneous connection request<br />
      /// <i>0xFFFB</i> - Too many simultaneous connections<br /> <i>0xFFFC</i> - Unknown exception/error<br /> <br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      unsafe public OperationResult Start()
      {
         CDravarexServiceManagerImpl *pImpl;
         pImpl = m_pServiceManagerImpl;
         // After Dispose or Destroy the pointer is null. Start then returns a negative HResult
         // instead of touching freed memory.
         if (pImpl == null)
         {
            return new OperationResult(unchecked((int)0x80004005));
         }
         // The native status code is passed through unchanged.
         return new OperationResult(Module1.ServiceManagerImplStart((CDravarexServiceManagerImpl*)pImpl));
      }

      /// <summary>
      /// Stops the UNB service.
      /// </summary>
      /// <returns><see cref="OperationResult">OperationResult</see> object containing error specific information about the stop operation.<br />
      /// In case an error occurs while executing the operation the applicable error code will be returned as a part of the OperationResult object, 
      /// together with the error description.</returns>
      /// <remarks>
      /// Following error codes may be returned :<br /><i>0 or</i> - Succeeded<br /><i>0x0005</i> - Connection failure
      /// <br /><i>0x0002</i> - Server status failure<br /> <i>0x0007</i> - Timeout<br /><i>0xFFF9</i> - Request denied<br />
      /// <i>0xFF01</i> - Unexpected error<br /> <i>0xFF02</i> - Unexpected spontaneous connection request<br />
      /// <i>0xFFFB</i> - Too many simultaneous connections<br /> <i>0xFFFC</i> - Unknown exception/error<br /> <br />
      /// Note: <i>El_Server.Logger</i> class provides easier error resolving.
      /// </remarks>
      unsafe public OperationResult Stop()
      {
         CDravarexServiceManagerImpl* pImpl;
         pImpl = m_pServiceManagerImpl;
         // This is the same guard as in Start: once the manager has been released, Stop fails with
         // a negative HResult.
         if (pImpl == null)
         {
            return new OperationResult(unchecked((int)0x80004005));
         }
         return new OperationResult(Module1.ServiceManagerImplStop((CDravarexServiceManagerImpl*)pImpl));
      }
      #endregion

      #region Helper methods
      
      /// <summary>
      /// Frees the memory pointed to by m_pServiceManagerImpl.
      /// </summary>
      unsafe private void Destroy()
      {
         // The native destruct call must come before delete. The pointer is cleared afterwards, so
         // a later Dispose or the finalizer will skip it.
         if (m_pServiceManagerImpl!= null)
         {
            Module1.ServiceManagerImplDestruct(m_pServiceManagerImpl);
            Module1.delete(m_pServiceManagerImpl);
         }
         m_pServiceManagerImpl = null;
      }
      #endregion

      #region Data members

      private unsafe CDravarexServiceManagerImpl* m_pServiceManagerImpl;

      #endregion
   }
}
