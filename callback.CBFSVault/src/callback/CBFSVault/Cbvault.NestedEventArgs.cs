/*
 * Holds the argument objects and reuse pools for the callbacks that Cbvault's Fire methods raise.
 * Each callback kind has a class of public fields and a private queue-based pool. A Fire method
 * takes an instance from its pool and fills every field from the native parameter slots. It then
 * hands the instance to the subscribed handler, copies chosen fields back to the slots and returns
 * the instance to the pool. Because instances are reused, a handler must not keep its argument
 * object after it returns, since the next firing of the same kind overwrites the same fields.
 */
using System;
using System.ComponentModel;

namespace callback.CBFSVault
{
/// <summary>
/// The CBFSVault Component for .NET.
/// </summary>
/// <remarks>
/// CBFS Vault is a native .NET component for creating portable, encrypted storage containers.
/// </remarks>
public partial class Cbvault {

#region DataCompress event

	/// <summary>
	/// FireDataCompress copies only the addresses, not the bytes behind them. Afterwards it copies
	/// back just _OutSize and _ResultCode, so the handler has to write compressed bytes through the
	/// _OutData address itself.
	/// </summary>
	public class CbvaultDataCompressEventArgs
		{
			public IntPtr _InData;
			public int _InSize;
			public IntPtr _OutData;
			public int _OutSize;
			public int _CompressionLevel;
			public int _ResultCode;
			/// <summary>
			/// Charset is fetched from the client again on every firing before the handler runs, so
			/// it reflects the client's setting at that moment rather than at pool creation.
			/// </summary>
			public System.Text.Encoding Charset;
		}

		/// <summary>
		/// Reuse pool for compress arguments. Take and Return lock on the pool object itself, so
		/// native threads firing concurrently share it without corrupting the queue. The queue is
		/// unbounded and grows to the largest number of firings in flight at once. Example: two
		/// overlapping firings on an empty pool each allocate a new object, both are enqueued on
		/// return, and the pool then holds two.
		/// </summary>
		private class CbvaultDataCompressEventArgsPool : System.Collections.Generic.Queue<CbvaultDataCompressEventArgs>
		{
			/// <summary>
			/// Gives back the oldest returned instance, or a fresh one when the queue is empty.
			/// Every Fire method assigns every field before its handler runs, so values left from
			/// an earlier firing are never visible to a handler.
			/// </summary>
			public CbvaultDataCompressEventArgs Take()
			{
				lock (this)
				{
					// Count is tested under the same lock as Dequeue, so another thread cannot
					// empty the queue between the test and the removal.
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultDataCompressEventArgs();
				}
			}
			
			/// <summary>
			/// Call it exactly once per Take, after the write-back to the native slots is finished.
			/// Enqueuing the same instance twice would let two later firings share one object.
			/// </summary>
			public void Return(CbvaultDataCompressEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// DataCompress event

#region DataDecompress event

	/// <summary>
	/// FireDataDecompress reads _OutSize from slot 3 before the handler and writes it back to the
	/// same slot afterwards, together with _ResultCode. The decompressed bytes themselves must go
	/// into the memory at _OutData.
	/// </summary>
	public class CbvaultDataDecompressEventArgs
		{
			public IntPtr _InData;
			public int _InSize;
			public IntPtr _OutData;
			public int _OutSize;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		/// <summary>
		/// Same locking, reuse and growth rules as the compress pool.
		/// </summary>
		private class CbvaultDataDecompressEventArgsPool : System.Collections.Generic.Queue<CbvaultDataDecompressEventArgs>
		{
			public CbvaultDataDecompressEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultDataDecompressEventArgs();
				}
			}
			
			public void Return(CbvaultDataDecompressEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// DataDecompress event

#region DataDecrypt event

	/// <summary>
	/// All four pointers arrive as bare addresses with separate size fields. FireDataDecrypt writes
	/// back nothing but _ResultCode, so any decrypted output has to be placed into the memory at
	/// _Data.
	/// </summary>
	public class CbvaultDataDecryptEventArgs
		{
			public IntPtr _Key;
			public int _KeyLength;
			public IntPtr _Salt1;
			public int _Salt1Size;
			public IntPtr _Salt2;
			public int _Salt2Size;
			public IntPtr _Data;
			public int _DataSize;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		/// <summary>
		/// Same Take and Return contract as the other pools; one instance exists per decrypt firing
		/// that is in flight at the same time.
		/// </summary>
		private class CbvaultDataDecryptEventArgsPool : System.Collections.Generic.Queue<CbvaultDataDecryptEventArgs>
		{
			public CbvaultDataDecryptEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultDataDecryptEventArgs();
				}
			}
			
			public void Return(CbvaultDataDecryptEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// DataDecrypt event

#region DataEncrypt event

	/// <summary>
	/// Matches the decrypt arguments field for field. FireDataEncrypt likewise returns only
	/// _ResultCode, so the handler transforms the bytes in the memory at _Data.
	/// </summary>
	public class CbvaultDataEncryptEventArgs
		{
			public IntPtr _Key;
			public int _KeyLength;
			public IntPtr _Salt1;
			public int _Salt1Size;
			public IntPtr _Salt2;
			public int _Salt2Size;
			public IntPtr _Data;
			public int _DataSize;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultDataEncryptEventArgsPool : System.Collections.Generic.Queue<CbvaultDataEncryptEventArgs>
		{
			public CbvaultDataEncryptEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultDataEncryptEventArgs();
				}
			}
			
			public void Return(CbvaultDataEncryptEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// DataEncrypt event

#region Error event

	/// <summary>
	/// This class and the progress arguments are the two without a result code, and FireError
	/// copies nothing back. ReportEventError also builds instances of this class directly instead
	/// of taking them from the pool, and it leaves Charset unset.
	/// </summary>
	public class CbvaultErrorEventArgs
		{
			public int _ErrorCode;
			public string _Description;
			public System.Text.Encoding Charset;
		}

		private class CbvaultErrorEventArgsPool : System.Collections.Generic.Queue<CbvaultErrorEventArgs>
		{
			public CbvaultErrorEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultErrorEventArgs();
				}
			}
			
			public void Return(CbvaultErrorEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// Error event

#region FileAfterCopy event

	/// <summary>
	/// Apart from _ResultCode, which FireFileAfterCopy copies back, every field is input only.
	/// </summary>
	public class CbvaultFileAfterCopyEventArgs
		{
			public string _SourcePath;
			public string _DestinationPath;
			public int _Attributes;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultFileAfterCopyEventArgsPool : System.Collections.Generic.Queue<CbvaultFileAfterCopyEventArgs>
		{
			public CbvaultFileAfterCopyEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultFileAfterCopyEventArgs();
				}
			}
			
			public void Return(CbvaultFileAfterCopyEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// FileAfterCopy event

#region FileBeforeCopy event

	/// <summary>
	/// FireFileBeforeCopy writes _Attributes, _Skip and _ResultCode back after the handler, so a
	/// handler may change the attributes or set _Skip. _DestinationExists and both paths are inputs
	/// only. Booleans travel in pointer-sized slots: any non-zero slot reads as true, and true is
	/// written back as 1.
	/// </summary>
	public class CbvaultFileBeforeCopyEventArgs
		{
			public string _SourcePath;
			public string _DestinationPath;
			public int _Attributes;
			public bool _DestinationExists;
			public bool _Skip;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultFileBeforeCopyEventArgsPool : System.Collections.Generic.Queue<CbvaultFileBeforeCopyEventArgs>
		{
			public CbvaultFileBeforeCopyEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultFileBeforeCopyEventArgs();
				}
			}
			
			public void Return(CbvaultFileBeforeCopyEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// FileBeforeCopy event

#region FilePasswordNeeded event

	/// <summary>
	/// _Password travels both ways. It is read from the native string in slot 1, and after the
	/// handler it is encoded back into that same buffer by StringToSPTRBuf, which also updates the
	/// buffer's size slot. _TTLInCache and _ResultCode are copied back as well.
	/// </summary>
	public class CbvaultFilePasswordNeededEventArgs
		{
			public string _FileName;
			public string _Password;
			public int _TTLInCache;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultFilePasswordNeededEventArgsPool : System.Collections.Generic.Queue<CbvaultFilePasswordNeededEventArgs>
		{
			public CbvaultFilePasswordNeededEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultFilePasswordNeededEventArgs();
				}
			}
			
			public void Return(CbvaultFilePasswordNeededEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// FilePasswordNeeded event

#region HashCalculate event

	/// <summary>
	/// _Hash is a native address that the handler fills. Only _ResultCode returns through the
	/// slots, and _HashSize comes in but is never written back.
	/// </summary>
	public class CbvaultHashCalculateEventArgs
		{
			public IntPtr _Password;
			public int _PasswordSize;
			public IntPtr _Salt;
			public int _SaltSize;
			public IntPtr _Hash;
			public int _HashSize;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultHashCalculateEventArgsPool : System.Collections.Generic.Queue<CbvaultHashCalculateEventArgs>
		{
			public CbvaultHashCalculateEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultHashCalculateEventArgs();
				}
			}
			
			public void Return(CbvaultHashCalculateEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// HashCalculate event

#region KeyDerive event

	/// <summary>
	/// Same layout as the hash arguments, with a key buffer in place of the hash. The derived key
	/// must be written through _Key, because only _ResultCode is copied back.
	/// </summary>
	public class CbvaultKeyDeriveEventArgs
		{
			public IntPtr _Password;
			public int _PasswordSize;
			public IntPtr _Salt;
			public int _SaltSize;
			public IntPtr _Key;
			public int _KeySize;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultKeyDeriveEventArgsPool : System.Collections.Generic.Queue<CbvaultKeyDeriveEventArgs>
		{
			public CbvaultKeyDeriveEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultKeyDeriveEventArgs();
				}
			}
			
			public void Return(CbvaultKeyDeriveEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// KeyDerive event

#region Progress event

	/// <summary>
	/// FireProgress copies back only _Stop, as 1 or zero. _CanStop, _Progress and _Total are inputs
	/// only.
	/// </summary>
	public class CbvaultProgressEventArgs
		{
			public int _Operation;
			public string _FileName;
			public int _Progress;
			public int _Total;
			public bool _CanStop;
			public bool _Stop;
			public System.Text.Encoding Charset;
		}

		private class CbvaultProgressEventArgsPool : System.Collections.Generic.Queue<CbvaultProgressEventArgs>
		{
			public CbvaultProgressEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultProgressEventArgs();
				}
			}
			
			public void Return(CbvaultProgressEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// Progress event

#region VaultClose event

	/// <summary>
	/// FireVaultClose reads _VaultHandle through a pointer to a 64-bit value, not from the slot
	/// itself. Only _ResultCode is written back, so a handler cannot change the handle here.
	/// </summary>
	public class CbvaultVaultCloseEventArgs
		{
			public long _VaultHandle;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultCloseEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultCloseEventArgs>
		{
			public CbvaultVaultCloseEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultCloseEventArgs();
				}
			}
			
			public void Return(CbvaultVaultCloseEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultClose event

#region VaultDelete event

	/// <summary>
	/// Names the vault only by the _Vault string, with no handle; _ResultCode is its sole output.
	/// </summary>
	public class CbvaultVaultDeleteEventArgs
		{
			public string _Vault;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultDeleteEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultDeleteEventArgs>
		{
			public CbvaultVaultDeleteEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultDeleteEventArgs();
				}
			}
			
			public void Return(CbvaultVaultDeleteEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultDelete event

#region VaultFlush event

	/// <summary>
	/// Follows the close arguments: the handle is read through a pointer, and only _ResultCode is
	/// returned.
	/// </summary>
	public class CbvaultVaultFlushEventArgs
		{
			public long _VaultHandle;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultFlushEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultFlushEventArgs>
		{
			public CbvaultVaultFlushEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultFlushEventArgs();
				}
			}
			
			public void Return(CbvaultVaultFlushEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultFlush event

#region VaultGetParentSize event

	/// <summary>
	/// _FreeSpace is read from, and written back to, the 64-bit location its slot points to, so the
	/// handler's value lands in the caller's variable. _Vault and _VaultHandle are inputs only.
	/// </summary>
	public class CbvaultVaultGetParentSizeEventArgs
		{
			public string _Vault;
			public long _VaultHandle;
			public long _FreeSpace;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultGetParentSizeEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultGetParentSizeEventArgs>
		{
			public CbvaultVaultGetParentSizeEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultGetParentSizeEventArgs();
				}
			}
			
			public void Return(CbvaultVaultGetParentSizeEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultGetParentSize event

#region VaultGetSize event

	/// <summary>
	/// _Size makes the same in-place 64-bit round trip as _FreeSpace in the parent-size arguments.
	/// </summary>
	public class CbvaultVaultGetSizeEventArgs
		{
			public long _VaultHandle;
			public long _Size;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultGetSizeEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultGetSizeEventArgs>
		{
			public CbvaultVaultGetSizeEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultGetSizeEventArgs();
				}
			}
			
			public void Return(CbvaultVaultGetSizeEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultGetSize event

#region VaultOpen event

	/// <summary>
	/// _VaultHandle is both input and output, because FireVaultOpen writes it back through its
	/// pointer. _ReadOnly and _ResultCode are written back too, while _OpenMode and _Vault are
	/// inputs only.
	/// </summary>
	public class CbvaultVaultOpenEventArgs
		{
			public string _Vault;
			public long _VaultHandle;
			public int _OpenMode;
			public bool _ReadOnly;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultOpenEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultOpenEventArgs>
		{
			public CbvaultVaultOpenEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultOpenEventArgs();
				}
			}
			
			public void Return(CbvaultVaultOpenEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultOpen event

#region VaultRead event

	/// <summary>
	/// _Offset arrives through a 64-bit pointer and _Buffer is a native address. Only _ResultCode
	/// is written back, so the data the handler reads has to be copied into the memory at _Buffer.
	/// </summary>
	public class CbvaultVaultReadEventArgs
		{
			public long _VaultHandle;
			public long _Offset;
			public IntPtr _Buffer;
			public int _Count;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultReadEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultReadEventArgs>
		{
			public CbvaultVaultReadEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultReadEventArgs();
				}
			}
			
			public void Return(CbvaultVaultReadEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultRead event

#region VaultSetSize event

	/// <summary>
	/// _NewSize arrives through a 64-bit pointer and is never written back; only _ResultCode
	/// returns.
	/// </summary>
	public class CbvaultVaultSetSizeEventArgs
		{
			public long _VaultHandle;
			public long _NewSize;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultSetSizeEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultSetSizeEventArgs>
		{
			public CbvaultVaultSetSizeEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultSetSizeEventArgs();
				}
			}
			
			public void Return(CbvaultVaultSetSizeEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultSetSize event

#region VaultWrite event

	/// <summary>
	/// The write counterpart of the read arguments: the handler consumes the data at _Buffer and
	/// reports back only _ResultCode.
	/// </summary>
	public class CbvaultVaultWriteEventArgs
		{
			public long _VaultHandle;
			public long _Offset;
			public IntPtr _Buffer;
			public int _Count;
			public int _ResultCode;
			public System.Text.Encoding Charset;
		}

		private class CbvaultVaultWriteEventArgsPool : System.Collections.Generic.Queue<CbvaultVaultWriteEventArgs>
		{
			public CbvaultVaultWriteEventArgs Take()
			{
				lock (this)
				{
					if (this.Count > 0)
						return this.Dequeue();
					else
						return new CbvaultVaultWriteEventArgs();
				}
			}
			
			public void Return(CbvaultVaultWriteEventArgs item)
			{
				lock (this)
				{
					this.Enqueue(item);
				}
			}
		}
#endregion /// VaultWrite event

}

}
