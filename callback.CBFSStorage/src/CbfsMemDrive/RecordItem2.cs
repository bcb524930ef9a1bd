/*
 * Wraps one index of a MemDrive as a NativeProcessAccessRule, forwarding each getter and setter to
 * the drive's per-index Attribute, EnabledAt, Offset and Name accessors. Because the wrapper
 * stores only the drive and the index, values are read live on every call and written through
 * immediately.
 */
namespace CbfsMemDrive
{
	internal sealed class RecordItem2 : NativeProcessAccessRule
	{
		private MemDrive drive;
		private int index = -1;

		public RecordItem2(MemDrive owner, int itemIndex)
		{
			drive = owner;
			index = itemIndex;
		}

		public override int Number()
		{
			return drive.GetAttribute(index);
		}

		public override void Number(int value)
		{
			drive.SetAttribute(index, value);
		}

		public override bool IsActive()
		{
			return drive.GetEnabledAt(index);
		}

		public override void IsActive(bool value)
		{
			drive.SetEnabledAt(index, value);
		}

		public override int Position()
		{
			return drive.GetOffset(index);
		}

		public override void Position(int value)
		{
			drive.SetOffset(index, value);
		}

		public override string Label()
		{
			return drive.GetName(index);
		}

		public override void Label(string value)
		{
			drive.SetName(index, value);
		}
	}
}
