/*
 * A plain data holder: each property reads or writes its own private field with no checks, except
 * HasValue, which is worked out from Level.
 */
using System;
using System.Diagnostics;

internal class ItemInfo
{
	/// <summary>
	/// The backing fields are hidden from the debugger's variable view, so inspect the public
	/// properties instead.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int version;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string title;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] payload;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isEnabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isReadOnly;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string label;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte level;

	public int Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}
		set
		{
			title = value;
		}
	}

	public byte[] Payload
	{
		get
		{
			return payload;
		}
		set
		{
			payload = value;
		}
	}

	public bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			isEnabled = value;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return isReadOnly;
		}
		set
		{
			isReadOnly = value;
		}
	}

	public bool HasValue
	{
		get
		{
			// A Level of 0 means no value, and 1 to 255 gives true. For example, Level 3 gives
			// HasValue true.
			return Level != 0;
		}
	}

	public string Label
	{
		get
		{
			return label;
		}
		set
		{
			label = value;
		}
	}

	public byte Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
		}
	}
}
