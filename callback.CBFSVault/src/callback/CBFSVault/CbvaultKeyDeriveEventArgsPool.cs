/*
 * Keeps up to twice the processor count of spare CbvaultKeyDeriveEventArgs objects. Take pops the
 * newest spare or makes a new one, and Return pushes a spare back if room remains.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultKeyDeriveEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultKeyDeriveEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultKeyDeriveEventArgs Take()
        {
            lock( items )
            {
                // Taking from the end means RemoveAt shifts no other elements.
                if( items.Count > 0 )
                {
                    CbvaultKeyDeriveEventArgs tmp = (CbvaultKeyDeriveEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultKeyDeriveEventArgs();
            }
        }

        public void Return( CbvaultKeyDeriveEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
