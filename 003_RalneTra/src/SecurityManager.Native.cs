using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DravarexSecurityCommon;

namespace RalneTra
{
    /// <summary>
    /// The native security client: its timeout and its connection to the security server.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), NativeCppClass]
    internal struct CSecurityClient
    {
        internal int m_timeoutInSec;
        internal int m_connection;
    }

    /// <summary>
    /// The way back from the security server to the manager.
    /// </summary>
    internal delegate void CallbackDelegate(List<SecurityUpdate> secUpdates);

    public partial class SecurityManager
    {
        /// <summary>
        /// The timeout a new client starts with, in seconds.
        /// </summary>
        private const int DefaultTimeoutInSec = 30;

        [DllImport("msvcrt", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void* @new(UIntPtr size);

        [DllImport("msvcrt", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void delete(void* p);

        /// <summary>
        /// Allocates the client, gives it the default timeout and connects it to the security
        /// server of the node, with m_delegate as the way back.
        /// </summary>
        private unsafe void CreateSecurityClient(string node)
        {
            lock (m_lock)
            {
                CSecurityClient* pClient = (CSecurityClient*)@new((UIntPtr)(uint)sizeof(CSecurityClient));
                if (pClient == null)
                {
                    throw new OutOfMemoryException();
                }
                pClient->m_timeoutInSec = DefaultTimeoutInSec;
                m_delegate = new CallbackDelegate(FireOnSecurityChange);
                pClient->m_connection = SecurityServer.Connect(node, m_delegate.Invoke);
                m_pSecurityClient = pClient;
            }
        }

        /// <summary>
        /// Disconnects the client from the security server; nothing arrives after this.
        /// </summary>
        private static unsafe void SecurityClient_Destroy(CSecurityClient* pClient)
        {
            SecurityServer.Disconnect(pClient->m_connection);
            pClient->m_connection = 0;
        }
    }
}
