/*
 * Keeps spare CbvaultVaultFlushEventArgs objects for reuse. Take and Return both lock the list, so
 * the pool itself never pops one spare for two callers.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultFlushEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultFlushEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultFlushEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultFlushEventArgs tmp = (CbvaultVaultFlushEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultFlushEventArgs();
            }
        }

        /// <summary>
        /// Return does not check for duplicates. Handing back the same object twice stores it
        /// twice, and two later Take calls then get the same instance.
        /// </summary>
        public void Return( CbvaultVaultFlushEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
