/*
 * Pools CbvaultVaultGetParentSizeEventArgs objects. Take removes and returns the last list entry,
 * or a new object if the list is empty, and Return appends an object only while the list is below
 * the cap.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultGetParentSizeEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultGetParentSizeEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            // The list starts with capacity equal to the cap, so filling the pool never grows it.
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultGetParentSizeEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultGetParentSizeEventArgs tmp = (CbvaultVaultGetParentSizeEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultGetParentSizeEventArgs();
            }
        }

        public void Return( CbvaultVaultGetParentSizeEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
