/*
 * Mirrors an activation record that combines serial key, tenant, product, user, contact and device
 * details. It also carries validity and access settings. It has no logic, only settable
 * properties.
 */
using System.Collections.Generic;
namespace ObroZa.Models
{ public class SerialKeyActivationResponse { public int Id { get; set; }
    public string SerialKey { get; set; } public string SysInfo { get; set; }
    public int Channel { get; set; } public int Status { get; set; }
    /// <summary>
    /// `ActivationId` and the other properties typed `object` enforce no type, so reading code must
    /// test or convert their runtime type before use.
    /// </summary>
    public string Log { get; set; } public object ActivationId { get; set; }
    public int TenantId { get; set; } public int ProductId { get; set; }
    public int UserId { get; set; } public object DeviceId { get; set; }
    public string DeviceType { get; set; } public object ValidFrom { get; set; }
    public object ValidTo { get; set; } public object SerialKeyId { get; set; }
    /// <summary>
    /// `AllowedDevices` is a string here, not a number, so any count must be parsed by the caller.
    /// </summary>
    public string AllowedDevices { get; set; } public object MachineCode { get; set; }
    public int Code { get; set; } public string DeviceKey { get; set; }
    /// <summary>
    /// `SerialKeyItems` has no initializer, so it stays null until it is assigned.
    /// </summary>
    public List<int> SerialKeyItems { get; set; } public int ProductCode { get; set; }
    public string ProductName { get; set; } public string ContactEmail { get; set; }
    public string ContactMobile { get; set; } public string UserUsername { get; set; }
    public string UserDisplayName { get; set; } public string UserEmail { get; set; }
    public string UserMobilePhoneNumber { get; set; } public object SerialKeySerial { get; set; }
    public object Opens { get; set; } public object WatchTime { get; set; }
    public object ValidityInDays { get; set; } public object UpdateFrequencyInDays { get; set; }
    public object AllowSecondScreen { get; set; } public object SerialKeyAccessStatus { get; set; }
    public object SerialKeyEDeviceLockingType { get; set; } } }
