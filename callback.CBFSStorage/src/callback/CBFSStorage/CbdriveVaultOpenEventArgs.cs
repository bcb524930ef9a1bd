using System;

namespace callback.CBFSStorage {
/// <summary>
/// Provides data for the VaultOpen event of the CBFSStorage Drive class.
/// </summary>
/// <remarks>
/// CBFSStorageドライブクラスのVaultOpenイベントにデータを提供します。
/// </remarks>
public class CbdriveVaultOpenEventArgs : EventArgs {


  #region Properties
  /// <summary>
  /// The name of the vault.
  /// </summary>
  /// <remarks>
  /// The name of the vault.
  /// </remarks>
  public string Vault {
    get { return _Vault; }
  }
  internal string _Vault = null;  // MarshaledStringPtr;
  
  /// <summary>
  /// A handle assigned to the vault being opened.
  /// </summary>
  /// <remarks>
  /// A handle assigned to the vault being opened.
  /// </remarks>
  public long VaultHandle {
    // Writable so the handler can assign its own handle at open; later events receive this value
    // back as a read-only VaultHandle, so it should identify the vault uniquely while it stays
    // open.
    get { return _VaultHandle; }
    set { _VaultHandle = value; }
  }
  internal long _VaultHandle = 0;  // Long64;
  
  /// <summary>
  /// Specifies the vault open mode.
  /// </summary>
  /// <remarks>
  /// Specifies the vault open mode.
  /// </remarks>
  public int OpenMode {
    // Read-only because the mode comes in from the caller; the shown code gives no meaning to its
    // integer values.
    get { return _OpenMode; }
  }
  internal int _OpenMode = 0;  // Integer;
  
  /// <summary>
  /// Indicates whether the vault will be accessed in read-only mode.
  /// </summary>
  /// <remarks>
  /// Indicates whether the vault will be accessed in read-only mode.
  /// </remarks>
  public bool ReadOnly {
    // Writable in both directions, so the handler may read the requested access and also force it
    // to read-only; it defaults to false.
    get { return _ReadOnly; }
    set { _ReadOnly = value; }
  }
  internal bool _ReadOnly = false;  // Boolean;
  
  /// <summary>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system. This mechanism can be used to control access to the disk.
  /// </summary>
  /// <remarks>
  ///  If the event handler sets a non-zero value, the CBFS Storage will report an error to the operating system. This mechanism can be used to control access to the disk.
  /// </remarks>
  public int ResultCode {
    // Defaults to zero, which lets the open proceed; a non-zero value refuses it, and this is how
    // access to the disk can be denied.
    get { return _ResultCode; }
    set { _ResultCode = value; }
  }
  internal int _ResultCode = 0;  // Integer;
  #endregion
  
  internal string Charset = null;
}
}
