/*
 * Pools CbvaultVaultOpenEventArgs objects. Take pops the most recently returned one or creates
 * one, and Return pushes an object back if the list holds fewer than twice the processor count.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultOpenEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultOpenEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultOpenEventArgs Take()
        {
            lock( items )
            {
                // When the list is empty, a new object is built inside the lock and is not added
                // to the list until Return.
                if( items.Count > 0 )
                {
                    CbvaultVaultOpenEventArgs tmp = (CbvaultVaultOpenEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultOpenEventArgs();
            }
        }

        public void Return( CbvaultVaultOpenEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
