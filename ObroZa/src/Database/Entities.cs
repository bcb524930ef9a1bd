/*
 * Defines two usage records that can be stored through SQLite-net and LiteDB and serialised with
 * Json.NET. Analytics21 holds running totals and sync markers, and AnalyticsDetails21 holds
 * per-session values. Both share one pattern. Private backing fields are written by property
 * setters, which then notify through a protected RaisePropertyChanged, and RowId is the key that
 * both stores generate. Instances share no state with each other.
 */
using System;
using System.ComponentModel;

using Newtonsoft.Json;


#nullable disable warnings

namespace ObroZa.Database
{
	/// <summary>
	/// Usage totals for one activation, product, content, tenant and user combination, held in the
	/// "Analytics21" table. Each setter returns early when the value is unchanged, so PropertyChanged
	/// fires only on a real change.
	/// </summary>
	[SQLite.Table("Analytics21")]
	public class Analytics21 : INotifyPropertyChanged
	{
		/// <summary>
		/// The backing fields are written only by the setters below, which keeps each change event
		/// in step with the stored value. Assigning a field directly inside the class would skip
		/// notification.
		/// </summary>
		private int rowId;
		private int id;
		private int activationId;
		private int productId;
		private int contentId;
		private int tenantId;
		private int userId;
		private long additionalOpens;
		private float additionalWatchTime;
		private long consumedOpens;
		private long consumedWatchTime;
		private System.Guid lastSyncId;
		private System.DateTime lastSyncDate;
		private System.DateTime lastPlayedAt;

		/// <summary>
		/// The attribute applies to the event's generated delegate field, so serializers that
		/// honour NonSerialized skip the subscribed handlers instead of trying to serialise the
		/// listeners.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// RowId maps to column "_Id" in SQLite and is the LiteDB document id with auto-generation
		/// switched on. JsonIgnore keeps this local key out of JSON, so an object read from JSON
		/// has RowId 0 until a store assigns one.
		/// </summary>
		[SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.Column("_Id")]
		[JsonIgnore, LiteDB.BsonIdAttribute(true)]
		public int RowId
		{
			get { return rowId; }
			set
			{
				if (rowId == value) return;
				rowId = value;
				// The event fires after the field is written, so a handler reading RowId sees the
				// new value.
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(RowId)));
			}
		}

		public int Id
		{
			get { return id; }
			set
			{
				if (id == value) return;
				id = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
			}
		}

		public int ActivationId
		{
			get { return activationId; }
			set
			{
				if (activationId == value) return;
				activationId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ActivationId)));
			}
		}

		public int ProductId
		{
			get { return productId; }
			set
			{
				if (productId == value) return;
				productId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ProductId)));
			}
		}

		public int ContentId
		{
			get { return contentId; }
			set
			{
				if (contentId == value) return;
				contentId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ContentId)));
			}
		}

		public int TenantId
		{
			get { return tenantId; }
			set
			{
				if (tenantId == value) return;
				tenantId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(TenantId)));
			}
		}

		public int UserId
		{
			get { return userId; }
			set
			{
				if (userId == value) return;
				userId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(UserId)));
			}
		}

		public long AdditionalOpens
		{
			get { return additionalOpens; }
			set
			{
				if (additionalOpens == value) return;
				additionalOpens = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(AdditionalOpens)));
			}
		}

		public float AdditionalWatchTime
		{
			get { return additionalWatchTime; }
			set
			{
				// Float comparison is exact, so setting 1.5f twice raises the event once. NaN
				// never equals itself, so assigning NaN raises PropertyChanged every time, even
				// when the field already holds NaN.
				if (additionalWatchTime == value) return;
				additionalWatchTime = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(AdditionalWatchTime)));
			}
		}

		public long ConsumedOpens
		{
			get { return consumedOpens; }
			set
			{
				if (consumedOpens == value) return;
				consumedOpens = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ConsumedOpens)));
			}
		}

		public long ConsumedWatchTime
		{
			get { return consumedWatchTime; }
			set
			{
				if (consumedWatchTime == value) return;
				consumedWatchTime = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ConsumedWatchTime)));
			}
		}

		public System.Guid LastSyncId
		{
			get { return lastSyncId; }
			set
			{
				if (lastSyncId == value) return;
				lastSyncId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(LastSyncId)));
			}
		}

		public System.DateTime LastSyncDate
		{
			get { return lastSyncDate; }
			set
			{
				// DateTime.Equals compares ticks only and ignores Kind. Replacing a Local value
				// with a Utc value of the same ticks therefore counts as no change: the field
				// keeps the old Kind and no event fires.
				if (System.DateTime.Equals(lastSyncDate, value)) return;
				lastSyncDate = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(LastSyncDate)));
			}
		}

		public System.DateTime LastPlayedAt
		{
			get { return lastPlayedAt; }
			set
			{
				// This uses the same tick-only comparison as LastSyncDate, so a change of Kind
				// alone is dropped.
				if (System.DateTime.Equals(lastPlayedAt, value)) return;
				lastPlayedAt = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(LastPlayedAt)));
			}
		}

		/// <summary>
		/// Unlike the other members, this is an auto-property. Assigning it never raises
		/// PropertyChanged, so bound listeners do not see its changes.
		/// </summary>
		public System.DateTime ExpirationDateTime { get; set; }

		/// <summary>
		/// The ?. operator reads the delegate once, so a handler that unsubscribes on another
		/// thread between the check and the call cannot cause a NullReferenceException. With no
		/// subscribers, the call does nothing.
		/// </summary>
		protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			PropertyChanged?.Invoke(this, eventArgs);
		}
	}

	/// <summary>
	/// Per-session detail rows in the "AnalyticsDetails21" table, with the same local key and
	/// change-notification rules as Analytics21.
	/// </summary>
	[SQLite.Table("AnalyticsDetails21")]
	public class AnalyticsDetails21 : INotifyPropertyChanged
	{
		private int rowId;
		private System.Guid syncId;
		private int activationId;
		private int productId;
		private int contentId;
		private int tenantId;
		private int userId;
		private long opensDetails;
		private long watchTimeInSecondsDetails;
		private System.DateTime startDateTimeDetails;
		private System.DateTime endDateTimeDetails;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This uses the same key mapping as Analytics21.RowId: the store generates the key on
		/// insert, and JSON leaves it out.
		/// </summary>
		[SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.Column("_Id")]
		[JsonIgnore, LiteDB.BsonIdAttribute(true)]
		public int RowId
		{
			get { return rowId; }
			set
			{
				if (rowId == value) return;
				rowId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(RowId)));
			}
		}

		public System.Guid SyncId
		{
			get { return syncId; }
			set
			{
				// Guid compares by value, so assigning an equal Guid from another source raises
				// nothing. The field is Guid.Empty until it is first set.
				if (syncId == value) return;
				syncId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(SyncId)));
			}
		}

		public int ActivationId
		{
			get { return activationId; }
			set
			{
				if (activationId == value) return;
				activationId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ActivationId)));
			}
		}

		public int ProductId
		{
			get { return productId; }
			set
			{
				if (productId == value) return;
				productId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ProductId)));
			}
		}

		public int ContentId
		{
			get { return contentId; }
			set
			{
				if (contentId == value) return;
				contentId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ContentId)));
			}
		}

		public int TenantId
		{
			get { return tenantId; }
			set
			{
				if (tenantId == value) return;
				tenantId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(TenantId)));
			}
		}

		public int UserId
		{
			get { return userId; }
			set
			{
				if (userId == value) return;
				userId = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(UserId)));
			}
		}

		public long OpensDetails
		{
			get { return opensDetails; }
			set
			{
				if (opensDetails == value) return;
				opensDetails = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(OpensDetails)));
			}
		}

		public long WatchTimeInSecondsDetails
		{
			get { return watchTimeInSecondsDetails; }
			set
			{
				if (watchTimeInSecondsDetails == value) return;
				watchTimeInSecondsDetails = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(WatchTimeInSecondsDetails)));
			}
		}

		public System.DateTime StartDateTimeDetails
		{
			get { return startDateTimeDetails; }
			set
			{
				// This uses the same tick-only comparison as Analytics21, so a change of Kind
				// alone on the session start is neither stored nor announced.
				if (System.DateTime.Equals(startDateTimeDetails, value)) return;
				startDateTimeDetails = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(StartDateTimeDetails)));
			}
		}

		public System.DateTime EndDateTimeDetails
		{
			get { return endDateTimeDetails; }
			set
			{
				if (System.DateTime.Equals(endDateTimeDetails, value)) return;
				endDateTimeDetails = value;
				RaisePropertyChanged(new PropertyChangedEventArgs(nameof(EndDateTimeDetails)));
			}
		}

		/// <summary>
		/// This is the same single-read invocation as Analytics21.RaisePropertyChanged. Each class
		/// keeps its own copy because the two share no base type.
		/// </summary>
		protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			PropertyChanged?.Invoke(this, eventArgs);
		}
	}
}
