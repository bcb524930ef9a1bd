/*
 * Describes one record made up of an identifier, a SerialiKey, a play mode, a display name, a
 * mobile number and an email, a product name, a tenant id, insert and update audit fields and an
 * IsActive value. All thirteen properties pass straight through to matching private fields.
 * Setters store any value without validation and getters return it unchanged, so a field that is
 * never set keeps its type's default.
 */
using System;

namespace ObroZa.Models {
    public class ConfUserLogs
    {
        /// <summary>
        /// The Id is typed as Guid here, whereas ConfUserlog stores its Id as a string.
        /// </summary>
        private Guid _Id;
        private string _SerialiKey;
        /// <summary>
        /// PlayMode is a bare int, and nothing here limits which values it may take.
        /// </summary>
        private int _PlayMode;
        private string _DisplayName;
        private string _ProductName;
        private string _MobileNumber;
        private string _Email;
        /// <summary>
        /// Until set, InsertDate and UpdateDate hold DateTime.MinValue, the DateTime default, and
        /// the user and tenant ids hold 0.
        /// </summary>
        private DateTime _InsertDate;
        private int _InsertUserId;
        private DateTime _UpdateDate;
        private int _UpdateUserId;
        private int _TenantId;
        /// <summary>
        /// IsActive is an Int16 rather than a bool, so any value from -32768 to 32767 can be
        /// stored.
        /// </summary>
        private Int16 _IsActive;

        public Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }

        /// <summary>
        /// The string fields, SerialiKey included, stay null until set, and their setters accept
        /// null or empty strings.
        /// </summary>
        public string SerialiKey
        {
            get
            {
                return _SerialiKey;
            }
            set
            {
                _SerialiKey = value;
            }
        }

        public int PlayMode
        {
            get
            {
                return _PlayMode;
            }
            set
            {
                _PlayMode = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                _DisplayName = value;
            }
        }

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

        public string MobileNumber
        {
            get
            {
                return _MobileNumber;
            }
            set
            {
                _MobileNumber = value;
            }
        }

        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                _Email = value;
            }
        }

        public DateTime InsertDate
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

        public DateTime UpdateDate
        {
            get
            {
                return _UpdateDate;
            }
            set
            {
                _UpdateDate = value;
            }
        }

        public int UpdateUserId
        {
            get
            {
                return _UpdateUserId;
            }
            set
            {
                _UpdateUserId = value;
            }
        }

        public int TenantId
        {
            get
            {
                return _TenantId;
            }
            set
            {
                _TenantId = value;
            }
        }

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
