/*
 * Wraps a native security client pointer behind a lock, exposing its timeout in seconds, an item
 * existence check and a change event. FireOnSecurityChange rewrites incoming updates before
 * handlers see them: an Action update carries a numeric item that is expanded into one update per
 * mapped item string, and other updates pass through unchanged. Dispose and the finalizer both
 * release the native client, and the pointer is set to null under the lock, so later Timeout calls
 * see null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DravarexSecurityCommon;
using LanmeRia;

namespace RalneTra
{
    public partial class SecurityManager : IDisposable
    {
        /// <summary>
        /// The value exceeds int.MaxValue, so unchecked is needed to store it as a negative int.
        /// </summary>
        private const int E_Fail = unchecked((int)0x80004005);
        private const int S_Ok = 0;

        private SecurityChangeEventHandler m_onSecurityChange;
        private CallbackDelegate m_delegate;
        /// <summary>
        /// Guards every read and write of m_pSecurityClient, so destruction cannot free the client
        /// between a null check and its use.
        /// </summary>
        private object m_lock;
        private unsafe CSecurityClient *m_pSecurityClient;

        public SecurityManager(string node)
        {
            m_lock = new object();
            CreateSecurityClient(node);
        }

        private void OnFinalize()
        {
            DestroySecurityClient();
        }

        private void OnDispose()
        {
            DestroySecurityClient();
        }

        public OperationResult ItemExists(Category category, string item)
        {
            // Only the Action category is validated; any other category returns S_Ok whatever the
            // item. For example, an item for which ActionFromItem returns 0 yields E_Fail.
            if (category == Category.Action)
            {
                if (AppActionConversion.ActionFromItem(item) < 1)
                {
                    return new OperationResult(E_Fail);
                }
            }

            return new OperationResult(S_Ok);
        }

        public unsafe uint Timeout
        {
            get
            {
                lock (m_lock)
                {
                    CSecurityClient *pClient = m_pSecurityClient;
                    if (pClient != null)
                        return (uint)(pClient->m_timeoutInSec);
                }
                // After destruction the getter returns 0 and the setter does nothing.
                return 0;
            }
            set
            {
                lock (m_lock)
                {
                    CSecurityClient *pClient = m_pSecurityClient;
                    if (pClient != null)
                        pClient->m_timeoutInSec = (int)value;
                }
            }
        }

        ~SecurityManager()
        {
            OnFinalize();
        }

        public event SecurityChangeEventHandler OnSecurityChange
        {
            // Synchronized locks on this instance, not on m_lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_onSecurityChange = (SecurityChangeEventHandler)Delegate.Combine(m_onSecurityChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_onSecurityChange = (SecurityChangeEventHandler)Delegate.Remove(m_onSecurityChange, value);
            }
        }

        protected void raise_OnSecurityChange(SecurityChangeEventArgs args)
        {
            // Copying to a local means a concurrent remove cannot null the field between the check
            // and the call.
            SecurityChangeEventHandler handler = m_onSecurityChange;
            if (handler != null)
                handler(args);
        }

        public void FireOnSecurityChange(List<SecurityUpdate> secUpdates)
        {
            SecurityChangeEventArgs securityArgs;

            List<SecurityUpdate> newUpdates = new List<SecurityUpdate>();

            foreach (SecurityUpdate secUpdate in secUpdates)
            {
                if (secUpdate.category == Category.Action)
                {
                    int action = 0;
                    // A non-numeric item such as "abc" is dropped without notice.
                    if (!int.TryParse(secUpdate.item, out action))
                    {
                        continue; 
                    }
                    
                    List<string> items;
                    // If action 5 maps to two item strings, this produces two updates that share
                    // the original access value.
                    AppActionConversion.ItemsFromAction(action, out items);
                    foreach(string item in items)
                    {
                        // Every expanded update gets DateTime.MinValue in place of the source
                        // time.
                        SecurityUpdate newUpdate = new SecurityUpdate(Category.Action, item, secUpdate.access, DateTime.MinValue); // we dont get the time
                        newUpdates.Add(newUpdate);
                    }                    
                }
                else
                {
                    newUpdates.Add(secUpdate);
                }
            }

            // Handlers are still called when the rewritten list is empty.
            securityArgs = new SecurityChangeEventArgs(newUpdates);
            {
                SecurityChangeEventHandler handler = m_onSecurityChange;
                if (handler != null)
                    handler(securityArgs);
            }
        }

        private unsafe void DestroySecurityClient()
        {
            lock (m_lock)
            {
                CSecurityClient *securityClient = m_pSecurityClient;

                if (securityClient != null)
                {
                    // Destroy, then delete, then clear the pointer, all under the lock, so a
                    // second call finds null and does nothing.
                    SecurityClient_Destroy(securityClient);
                    delete(securityClient);
                    m_pSecurityClient = null;
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Both paths call DestroySecurityClient, which does nothing once the pointer is null.
            if (disposing)
                DestroySecurityClient();
            else
            {
                DestroySecurityClient();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The client is already released, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
    }
}
