/*
 * Recycles CbvaultVaultDeleteEventArgs objects. Take pops the last returned object or allocates a
 * new one, and Return pushes an object back only while the list holds fewer than the cap.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultDeleteEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultDeleteEventArgsPool()
        {
            // Environment.ProcessorCount is at least 1, so the cap is at least 2; with 6
            // processors it is 12.
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultDeleteEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultDeleteEventArgs tmp = (CbvaultVaultDeleteEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultDeleteEventArgs();
            }
        }

        public void Return( CbvaultVaultDeleteEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
