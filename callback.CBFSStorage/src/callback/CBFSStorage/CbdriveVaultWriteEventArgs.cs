using System;

namespace callback.CBFSStorage {
/// <summary>
/// Provides data for the VaultWrite event of the CBFSStorage Drive class.
/// </summary>
/// <remarks>
/// CBFSStorageドライブクラスのVaultWriteイベントにデータを提供します。
/// </remarks>
public class CbdriveVaultWriteEventArgs : EventArgs {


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
  /// The buffer that holds the data to write.
  /// </summary>
  /// <remarks>
  /// The buffer that holds the data to write.
  /// </remarks>
  public IntPtr Buffer {
    // Unmanaged memory that is valid only during the handler call; copy the data out with
    // Marshal.Copy before returning.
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
    // Exactly this many bytes at Buffer are to be written at Offset; reading past Count goes
    // beyond the supplied data.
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
    // Left at zero, the write counts as successful, so any failure has to be reported with a
    // non-zero value.
    get { return _ResultCode; }
    set { _ResultCode = value; }
  }
  internal int _ResultCode = 0;  // Integer;
  #endregion
  
  internal string Charset = null;
}
}
