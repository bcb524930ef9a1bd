using System;

namespace callback.CBFSStorage {
/// <summary>
/// Provides data for the VaultGetSize event of the CBFSStorage Drive class.
/// </summary>
/// <remarks>
/// CBFSStorageドライブクラスのVaultGetSizeイベントにデータを提供します。
/// </remarks>
public class CbdriveVaultGetSizeEventArgs : EventArgs {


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
  /// The size of the vault.
  /// </summary>
  /// <remarks>
  /// The size of the vault.
  /// </remarks>
  public long Size {
    // Starts at zero; the handler must assign the current vault size here, otherwise zero is what
    // gets reported.
    get { return _Size; }
    set { _Size = value; }
  }
  internal long _Size = 0;  // Long64;
  
  /// <summary>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </summary>
  /// <remarks>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system.
  /// </remarks>
  public int ResultCode {
    // Zero by default means success, so a handler that leaves it untouched signals no error.
    get { return _ResultCode; }
    set { _ResultCode = value; }
  }
  internal int _ResultCode = 0;  // Integer;
  #endregion
  
  internal string Charset = null;
}
}
