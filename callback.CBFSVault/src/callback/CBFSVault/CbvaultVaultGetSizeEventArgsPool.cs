/*
 * Recycles CbvaultVaultGetSizeEventArgs objects through a list that acts as a stack. Every access
 * happens under a lock on that list, so one pool can serve several threads.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultGetSizeEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultGetSizeEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultGetSizeEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultGetSizeEventArgs tmp = (CbvaultVaultGetSizeEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultGetSizeEventArgs();
            }
        }

        /// <summary>
        /// Objects are kept as handed back, with no field reset. With a cap of 8 and eight already
        /// held, the next one is discarded.
        /// </summary>
        public void Return( CbvaultVaultGetSizeEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
