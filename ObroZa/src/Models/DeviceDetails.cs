/*
 * Holds one device registration row for SQLite object mapping: the serial-key, user, product,
 * publisher and tenant ids, the device key and serial-key details, status flags, and who inserted
 * the row and when.
 */
using SQLite;
using System;

namespace ObroZa.Models
{
    public class DeviceDetails
    {

        /// <summary>
        /// Id is the table's primary key, so each stored row needs a distinct Id.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public int SerialKeyId { get; set; }
        public int UserId { get; set; }
        public int ProductId { get; set; }
        public int EKeyStatus { get; set; }
        public int PublisherId { get; set; }
        public int TenantId { get; set; }
        public string DeviceKey { get; set; }

        public bool Unblocked { get; set; }
        public bool Unregistered { get; set; }
        public int IsActive { get; set; }

        public string SerialKeySerial { get; set; }

        public string SerialKeyDeviceType { get; set; }
        public string SerialKeySysInfo { get; set; }
        public int SerialKeyEDeviceLockingType { get; set; }
        public int SerialKeySwitchCount { get; set; }
        public int InsertUserId { get; set; }
        public DateTime InsertDate { get; set; }

    }
}
