/*
 * Recycles CbvaultProgressEventArgs objects: Take hands out the most recently returned one or a
 * fresh instance. Return keeps an object only while the count is below the cap set in the
 * constructor.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultProgressEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultProgressEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultProgressEventArgs Take()
        {
            // The lock makes the count check and the removal one step, so two threads cannot pop
            // the same entry.
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultProgressEventArgs tmp = (CbvaultProgressEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultProgressEventArgs();
            }
        }

        public void Return( CbvaultProgressEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
