/*
 * Presents one indexed entry of a MemDrive as a NativeProcessAccessRule. Each getter and setter
 * override forwards to the drive's per-index Limit, FlagAt, Timeout or Label accessor. The object
 * keeps only the drive and the index, so every read or write goes straight to the drive.
 */
namespace CbfsMemDrive
{
	internal sealed class AltRecordItem : NativeProcessAccessRule
	{
		private MemDrive drive;
		private int index = -1;

		public AltRecordItem(MemDrive owner, int itemIndex)
		{
			drive = owner;
			index = itemIndex;
		}

		public override int Number()
		{
			return drive.GetLimit(index);
		}

		public override void Number(int value)
		{
			drive.SetLimit(index, value);
		}

		public override bool IsActive()
		{
			return drive.GetFlagAt(index);
		}

		public override void IsActive(bool value)
		{
			drive.SetFlagAt(index, value);
		}

		public override int Position()
		{
			return drive.GetTimeout(index);
		}

		public override void Position(int value)
		{
			drive.SetTimeout(index, value);
		}

		public override string Label()
		{
			return drive.GetLabel(index);
		}

		public override void Label(string value)
		{
			drive.SetLabel(index, value);
		}
	}
}
