/*
 * Pools CbvaultFileBeforeCopyEventArgs objects in a list used as a stack under a lock. Take reuses
 * the newest returned object or allocates one, and Return keeps an object only while the list is
 * below the cap.
 */
namespace callback.CBFSVault {
    using System;
    using System.Collections;
    using System.Security;
    internal sealed class CbvaultFileBeforeCopyEventArgsPool
    {
        private ArrayList items;

        private int maxPoolItems = 4;

        public CbvaultFileBeforeCopyEventArgsPool()
        {
            maxPoolItems = Environment.ProcessorCount * 2;
            items = new ArrayList( maxPoolItems );
        }

        public CbvaultFileBeforeCopyEventArgs Take()
        {
            lock( items )
            {
                if( items.Count > 0 )
                {
                    CbvaultFileBeforeCopyEventArgs tmp = (CbvaultFileBeforeCopyEventArgs) items[ items.Count-1 ];
                    items.RemoveAt( items.Count-1 );
                    return tmp;
                }
                return new CbvaultFileBeforeCopyEventArgs();
            }
        }

        /// <summary>
        /// Neither method resets fields, so an object from Take may still hold values from its last
        /// use. Once the cap is reached, the handed-back object is not stored.
        /// </summary>
        public void Return( CbvaultFileBeforeCopyEventArgs obj )
        {
            lock( items )
            {
                if( items.Count < maxPoolItems )
                    items.Add( obj );
            }
        }
    }
}
