/*
 * Pools CbvaultVaultSetSizeEventArgs objects in a locked list used as a stack. Take returns the
 * newest spare or a new object, and Return keeps an object only while the list is below the cap.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultSetSizeEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultSetSizeEventArgsPool()
        {
            // Overrides the initializer's 4: with 2 processors the cap becomes 4, and with 12 it
            // becomes 24.
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultSetSizeEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultSetSizeEventArgs tmp = (CbvaultVaultSetSizeEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultSetSizeEventArgs();
            }
        }

        public void Return( CbvaultVaultSetSizeEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
