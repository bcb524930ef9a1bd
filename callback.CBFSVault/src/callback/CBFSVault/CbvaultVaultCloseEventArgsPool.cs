/*
 * Pools CbvaultVaultCloseEventArgs objects in a list used as a stack under a lock. Take reuses the
 * newest spare or creates one, and Return keeps an object only while fewer than the cap are held.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultCloseEventArgsPool
    {
        private ArrayList items;

        /// <summary>
        /// Static, so it is shared by all pool instances and is separate from each pool's list.
        /// </summary>
        internal static byte[] CloseScratchBuffer;

        private int maxPoolItems = 4;

        public CbvaultVaultCloseEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultCloseEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultCloseEventArgs tmp = (CbvaultVaultCloseEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultCloseEventArgs();
            }
        }

        /// <summary>
        /// An object handed back when the list is already full is not stored.
        /// </summary>
        public void Return( CbvaultVaultCloseEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
