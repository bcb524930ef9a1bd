/*
 * Wraps one index of a MemDrive as a NativeMountingPoint, forwarding the long Amount to the
 * drive's Position, Level to BlockSize, and Title to Alias for that index. Nothing is cached, so
 * each call reads or writes the drive directly.
 */
namespace CbfsMemDrive
{
	internal sealed class WideRecordItem : NativeMountingPoint
	{
		private MemDrive drive;
		private int index = -1;

		public WideRecordItem(MemDrive owner, int itemIndex)
		{
			drive = owner;
			index = itemIndex;
		}

		public override long Amount()
		{
			return drive.GetPosition(index);
		}

		public override void Amount(long value)
		{
			drive.SetPosition(index, value);
		}

		public override int Level()
		{
			return drive.GetBlockSize(index);
		}

		public override void Level(int value)
		{
			drive.SetBlockSize(index, value);
		}

		public override string Title()
		{
			return drive.GetAlias(index);
		}

		public override void Title(string value)
		{
			drive.SetAlias(index, value);
		}
	}
}
