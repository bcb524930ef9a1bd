/*
 * Recycles CbvaultVaultWriteEventArgs objects. Take pops the most recently returned object or
 * builds a new one, and Return pushes an object back unless the list already holds the cap.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultWriteEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultWriteEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultWriteEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultWriteEventArgs tmp = (CbvaultVaultWriteEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultWriteEventArgs();
            }
        }

        public void Return( CbvaultVaultWriteEventArgs obj )
        {
            lock( items )
            {
                // A null argument is stored like any object, and a later Take would return it.
                // Once the list reaches the cap, further objects are not kept.
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
