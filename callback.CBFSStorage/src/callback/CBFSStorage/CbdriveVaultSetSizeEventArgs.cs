using System;

namespace callback.CBFSStorage {
/// <summary>
/// Provides data for the VaultSetSize event of the CBFSStorage Drive class.
/// </summary>
/// <remarks>
/// CBFSStorageドライブクラスのVaultSetSizeイベントにデータを提供します。
/// </remarks>
public class CbdriveVaultSetSizeEventArgs : EventArgs {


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
  /// The new size of the vault.
  /// </summary>
  /// <remarks>
  /// The new size of the vault.
  /// </remarks>
  public long NewSize {
    // Supplied by the caller and read-only; the handler must grow or shrink its storage to exactly
    // this many bytes.
    get { return _NewSize; }
  }
  internal long _NewSize = 0;  // Long64;
  
  /// <summary>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </summary>
  /// <remarks>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </remarks>
  public int ResultCode {
    // Zero by default, so a handler that does not set it reports the resize as done.
    get { return _ResultCode; }
    set { _ResultCode = value; }
  }
  internal int _ResultCode = 0;  // Integer;
  #endregion
  
  internal string Charset = null;
}
}
