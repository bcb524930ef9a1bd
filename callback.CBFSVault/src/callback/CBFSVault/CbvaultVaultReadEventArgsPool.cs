/*
 * Recycles CbvaultVaultReadEventArgs objects. Take pops the newest spare or creates one, and
 * Return pushes one back while fewer than the cap are held; both lock the list.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultVaultReadEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultVaultReadEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultVaultReadEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultVaultReadEventArgs tmp = (CbvaultVaultReadEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultVaultReadEventArgs();
            }
        }

        /// <summary>
        /// A returned object keeps its old buffer pointer and count until they are overwritten, so
        /// they must be set again before each reuse.
        /// </summary>
        public void Return( CbvaultVaultReadEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
