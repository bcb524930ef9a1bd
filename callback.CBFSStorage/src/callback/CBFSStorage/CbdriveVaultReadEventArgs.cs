using System;

namespace callback.CBFSStorage {
/// <summary>
/// Provides data for the VaultRead event of the CBFSStorage Drive class.
/// </summary>
/// <remarks>
/// CBFSStorageドライブクラスのVaultReadイベントにデータを提供します。
/// </remarks>
public class CbdriveVaultReadEventArgs : EventArgs {


  #region Properties
  /// <summary>
  /// A handle to the vault.
  /// </summary>
  /// <remarks>
  /// A handle to the vault.
  /// </remarks>
  public long VaultHandle {
    get { return _VaultHandle; }
  }
  internal long _VaultHandle = 0;  // Long64;
  
  /// <summary>
  /// The location of the supplied block.
  /// </summary>
  /// <remarks>
  /// The location of the supplied block.
  /// </remarks>
  public long Offset {
    get { return _Offset; }
  }
  internal long _Offset = 0;  // Long64;
  
  /// <summary>
  /// The buffer that receives the data read.
  /// </summary>
  /// <remarks>
  /// The buffer that receives the data read.
  /// </remarks>
  public IntPtr Buffer {
    // Unmanaged memory that is valid only during the handler call; copy into it with Marshal.Copy
    // and never keep the pointer after the handler returns.
    get { return _Buffer; }
  }
  internal IntPtr _Buffer = IntPtr.Zero;
  
  /// <summary>
  /// The size of the buffer.
  /// </summary>
  /// <remarks>
  /// The size of the buffer.
  /// </remarks>
  public int Count {
    // The number of bytes to fill, starting at Buffer and matching the data at Offset; writing
    // beyond Count bytes corrupts the caller's memory.
    get { return _Count; }
  }
  internal int _Count = 0;  // Integer;
  
  /// <summary>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </summary>
  /// <remarks>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </remarks>
  public int ResultCode {
    // Left at zero, the read counts as successful whether or not the buffer was actually filled.
    get { return _ResultCode; }
    set { _ResultCode = value; }
  }
  internal int _ResultCode = 0;  // Integer;
  #endregion
  
  internal string Charset = null;
}
}
