using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace CbfsMemDrive
{
	/// <summary>
	/// Base of the native file handle behind CBFSStorageStream; NativeStream implements every member
	/// over the CBFSStorage_Stream entry point.
	/// </summary>
	internal abstract class NativeStreamBase
	{
		public abstract bool SetFlag(int c);
		public abstract long GetSize();
		public abstract void SetLength(long c);
		public abstract int Read(byte[] c, int e, int f);
		public abstract int Write(byte[] c, int e, int f);
		public abstract long Seek(long c, int e);
		public abstract void Flush();
		public abstract void Close();
	}

	/// <summary>
	/// One mounting point of a drive or disk list. MemDrive's items override Amount/Level/Title,
	/// CBDisk's items GetValue/GetStatus/GetName; the first set reads the second when not overridden.
	/// </summary>
	internal abstract class NativeMountingPoint
	{
		public virtual long Amount() { return GetValue(); }
		public virtual void Amount(long value) { SetValue(value); }
		public virtual int Level() { return GetStatus(); }
		public virtual void Level(int value) { SetStatus(value); }
		public virtual string Title() { return GetName(); }
		public virtual void Title(string value) { SetName(value); }
		public virtual long GetValue() { throw new NotSupportedException(); }
		public virtual void SetValue(long value) { throw new NotSupportedException(); }
		public virtual int GetStatus() { throw new NotSupportedException(); }
		public virtual void SetStatus(int status) { throw new NotSupportedException(); }
		public virtual string GetName() { throw new NotSupportedException(); }
		public virtual void SetName(string name) { throw new NotSupportedException(); }

		// AuthenticationId, Flags and MountingPoint of the public wrapper.
		internal long V() { return Amount(); }
		internal int X() { return Level(); }
		internal string R() { return Title(); }

		// A detached copy that holds the current values.
		internal object k() { return new Copy(Amount(), Level(), Title()); }

		private sealed class Copy : NativeMountingPoint
		{
			private long amount; private int level; private string title;
			public Copy(long amount, int level, string title) { this.amount = amount; this.level = level; this.title = title; }
			public override long Amount() { return amount; }
			public override void Amount(long value) { amount = value; }
			public override int Level() { return level; }
			public override void Level(int value) { level = value; }
			public override string Title() { return title; }
			public override void Title(string value) { title = value; }
		}
	}

	/// <summary>
	/// CBDrive's mounting-point item: Total, Number and Label are the size, offset and path fields.
	/// </summary>
	internal abstract class WideRecordFieldBase : NativeMountingPoint
	{
		public abstract long Total();
		public abstract void Total(long value);
		public abstract int Number();
		public abstract void Number(int value);
		public abstract string Label();
		public abstract void Label(string value);
		public override long Amount() { return Total(); }
		public override void Amount(long value) { Total(value); }
		public override int Level() { return Number(); }
		public override void Level(int value) { Number(value); }
		public override string Title() { return Label(); }
		public override void Title(string value) { Label(value); }
	}

	/// <summary>
	/// One process access rule. The fields follow the alphabetical property ids of the lists:
	/// DesiredAccess, IncludeChildren, ProcessId, ProcessName.
	/// </summary>
	internal abstract class NativeProcessAccessRule
	{
		public abstract int Number();
		public abstract void Number(int value);
		public abstract bool IsActive();
		public abstract void IsActive(bool value);
		public abstract int Position();
		public abstract void Position(int value);
		public abstract string Label();
		public abstract void Label(string value);

		internal int Y() { return Number(); }
		internal bool G() { return IsActive(); }
		internal int S() { return Position(); }
		internal string j() { return Label(); }

		// A detached copy that holds the current values.
		internal object l() { return new Copy(Number(), IsActive(), Position(), Label()); }

		private sealed class Copy : NativeProcessAccessRule
		{
			private int number; private bool active; private int position; private string label;
			public Copy(int number, bool active, int position, string label) { this.number = number; this.active = active; this.position = position; this.label = label; }
			public override int Number() { return number; }
			public override void Number(int value) { number = value; }
			public override bool IsActive() { return active; }
			public override void IsActive(bool value) { active = value; }
			public override int Position() { return position; }
			public override void Position(int value) { position = value; }
			public override string Label() { return label; }
			public override void Label(string value) { label = value; }
		}
	}

	/// <summary>
	/// CBDrive's access-rule item, whose flag and length fields are IncludeChildren and ProcessId.
	/// </summary>
	internal abstract class RecordFieldBase : NativeProcessAccessRule
	{
		public abstract bool Flag();
		public abstract void Flag(bool value);
		public abstract int Length();
		public abstract void Length(int value);
		public override bool IsActive() { return Flag(); }
		public override void IsActive(bool value) { Flag(value); }
		public override int Position() { return Length(); }
		public override void Position(int value) { Length(value); }
	}

	/// <summary>
	/// The licence the components' providers return: it holds the key bytes it is given, or none.
	/// </summary>
	internal sealed class CbvaultLicense : License
	{
		private byte[] key;
		public CbvaultLicense(byte[] key) { this.key = key; }
		public override string LicenseKey { get { return key == null ? null : Encoding.Default.GetString(key).TrimEnd('\0'); } }
		public override void Dispose() { key = null; }
	}
}
