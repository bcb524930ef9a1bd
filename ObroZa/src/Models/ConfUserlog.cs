/*
 * Describes one record that ties a product and a user within a tenant to a start time, an end time
 * and a duration, plus insert and update audit fields and an IsActive value. Each of the fifteen
 * properties stores or returns only its own private field. No property is computed from another,
 * so related values stay consistent only if the code assigning them keeps them so.
 */
using System;

namespace ObroZa.Models {
    public class ConfUserlog
    {
            /// <summary>
            /// Id is a string here, unlike the Guid Id of ConfUserLogs, so any text, null or empty,
            /// can be stored.
            /// </summary>
            private string _Id;
            public string Id
            {
                get
                {
                    return _Id;
                }
                set
                {
                    _Id=value;
                }
            }
            private string _ProductName;
            public string ProductName
            {
                get
                {
                    return _ProductName;
                }
                set
                {
                    _ProductName = value;
                }
            }
            /// <summary>
            /// ProductId and ProductName are set independently, and nothing here checks that they
            /// match.
            /// </summary>
            private int _ProductId;
            public int ProductId
            {
                get
                {
                    return _ProductId;
                }
                set
                {
                    _ProductId = value;
                }
            }
            private DateTime _StartedAt;
            public DateTime StartedAt
            {
                get
                {
                    return _StartedAt;
                }
                set
                {
                    _StartedAt = value;
                }
            }
           /// <summary>
           /// EndedAt and StartedAt are stored separately, with no ordering check between them.
           /// </summary>
           private DateTime _EndedAt;
           public DateTime EndedAt
           {
               get
               {
                   return _EndedAt;
               }
               set
               {
                   _EndedAt=value;
               }
           }
           /// <summary>
           /// Duration is assigned directly rather than derived from StartedAt and EndedAt, and
           /// this class does not fix its unit.
           /// </summary>
           private long _Duration;
           public long Duration
           {
               get
               {
                   return _Duration;
               }
               set
               {
                   _Duration=value;
               }
           }
        /// <summary>
        /// UserId and UserName, like TenantId and TenantName below, are separate values with no
        /// link enforced between them.
        /// </summary>
        private int _UserId;
        public int UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                _UserId=value;

            }
        }
        private string _UserName;
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName=value;
            }
        }
        private int _TenantId;
        public int TenantId
        {
            get
            {
                return _TenantId;
            }
            set
            {
                _TenantId=value;
            }
        }
        private string _TenantName;
        public string TenantName
        {
            get
            {
                return _TenantName;
            }
            set
            {
                _TenantName=value;
            }
        }
        /// <summary>
        /// Unset DateTime fields hold DateTime.MinValue and unset int fields hold 0, so a default
        /// instance looks the same as one explicitly given those values.
        /// </summary>
        private DateTime _InsertDate;
        public DateTime  InsertDate
        {
            get
            {
                return _InsertDate;
            }
            set
            {
                _InsertDate = value;
            }
        }
        private int _InsertUserId;
        public int InsertUserId
        {
            get
            {
                return _InsertUserId;
            }
            set
            {
                _InsertUserId = value;
            }
        }
        private DateTime _UpdateDate;
        public DateTime UpdateDate
        {
            get
            {
                return _UpdateDate;
            }
            set
            {
               _UpdateDate=value;
            }
        }
        private int _UpdateUserId;
        public int UpdateUserId 
        {
            get
            {
                return _UpdateUserId ;
            }
            set
            {
                _UpdateUserId=value;
            }
        }
        /// <summary>
        /// IsActive is an Int16 rather than a bool, so any value from -32768 to 32767 is accepted.
        /// </summary>
        private Int16 _IsActive;
        public Int16 IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                _IsActive = value;
            }
        }
    }
}
