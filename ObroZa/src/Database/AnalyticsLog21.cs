/*
 * Defines a row for the SQLite table AnalyticsLog21, holding a set of ids, start and end times, a
 * duration in seconds, sync fields, tenant and user ids, and device details. Every property setter
 * stores a new value only when it differs from the current one, then raises PropertyChanged with
 * the PropertyChangeArgs member named after that property. Listeners are therefore told only about
 * real changes. Id is the SQLite autoincrement primary key and the LiteDB id, and it is left out
 * of Newtonsoft JSON.
 */
using System;
using System.ComponentModel;

namespace ObroZa.Database;

[SQLite.Table("AnalyticsLog21")]
public class AnalyticsLog21 : INotifyPropertyChanged
{
    /// <summary>
    /// Backing store for the explicit add and remove accessors below. NonSerialized keeps the
    /// subscriber list out of any serializer that honors that attribute.
    /// </summary>
    [NonSerialized]
    PropertyChangedEventHandler _propertyChanged;

    public event PropertyChangedEventHandler PropertyChanged
    {
        add => _propertyChanged += value;
        remove => _propertyChanged -= value;
    }

    /// <summary>
    /// The delegate is copied to a local before the null check, so a handler removed on another
    /// thread between the check and the call cannot cause a null invocation. With no subscribers,
    /// the method does nothing.
    /// </summary>
    protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
    {
        PropertyChangedEventHandler handler = _propertyChanged;
        if (handler != null)
        {
            handler.Invoke(this, eventArgs);
        }
    }

    int _id;
    /// <summary>
    /// SQLite fills this value on insert because of AutoIncrement, and BsonId(true) asks LiteDB to
    /// generate it too. JsonIgnore keeps this local key out of any JSON built from the row.
    /// </summary>
    [SQLite.PrimaryKey, SQLite.AutoIncrement]
    [LiteDB.BsonId(true)]
    [Newtonsoft.Json.JsonIgnore]
    public int Id
    {
        get => _id;
        set
        {
            // The equality guard means that assigning the same value again raises no event. Every
            // setter in this class repeats this pattern.
            if (_id != value)
            {
                _id = value;
                OnPropertyChanged(PropertyChangeArgs._Id);
            }
        }
    }

    int _activationId;
    public int ActivationId
    {
        get => _activationId;
        set
        {
            if (_activationId != value)
            {
                _activationId = value;
                OnPropertyChanged(PropertyChangeArgs.ActivationId);
            }
        }
    }

    int _productId;
    public int ProductId
    {
        get => _productId;
        set
        {
            if (_productId != value)
            {
                _productId = value;
                OnPropertyChanged(PropertyChangeArgs.ProductId);
            }
        }
    }

    int _contentId;
    public int ContentId
    {
        get => _contentId;
        set
        {
            if (_contentId != value)
            {
                _contentId = value;
                OnPropertyChanged(PropertyChangeArgs.ContentId);
            }
        }
    }

    int _contentKey;
    public int ContentKey
    {
        get => _contentKey;
        set
        {
            if (_contentKey != value)
            {
                _contentKey = value;
                OnPropertyChanged(PropertyChangeArgs.ContentKey);
            }
        }
    }

    /// <summary>
    /// DateTime equality compares ticks only and ignores Kind. Changing the Kind while keeping the
    /// same ticks is therefore not treated as a change, and no event is raised.
    /// </summary>
    DateTime _StartedAt;
    public DateTime StartedAt
    {
        get => _StartedAt;
        set
        {
            if (_StartedAt != value)
            {
                _StartedAt = value;
                OnPropertyChanged(PropertyChangeArgs.StartedAt);
            }
        }
    }

    DateTime _EndedAt;
    public DateTime EndedAt
    {
        get => _EndedAt;
        set
        {
            if (_EndedAt != value)
            {
                _EndedAt = value;
                OnPropertyChanged(PropertyChangeArgs.EndedAt);
            }
        }
    }

    /// <summary>
    /// This duration is stored on its own. Setting StartedAt or EndedAt leaves it untouched, and
    /// nothing in this class computes it from them.
    /// </summary>
    long _watchDurationInSeconds;
    public long WatchDurationInSeconds
    {
        get => _watchDurationInSeconds;
        set
        {
            if (_watchDurationInSeconds != value)
            {
                _watchDurationInSeconds = value;
                OnPropertyChanged(PropertyChangeArgs.WatchDurationInSeconds);
            }
        }
    }

    bool _Sync;
    public bool Sync
    {
        get => _Sync;
        set
        {
            if (_Sync != value)
            {
                _Sync = value;
                OnPropertyChanged(PropertyChangeArgs.Sync);
            }
        }
    }

    System.Guid _SyncId;
    public System.Guid SyncId
    {
        get => _SyncId;
        set
        {
            if (_SyncId != value)
            {
                _SyncId = value;
                OnPropertyChanged(PropertyChangeArgs.SyncId);
            }
        }
    }

    DateTime _SyncDate;
    public DateTime SyncDate
    {
        get => _SyncDate;
        set
        {
            if (_SyncDate != value)
            {
                _SyncDate = value;
                OnPropertyChanged(PropertyChangeArgs.SyncDate);
            }
        }
    }

    int _TenantId;
    public int TenantId
    {
        get => _TenantId;
        set
        {
            if (_TenantId != value)
            {
                _TenantId = value;
                OnPropertyChanged(PropertyChangeArgs.TenantId);
            }
        }
    }

    int _UserId;
    public int UserId
    {
        get => _UserId;
        set
        {
            if (_UserId != value)
            {
                _UserId = value;
                OnPropertyChanged(PropertyChangeArgs.UserId);
            }
        }
    }

    /// <summary>
    /// The lifted != on a nullable Guid treats null and any value as different. Assigning null over
    /// null raises nothing.
    /// </summary>
    System.Guid? _DeviceId;
    public System.Guid? DeviceId
    {
        get => _DeviceId;
        set
        {
            if (_DeviceId != value)
            {
                _DeviceId = value;
                OnPropertyChanged(PropertyChangeArgs.DeviceId);
            }
        }
    }

    /// <summary>
    /// String != compares text ordinally, not by reference. A different string instance holding the
    /// same characters raises no event. The same holds for the other string properties.
    /// </summary>
    string _DeviceName;
    public string DeviceName
    {
        get => _DeviceName;
        set
        {
            if (_DeviceName != value)
            {
                _DeviceName = value;
                OnPropertyChanged(PropertyChangeArgs.DeviceName);
            }
        }
    }

    string _DeviceIdeom;
    public string DeviceIdeom
    {
        get => _DeviceIdeom;
        set
        {
            if (_DeviceIdeom != value)
            {
                _DeviceIdeom = value;
                OnPropertyChanged(PropertyChangeArgs.DeviceIdeom);
            }
        }
    }

    string _DeviceType;
    public string DeviceType
    {
        get => _DeviceType;
        set
        {
            if (_DeviceType != value)
            {
                _DeviceType = value;
                OnPropertyChanged(PropertyChangeArgs.DeviceType);
            }
        }
    }

    /// <summary>
    /// The backing field's name differs from the property's name. The event still uses the
    /// PropertyChangeArgs member named after the property, PublicIpAddress.
    /// </summary>
    string _ipAddress;
    public string PublicIpAddress
    {
        get => _ipAddress;
        set
        {
            if (_ipAddress != value)
            {
                _ipAddress = value;
                OnPropertyChanged(PropertyChangeArgs.PublicIpAddress);
            }
        }
    }
}
