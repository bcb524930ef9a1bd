/*
 * Recycles CbvaultFilePasswordNeededEventArgs objects through a locked list. Take removes and
 * returns the last entry, or a new object when the list is empty, and Return appends unless the
 * list is full.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultFilePasswordNeededEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultFilePasswordNeededEventArgsPool()
        {
            // The cap grows with the machine, for example 16 on 8 processors; nothing here changes
            // it after construction.
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultFilePasswordNeededEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultFilePasswordNeededEventArgs tmp = (CbvaultFilePasswordNeededEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultFilePasswordNeededEventArgs();
            }
        }

        public void Return( CbvaultFilePasswordNeededEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
