/*
 * Checks that ConfigurationService knows the servport, then allocates the native manager block. It
 * stores COM-allocated copies of the node and servport names, which ServiceManagerImplStart and
 * ServiceManagerImplStop read and ServiceManagerImplDestruct frees.
 */
using System;

using UnbServices;

namespace JalvaVik
{
   public partial class DravarexServiceManager
   {
      /// <summary>
      /// Creates the native manager for the servport.
      /// </summary>
      /// <exception cref="Exception">the servport cannot be loaded.</exception>
      unsafe private void Create(string networkNode, string serviceName)
      {
         if (!ConfigurationService.IsKnown(serviceName))
         {
            throw new Exception("Loading of UNB data configuration service failed: unknown servport '" + serviceName + "'.");
         }
         CDravarexServiceManagerImpl* pImpl = (CDravarexServiceManagerImpl*)Module1.@new((uint)sizeof(CDravarexServiceManagerImpl));
         if (pImpl == null)
         {
            throw new OutOfMemoryException();
         }
         // A null network node becomes an empty string; the servport name needs no such guard
         // because it has already passed IsKnown.
         pImpl->m_wszNetworkNode = LanmeRia.Convert.ComLPWSTRFromString(networkNode ?? String.Empty);
         pImpl->m_wszServiceName = LanmeRia.Convert.ComLPWSTRFromString(serviceName);
         m_pServiceManagerImpl = pImpl;
      }
   }
}
