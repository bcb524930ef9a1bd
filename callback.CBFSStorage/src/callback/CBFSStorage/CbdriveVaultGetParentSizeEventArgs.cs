using System;

namespace callback.CBFSStorage {
/// <summary>
/// Provides data for the VaultGetParentSize event of the CBFSStorage Drive class.
/// </summary>
/// <remarks>
/// CBFSStorageドライブクラスのVaultGetParentSizeイベントにデータを提供します。
/// </remarks>
public class CbdriveVaultGetParentSizeEventArgs : EventArgs {


  #region Properties
  /// <summary>
  /// The name of the vault.
  /// </summary>
  /// <remarks>
  /// The name of the vault.
  /// </remarks>
  public string Vault {
    // Read-only to the handler because the value is filled in before the event is raised, through
    // the internal field; it may be null if no name was supplied.
    get { return _Vault; }
  }
  internal string _Vault = null;  // MarshaledStringPtr;
  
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
  /// The free space available to the vault.
  /// </summary>
  /// <remarks>
  /// The free space available to the vault.
  /// </remarks>
  public long FreeSpace {
    // Starts at zero, so a handler that never assigns it reports no free space available to the
    // vault.
    get { return _FreeSpace; }
    set { _FreeSpace = value; }
  }
  internal long _FreeSpace = 0;  // Long64;
  
  /// <summary>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </summary>
  /// <remarks>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </remarks>
  public int ResultCode {
    // Defaults to zero, meaning success; only a non-zero value set by the handler is treated as an
    // error.
    get { return _ResultCode; }
    set { _ResultCode = value; }
  }
  internal int _ResultCode = 0;  // Integer;
  #endregion
  
  internal string Charset = null;
}
}
