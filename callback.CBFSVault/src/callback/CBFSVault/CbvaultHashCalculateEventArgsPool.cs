/*
 * Pools CbvaultHashCalculateEventArgs objects so each event can borrow one with Take and hand it
 * back with Return. The list behaves as a stack, and one lock on it guards every read and write.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultHashCalculateEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultHashCalculateEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultHashCalculateEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultHashCalculateEventArgs tmp = (CbvaultHashCalculateEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultHashCalculateEventArgs();
            }
        }

        /// <summary>
        /// Objects beyond the cap are not kept. A kept object retains its old pointer and size
        /// fields until code in the assembly overwrites them.
        /// </summary>
        public void Return( CbvaultHashCalculateEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
