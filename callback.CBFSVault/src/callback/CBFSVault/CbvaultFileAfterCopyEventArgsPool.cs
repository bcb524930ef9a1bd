/*
 * Recycles CbvaultFileAfterCopyEventArgs objects: Take pops the last object handed back or builds
 * a new one, and Return pushes an object back while fewer than the cap are held. Both methods lock
 * the same list, so threads may share one pool.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultFileAfterCopyEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultFileAfterCopyEventArgsPool()
        {
            // Replaces the initializer's 4. With 4 processors the cap is 8, so a ninth Return
            // while eight are held keeps nothing.
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultFileAfterCopyEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultFileAfterCopyEventArgs tmp = (CbvaultFileAfterCopyEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultFileAfterCopyEventArgs();
            }
        }

        public void Return( CbvaultFileAfterCopyEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
