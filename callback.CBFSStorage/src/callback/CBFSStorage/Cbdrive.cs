using CbfsMemDrive;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;
using System.Security.Cryptography;


namespace callback.CBFSStorage
{
    /// <summary>
    ///   The <b>Cbdrive</b> component.
    /// </summary>
    [LicenseProvider(typeof(CbdriveExtraValues))]
    [DefaultEvent("OnVaultWrite")]
    public class Cbdrive : Component, IDriverEventSink
    {
        #region ' Private members....
        private CbDrive obj;
        private object syncObj;
        private License lob; 
        #endregion
        #region ' Ctor, Dtor & Run-time license...
        public Cbdrive() : this(null, null) { }
        
        public Cbdrive(String rtk) : this(null, rtk) { }

        public Cbdrive(IContainer container) : this(container, null) { }

        public Cbdrive( IContainer container, String rtk )
        {
            if (container != null)
                container.Add(this);

            try
            {
                // The native object receives this component as its event sink and shares syncObj,
                // so the same lock guards both native callbacks and InvokeEvent. syncObj is
                // assigned inline here because InvokeEvent locks on it; if it stayed null, the
                // lock would throw.
                obj = new CbDrive(this, syncObj = new object(), rtk);
                // The values set below are the same defaults the public properties declare in
                // their DefaultValue attributes. For example, AutoCompactAt reads back 25,
                // PageSize 4096 and PathSeparator 92, so the designer serializes nothing until a
                // value differs.
                obj.SetRevision(25);
                obj.SetIsCompressed(false);
                obj.SetIsEncrypted(false);
                obj.SetQuota(0);
                obj.SetGeneration(0);
                obj.SetOwner("");
                // The same text is the DefaultValue of Logo; keep both in step, or the designer
                // will write the default out as a change.
                obj.SetDescription("CBFS Storage");
                // Matches the DefaultValue of PageSize (4096).
                obj.SetMode(4096);
                // Matches the DefaultValue of PathSeparator (92).
                obj.SetLevel(92);
                obj.SetIsSparse(false);
                // Matches the DefaultValue(true) of ReportPossibleSize.
                obj.SetIsJournaled(true);
                obj.SetBatchSize(0);
                // Matches the DefaultValue(true) of UnmountOnTermination.
                obj.SetIsVerified(true);
                obj.SetIsSynchronous(false);
                obj.SetIsCached(false);
                // Matches the DefaultValue(true) of UseSystemCache.
                obj.SetIsReadAhead(true);
                obj.SetWindow(0);
                obj.SetTag("");
                obj.SetLocale("");
                obj.SetCursor(0);
                obj.SetAnchor(0);
            }
            catch (CbfsException) {}

            // License validation runs after the native object exists and even if initialization
            // threw a CbfsException, since that exception is swallowed above. A failed validation
            // throws out of the constructor, and the component has already been added to the
            // container by then.
            this.lob = LicenseManager.Validate(typeof(Cbdrive), this);
        }

        [Editor(typeof(AboutCbdriveTypeEditor), typeof(UITypeEditor))]
        [ParenthesizePropertyName(true), Description("Information about the component. Click to visit the product web page.")]
        [DefaultValue("CBFS Storage 2020 - www.vendor.example")]
        public string About
        {
            get
            {
                // The getter always returns this fixed build string, and the setter discards any
                // value. The property exists only so the designer shows it with its custom editor.
                return "CBFS Storage 2020 [Build 8031]";
            }
            set
            {
            }
        }

        [Category("CBDrive")]
        [DefaultValue("")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Runtime license key (derived automatically from the development license).")]
        public String RuntimeLicense 
        {
            // Null from the native side is turned into an empty string, which matches
            // DefaultValue("") so an unset key is not serialized.
            get { return obj.GetLogFile() ?? ""; }
            set { obj.SetLogFile(value); }
        }

        /// <summary>
        /// The license is released before the native object. lob is nulled so a second Dispose
        /// skips it, but obj is not nulled and is disposed again on each call.
        /// </summary>
        private void MyDispose()
        {
            if (this.lob != null)
            {
                this.lob.Dispose();
                this.lob = null;
            }

            if (obj != null)
                obj.Dispose();
        }

        /// <summary>
        /// MyDispose runs inside try/finally so base.Dispose still runs, and the component still
        /// leaves its container, even when releasing the native object throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                MyDispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion


        /// <summary>
        /// Fires to compress a block of data using a custom compression algorithm.
        /// </summary>
        [Description("Fires to compress a block of data using a custom compression algorithm.")]
        public event OnDataCompressHandler OnDataCompress;
                
        /// <summary>
        /// Called by the native layer through IDriverEventSink. Single-element arrays act as by-ref
        /// slots: their values are copied into the event args before the handler runs and copied
        /// back afterwards. outSize and resultCode must each have at least one element. With no
        /// subscriber, the slots are left exactly as passed in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataCompress(IntPtr inData, int inSize, IntPtr outData, int[] outSize, int compressionLevel, int[] resultCode)
        {
            if (OnDataCompress != null)
            {
                CbdriveDataCompressEventArgs e = new CbdriveDataCompressEventArgs();
                e.Charset = obj.GetCodePageName();
                e._InData = inData;
                e._InSize = inSize;
                e._OutData = outData;
                e._OutSize = outSize[0];
                e._CompressionLevel = compressionLevel;
                e._ResultCode = resultCode[0];

                try
                {                    
                    // With InvokeThrough set and the caller off the control's thread, the handler
                    // is marshalled onto that thread and this call blocks until it finishes.
                    // Otherwise it runs on the calling native thread.
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnDataCompress, e);
                    else
                        OnDataCompress(this, e);
                }
                catch (Exception ex)
                {
                    // An exception from the handler is never propagated into native code. It is
                    // wrapped with code -1 and first raised through OnError, then passed to the
                    // native layer. The out-values below are still copied back, so any fields the
                    // handler set before throwing take effect.
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the DataCompress event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                // Copied back unconditionally, so a handler that does nothing returns the same
                // outSize and resultCode it received.
                outSize[0] = e._OutSize;
                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to decompress a block of data using a custom compression algorithm.
        /// </summary>
        [Description("Fires to decompress a block of data using a custom compression algorithm.")]
        public event OnDataDecompressHandler OnDataDecompress;
                
        /// <summary>
        /// Same by-ref convention as FireDataCompress: outSize[0] and resultCode[0] are read before
        /// and written back after the handler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataDecompress(IntPtr inData, int inSize, IntPtr outData, int[] outSize, int[] resultCode)
        {
            if (OnDataDecompress != null)
            {
                CbdriveDataDecompressEventArgs e = new CbdriveDataDecompressEventArgs();
                e.Charset = obj.GetCodePageName();
                e._InData = inData;
                e._InSize = inSize;
                e._OutData = outData;
                e._OutSize = outSize[0];
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnDataDecompress, e);
                    else
                        OnDataDecompress(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the DataDecompress event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                // Copied back even if the handler threw partway.
                outSize[0] = e._OutSize;
                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to decrypt a block of data using a custom encryption implementation.
        /// </summary>
        [Description("Fires to decrypt a block of data using a custom encryption implementation.")]
        public event OnDataDecryptHandler OnDataDecrypt;
                
        /// <summary>
        /// Decryption happens in place in the data buffer, so only resultCode comes back through an
        /// array. The pointers are passed straight to the handler and are valid only for the
        /// duration of this call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataDecrypt(IntPtr key, int keyLength, IntPtr salt1, int salt1Size, IntPtr salt2, int salt2Size, IntPtr data, int dataSize, int[] resultCode)
        {
            if (OnDataDecrypt != null)
            {
                CbdriveDataDecryptEventArgs e = new CbdriveDataDecryptEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Key = key;
                e._KeyLength = keyLength;
                e._Salt1 = salt1;
                e._Salt1Size = salt1Size;
                e._Salt2 = salt2;
                e._Salt2Size = salt2Size;
                e._Data = data;
                e._DataSize = dataSize;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnDataDecrypt, e);
                    else
                        OnDataDecrypt(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the DataDecrypt event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                // Only the result code is copied back; anything else the handler wrote went
                // directly into native memory.
                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to encrypt a block of data using a custom encryption implementation.
        /// </summary>
        [Description("Fires to encrypt a block of data using a custom encryption implementation.")]
        public event OnDataEncryptHandler OnDataEncrypt;
                
        /// <summary>
        /// Mirrors FireDataDecrypt: the data buffer is transformed in place, and resultCode[0] is
        /// the only value returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireDataEncrypt(IntPtr key, int keyLength, IntPtr salt1, int salt1Size, IntPtr salt2, int salt2Size, IntPtr data, int dataSize, int[] resultCode)
        {
            if (OnDataEncrypt != null)
            {
                CbdriveDataEncryptEventArgs e = new CbdriveDataEncryptEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Key = key;
                e._KeyLength = keyLength;
                e._Salt1 = salt1;
                e._Salt1Size = salt1Size;
                e._Salt2 = salt2;
                e._Salt2Size = salt2Size;
                e._Data = data;
                e._DataSize = dataSize;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnDataEncrypt, e);
                    else
                        OnDataEncrypt(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the DataEncrypt event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires when the media and virtual drive have been ejected.
        /// </summary>
        [Description("Fires when the media and virtual drive have been ejected.")]
        public event OnEjectedHandler OnEjected;
                
        /// <summary>
        /// resultCode[0] is both the initial value shown to the handler and the value returned to
        /// the native side.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireEjected(int[] resultCode)
        {
            if (OnEjected != null)
            {
                CbdriveEjectedEventArgs e = new CbdriveEjectedEventArgs();
                e.Charset = obj.GetCodePageName();
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnEjected, e);
                    else
                        OnEjected(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the Ejected event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires if an unhandled error occurs during an event.
        /// </summary>
        [Description("Fires if an unhandled error occurs during an event.")]
        public event OnErrorHandler OnError;
                
        /// <summary>
        /// This method's catch does not call ReportEventError. A faulty OnError handler would
        /// otherwise re-enter OnError and could recurse.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireError(int errorCode, string description)
        {
            if (OnError != null)
            {
                CbdriveErrorEventArgs e = new CbdriveErrorEventArgs();
                e.Charset = obj.GetCodePageName();
                e._ErrorCode = errorCode;
                e._Description = description;

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnError, e);
                    else
                        OnError(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the Error event handler: " + ex.Message);
                    // The exception goes only to the native layer here, for the same reason:
                    // raising OnError again would repeat the failure.
                    obj.ReportException(oce);
                }

            }
        }



        /// <summary>
        /// Fires if a password is needed to open an encrypted file.
        /// </summary>
        [Description("Fires if a password is needed to open an encrypted file.")]
        public event OnFilePasswordNeededHandler OnFilePasswordNeeded;
                
        /// <summary>
        /// password[0] carries the currently known password in and the handler's answer out. Both
        /// arrays need at least one element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireFilePasswordNeeded(string fileName, string[] password, int[] resultCode)
        {
            if (OnFilePasswordNeeded != null)
            {
                CbdriveFilePasswordNeededEventArgs e = new CbdriveFilePasswordNeededEventArgs();
                e.Charset = obj.GetCodePageName();
                e._FileName = fileName;
                e._Password = password[0];
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnFilePasswordNeeded, e);
                    else
                        OnFilePasswordNeeded(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the FilePasswordNeeded event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                // Whatever the handler left in Password is returned, including the original value
                // if it was not changed.
                password[0] = e._Password;
                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to calculate a password hash using a custom hashing implementation.
        /// </summary>
        [Description("Fires to calculate a password hash using a custom hashing implementation.")]
        public event OnHashCalculateHandler OnHashCalculate;
                
        /// <summary>
        /// The hash is written by the handler into native memory at hash, up to hashSize bytes.
        /// Only the result code travels back through an array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireHashCalculate(IntPtr password, int passwordSize, IntPtr salt, int saltSize, IntPtr hash, int hashSize, int[] resultCode)
        {
            if (OnHashCalculate != null)
            {
                CbdriveHashCalculateEventArgs e = new CbdriveHashCalculateEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Password = password;
                e._PasswordSize = passwordSize;
                e._Salt = salt;
                e._SaltSize = saltSize;
                e._Hash = hash;
                e._HashSize = hashSize;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnHashCalculate, e);
                    else
                        OnHashCalculate(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the HashCalculate event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to derive an encryption key using a custom key derivation implementation.
        /// </summary>
        [Description("Fires to derive an encryption key using a custom key derivation implementation.")]
        public event OnKeyDeriveHandler OnKeyDerive;
                
        /// <summary>
        /// The derived key is written into native memory at key, up to keySize bytes. Only
        /// resultCode is copied back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireKeyDerive(IntPtr password, int passwordSize, IntPtr salt, int saltSize, IntPtr key, int keySize, int[] resultCode)
        {
            if (OnKeyDerive != null)
            {
                CbdriveKeyDeriveEventArgs e = new CbdriveKeyDeriveEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Password = password;
                e._PasswordSize = passwordSize;
                e._Salt = salt;
                e._SaltSize = saltSize;
                e._Key = key;
                e._KeySize = keySize;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnKeyDerive, e);
                    else
                        OnKeyDerive(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the KeyDerive event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to indicate the progress of long-running vault operations.
        /// </summary>
        [Description("Fires to indicate the progress of long-running vault operations.")]
        public event OnProgressHandler OnProgress;
                
        /// <summary>
        /// stop[0] goes in as the current request and comes back as the handler's decision. canStop
        /// is passed as given, and the stop flag is copied back whatever canStop says.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireProgress(int operation, int progress, int total, bool canStop, bool[] stop)
        {
            if (OnProgress != null)
            {
                CbdriveProgressEventArgs e = new CbdriveProgressEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Operation = operation;
                e._Progress = progress;
                e._Total = total;
                e._CanStop = canStop;
                e._Stop = stop[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnProgress, e);
                    else
                        OnProgress(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the Progress event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                // Copied back even when canStop is false; whether that is honoured is up to the
                // native side.
                stop[0] = e._Stop;

            }
        }



        /// <summary>
        /// Fires to close a callback mode vault.
        /// </summary>
        [Description("Fires to close a callback mode vault.")]
        public event OnVaultCloseHandler OnVaultClose;
                
        /// <summary>
        /// Callback-mode storage event. vaultHandle is the value the host returned from
        /// OnVaultOpen.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultClose(long vaultHandle, int[] resultCode)
        {
            if (OnVaultClose != null)
            {
                CbdriveVaultCloseEventArgs e = new CbdriveVaultCloseEventArgs();
                e.Charset = obj.GetCodePageName();
                e._VaultHandle = vaultHandle;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultClose, e);
                    else
                        OnVaultClose(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultClose event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to delete a callback mode vault.
        /// </summary>
        [Description("Fires to delete a callback mode vault.")]
        public event OnVaultDeleteHandler OnVaultDelete;
                
        /// <summary>
        /// Receives the vault name, not a handle, because the vault is not open when it is deleted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultDelete(string vault, int[] resultCode)
        {
            if (OnVaultDelete != null)
            {
                CbdriveVaultDeleteEventArgs e = new CbdriveVaultDeleteEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Vault = vault;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultDelete, e);
                    else
                        OnVaultDelete(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultDelete event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to flush a callback mode vault's data out to storage.
        /// </summary>
        [Description("Fires to flush a callback mode vault's data out to storage.")]
        public event OnVaultFlushHandler OnVaultFlush;
                
        /// <summary>
        /// Only resultCode is returned; the handler flushes its own storage for the given handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultFlush(long vaultHandle, int[] resultCode)
        {
            if (OnVaultFlush != null)
            {
                CbdriveVaultFlushEventArgs e = new CbdriveVaultFlushEventArgs();
                e.Charset = obj.GetCodePageName();
                e._VaultHandle = vaultHandle;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultFlush, e);
                    else
                        OnVaultFlush(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultFlush event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to determine how much free space is available for growing a callback mode vault.
        /// </summary>
        [Description("Fires to determine how much free space is available for growing a callback mode vault.")]
        public event OnVaultGetParentSizeHandler OnVaultGetParentSize;
                
        /// <summary>
        /// freeSpace[0] enters with the native side's initial value, so a handler that leaves it
        /// untouched returns that value unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultGetParentSize(string vault, long vaultHandle, long[] freeSpace, int[] resultCode)
        {
            if (OnVaultGetParentSize != null)
            {
                CbdriveVaultGetParentSizeEventArgs e = new CbdriveVaultGetParentSizeEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Vault = vault;
                e._VaultHandle = vaultHandle;
                e._FreeSpace = freeSpace[0];
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultGetParentSize, e);
                    else
                        OnVaultGetParentSize(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultGetParentSize event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                freeSpace[0] = e._FreeSpace;
                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to determine the size of a callback mode vault.
        /// </summary>
        [Description("Fires to determine the size of a callback mode vault.")]
        public event OnVaultGetSizeHandler OnVaultGetSize;
                
        /// <summary>
        /// size[0] is copied out to the handler and back, so the handler must set Size to report
        /// the real length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultGetSize(long vaultHandle, long[] size, int[] resultCode)
        {
            if (OnVaultGetSize != null)
            {
                CbdriveVaultGetSizeEventArgs e = new CbdriveVaultGetSizeEventArgs();
                e.Charset = obj.GetCodePageName();
                e._VaultHandle = vaultHandle;
                e._Size = size[0];
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultGetSize, e);
                    else
                        OnVaultGetSize(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultGetSize event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                size[0] = e._Size;
                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to open a new or existing callback mode vault.
        /// </summary>
        [Description("Fires to open a new or existing callback mode vault.")]
        public event OnVaultOpenHandler OnVaultOpen;
                
        /// <summary>
        /// Three values return: the handle the host chooses for later calls, the read-only flag,
        /// and the result code. The handle set here is what the other vault events receive.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultOpen(string vault, long[] vaultHandle, int openMode, bool[] readOnly, int[] resultCode)
        {
            if (OnVaultOpen != null)
            {
                CbdriveVaultOpenEventArgs e = new CbdriveVaultOpenEventArgs();
                e.Charset = obj.GetCodePageName();
                e._Vault = vault;
                e._VaultHandle = vaultHandle[0];
                e._OpenMode = openMode;
                e._ReadOnly = readOnly[0];
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultOpen, e);
                    else
                        OnVaultOpen(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultOpen event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                // Copy-back order does not matter, but all three must be written, or the native
                // side keeps stale values.
                vaultHandle[0] = e._VaultHandle;
                readOnly[0] = e._ReadOnly;
                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to read data from a callback mode vault.
        /// </summary>
        [Description("Fires to read data from a callback mode vault.")]
        public event OnVaultReadHandler OnVaultRead;
                
        /// <summary>
        /// The handler fills buffer with count bytes from offset. The buffer is native memory that
        /// lives only for this call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultRead(long vaultHandle, long offset, IntPtr buffer, int count, int[] resultCode)
        {
            if (OnVaultRead != null)
            {
                CbdriveVaultReadEventArgs e = new CbdriveVaultReadEventArgs();
                e.Charset = obj.GetCodePageName();
                e._VaultHandle = vaultHandle;
                e._Offset = offset;
                e._Buffer = buffer;
                e._Count = count;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultRead, e);
                    else
                        OnVaultRead(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultRead event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to resize a callback mode vault.
        /// </summary>
        [Description("Fires to resize a callback mode vault.")]
        public event OnVaultSetSizeHandler OnVaultSetSize;
                
        /// <summary>
        /// newSize is input only; only resultCode is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultSetSize(long vaultHandle, long newSize, int[] resultCode)
        {
            if (OnVaultSetSize != null)
            {
                CbdriveVaultSetSizeEventArgs e = new CbdriveVaultSetSizeEventArgs();
                e.Charset = obj.GetCodePageName();
                e._VaultHandle = vaultHandle;
                e._NewSize = newSize;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultSetSize, e);
                    else
                        OnVaultSetSize(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultSetSize event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }



        /// <summary>
        /// Fires to write data to a callback mode vault.
        /// </summary>
        [Description("Fires to write data to a callback mode vault.")]
        public event OnVaultWriteHandler OnVaultWrite;
                
        /// <summary>
        /// The buffer holds count bytes to store at offset; it is native memory valid only during
        /// the call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FireVaultWrite(long vaultHandle, long offset, IntPtr buffer, int count, int[] resultCode)
        {
            if (OnVaultWrite != null)
            {
                CbdriveVaultWriteEventArgs e = new CbdriveVaultWriteEventArgs();
                e.Charset = obj.GetCodePageName();
                e._VaultHandle = vaultHandle;
                e._Offset = offset;
                e._Buffer = buffer;
                e._Count = count;
                e._ResultCode = resultCode[0];

                try
                {                    
                    if (invoker != null && invoker.InvokeRequired)
                        InvokeEvent(OnVaultWrite, e);
                    else
                        OnVaultWrite(this, e);
                }
                catch (Exception ex)
                {
                    CbfsException oce = new CbfsException(ex, -1, "An unhandled error occurred in the VaultWrite event handler: " + ex.Message);
                    ReportEventError(oce);                    
                    obj.ReportException(oce);
                }


                resultCode[0] = e._ResultCode;

            }
        }

        /// <summary>
        /// Runs the OnError handlers directly on the current thread, not through InvokeThrough, so
        /// they can fire on a native thread even when other events are marshalled. An exception
        /// from an OnError handler here escapes to the Fire method's catch block.
        /// </summary>
        private void ReportEventError(CbfsException ce)
        {
            if (OnError != null)
            {
                CbdriveErrorEventArgs _e = new CbdriveErrorEventArgs();
                // The code and text come from the wrapped exception; for handler failures the code
                // is -1 and the text is the message built in the Fire method.
                _e._ErrorCode = ce.GetErrorCode();
                _e._Description = ce.GetMessageText();
                OnError(this, _e);
            }
        }



        #region ' Sync support...

        /// <summary>
        /// Calls the event handlers synchronously through the supplied Control instance to facilitate synchronization of
        /// the event with the rest of your application.
        /// </summary>
        [Browsable(true)]
        [Description("If set to a valid Control, all event calls are synchronized through it.")]
        [DefaultValue(null)]
        public Control InvokeThrough
        {
            // A null control, the default, means every event runs on the thread that raised it.
            get { return invoker; }
            set { invoker = value; }
        }

        private Control invoker = null;

        /// <summary>
        /// Marshals a handler onto the InvokeThrough control's thread while holding syncObj. It
        /// polls for completion in 10 ms steps through SyncWaiter.J instead of calling a blocking
        /// EndInvoke directly, so the wait on syncObj can be released while the handler runs. If
        /// the control's thread never pumps messages, this loop never ends.
        /// </summary>
        private void InvokeEvent( Delegate onEventDelegate, object onEventArgs )
        {
            lock (syncObj)
            {
                // The arguments follow the (sender, e) shape of every handler delegate in this
                // class.
                IAsyncResult iar = invoker.BeginInvoke(onEventDelegate, new object[] { this, onEventArgs });
                while (!iar.IsCompleted)
                    SyncWaiter.Wait(syncObj, 10);
                // EndInvoke rethrows any exception from the handler here, which the calling Fire
                // method then catches and reports.
                invoker.EndInvoke(iar);
            }
        } 
        #endregion

        #region C# + VB.Net
        /// <summary>
        /// Collection of access rules that define which processes may not access the virtual drive.
        /// </summary>
        [Browsable(false)]
        [Category("CBDrive")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Collection of access rules that define which processes may not access the virtual drive.")]
        public ProcessAccessRuleList AccessDeniedProcesses
        {
            get
            { try {
            // Each read builds a new list object over the native data, so two reads do not return
            // the same instance.
            return new ProcessAccessRuleList(obj.GetFolders(), true);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Collection of access rules that define which processes may access the virtual drive.
        /// </summary>
        [Browsable(false)]
        [Category("CBDrive")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Collection of access rules that define which processes may access the virtual drive.")]
        public ProcessAccessRuleList AccessGrantedProcesses
        {
            get
            { try {
            // Like AccessDeniedProcesses, a new list object is created on each read.
            return new ProcessAccessRuleList(obj.GetFiles(), true);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether a vault has been opened and mounted as a virtual drive.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Whether a vault has been opened and mounted as a virtual drive.")]
        [ReadOnly(true)]
        public Boolean Active
        {
            get
            { try { return obj.GetIsReadOnly();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The free space percentage threshold a vault must reach to be eligible for automatic compaction.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(25)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The free space percentage threshold a vault must reach to be eligible for automatic compaction.")]
        public int AutoCompactAt
        {
            get
            { try { return obj.GetRevision();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetRevision(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the component should operate in callback mode.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Whether the component should operate in callback mode.")]
        public Boolean CallbackMode
        {
            get
            { try { return obj.GetIsCompressed();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsCompressed(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the component should open a vault in case-sensitive mode.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Whether the component should open a vault in case-sensitive mode.")]
        public Boolean CaseSensitive
        {
            get
            { try { return obj.GetIsEncrypted();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsEncrypted(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The default compression mode to use when creating files and alternate streams.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The default compression mode to use when creating files and alternate streams.")]
        public int DefaultFileCompression
        {
            get
            { try { return obj.GetQuota();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetQuota(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The default encryption mode to use when creating files and alternate streams.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The default encryption mode to use when creating files and alternate streams.")]
        public int DefaultFileEncryption
        {
            get
            { try { return obj.GetGeneration();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetGeneration(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The default encryption password to use when creating or opening files and alternate streams.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue("")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The default encryption password to use when creating or opening files and alternate streams.")]
        public string DefaultFilePassword
        {
            get
            { try { return obj.GetOwner();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetOwner(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The name of the virtual filesystem.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue("FAT32")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The name of the virtual filesystem.")]
        public string FileSystemName
        {
            get
            { try { return obj.GetComment();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetComment(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the vault is corrupted.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Whether the vault is corrupted.")]
        [ReadOnly(true)]
        public Boolean IsCorrupted
        {
            get
            { try { return obj.GetIsHidden();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The last modification time of the vault.
        /// </summary>
        [Category("CBDrive")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The last modification time of the vault.")]
        [ReadOnly(true)]
        public DateTime LastWriteTime
        {
            get
            { try { return obj.GetTimestamp();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// An application-defined text-based logo stored in the second page of a vault.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue("CBFS Storage")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("An application-defined text-based logo stored in the second page of a vault.")]
        public string Logo
        {
            get
            { try { return obj.GetDescription();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetDescription(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Collection of mounting points for the virtual drive.
        /// </summary>
        [Browsable(false)]
        [Category("CBDrive")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Collection of mounting points for the virtual drive.")]
        public MountingPointList MountingPoints
        {
            get
            { try {
            // A new MountingPointList is created on every read.
            return new MountingPointList(obj.GetMetrics(), true);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The vault's page size.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(4096)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The vault's page size.")]
        public int PageSize
        {
            get
            { try { return obj.GetMode();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetMode(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The path separator character to use when returning vault paths.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(92)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The path separator character to use when returning vault paths.")]
        public int PathSeparator
        {
            get
            { try { return obj.GetLevel();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetLevel(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The maximum amount of free space the vault could possibly have available.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0L)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The maximum amount of free space the vault could possibly have available.")]
        [ReadOnly(true)]
        public long PossibleFreeSpace
        {
            get
            { try { return obj.GetTotalBytes();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The maximum size the vault could possibly be.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0L)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The maximum size the vault could possibly be.")]
        [ReadOnly(true)]
        public long PossibleSize
        {
            get
            { try { return obj.GetFreeBytes();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether process access restrictions are enabled.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Whether process access restrictions are enabled.")]
        public Boolean ProcessRestrictionsEnabled
        {
            get
            { try { return obj.GetIsCaseSensitive();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsCaseSensitive(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the component should open a vault in read-only mode.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Whether the component should open a vault in read-only mode.")]
        public Boolean ReadOnly
        {
            get
            { try { return obj.GetIsSparse();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsSparse(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// How the component should report the virtual drive's size and free space to the OS.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(true)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("How the component should report the virtual drive's size and free space to the OS.")]
        public Boolean ReportPossibleSize
        {
            get
            { try { return obj.GetIsJournaled();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsJournaled(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The characteristic flags to create the virtual drive with. (Windows only).
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(16)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The characteristic flags to create the virtual drive with. (Windows only).")]
        public int StorageCharacteristics
        {
            get
            { try { return obj.GetRetries();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetRetries(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The type of virtual drive to create. (Windows only).
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The type of virtual drive to create. (Windows only).")]
        public int StorageType
        {
            get
            { try { return obj.GetInterval();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetInterval(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Stores application-defined data specific to this instance of the component.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0L)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Stores application-defined data specific to this instance of the component.")]
        public long Tag
        {
            get
            { try { return obj.GetDeadline();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetDeadline(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// How long vault events may execute before timing out. (Windows only).
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("How long vault events may execute before timing out. (Windows only).")]
        public int Timeout
        {
            get
            { try { return obj.GetBatchSize();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetBatchSize(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the virtual drive should be unmounted if the application terminates. (Windows only).
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(true)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Whether the virtual drive should be unmounted if the application terminates. (Windows only).")]
        public Boolean UnmountOnTermination
        {
            get
            { try { return obj.GetIsVerified();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsVerified(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the component should keep track of last access times for vault items.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Whether the component should keep track of last access times for vault items.")]
        public Boolean UseAccessTime
        {
            get
            { try { return obj.GetIsSynchronous();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsSynchronous(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the component should open a vault in journaling mode.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Whether the component should open a vault in journaling mode.")]
        public Boolean UseJournaling
        {
            get
            { try { return obj.GetIsCached();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsCached(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Whether the operating system's cache is used.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(true)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Whether the operating system's cache is used.")]
        public Boolean UseSystemCache
        {
            get
            { try { return obj.GetIsReadAhead();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetIsReadAhead(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The whole-vault encryption mode.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The whole-vault encryption mode.")]
        public int VaultEncryption
        {
            get
            { try { return obj.GetWindow();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetWindow(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The vault to create and/or open.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue("")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The vault to create and/or open.")]
        public string VaultFile
        {
            get
            { try { return obj.GetTag();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetTag(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The actual amount of free space the vault has available.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0L)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The actual amount of free space the vault has available.")]
        [ReadOnly(true)]
        public long VaultFreeSpace
        {
            get
            { try { return obj.GetUsedBytes();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The whole-vault encryption password.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue("")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The whole-vault encryption password.")]
        public string VaultPassword
        {
            get
            { try { return obj.GetLocale();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetLocale(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The actual size of the vault.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0L)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The actual size of the vault.")]
        public long VaultSize
        {
            get
            { try { return obj.GetSerial();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetSerial(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The maximum size a vault can be.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0L)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The maximum size a vault can be.")]
        public long VaultSizeMax
        {
            get
            { try { return obj.GetCursor();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetCursor(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// The minimum size a vault can be.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0L)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("The minimum size a vault can be.")]
        public long VaultSizeMin
        {
            get
            { try { return obj.GetAnchor();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
            set
            { try { obj.SetAnchor(value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Information about the state of the vault.
        /// </summary>
        [Category("CBDrive")]
        [DefaultValue(0)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Information about the state of the vault.")]
        [ReadOnly(true)]
        public int VaultState
        {
            get
            { try { return obj.GetState();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Adds an access rule to the AccessDeniedProcesses collection.
        /// </summary>
        public void AddDeniedProcess(string processFileName, int processId, bool childProcesses, int desiredAccess){
            { try { obj.x(processFileName, processId, childProcesses, desiredAccess); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Adds an access rule to the AccessGrantedProcesses collection.
        /// </summary>
        public void AddGrantedProcess(string processFileName, int processId, bool childProcesses, int desiredAccess){
            { try { obj.d(processFileName, processId, childProcesses, desiredAccess); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Adds a new mounting point for the virtual drive.
        /// </summary>
        public void AddMountingPoint(string mountingPoint, int flags, long authenticationId){
            { try { obj.v(mountingPoint, flags, authenticationId); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Registers a password for the specified file name.
        /// </summary>
        public void CacheFilePassword(string fileName, string password){
            { try { obj.u(fileName, password); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks the structures and state of the vault.
        /// </summary>
        public void CheckAndRepair(int flags){
            { try { obj.cK(flags); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks to see if a password can be used to open a file.
        /// </summary>
        public Boolean CheckFilePassword(string fileName, string password){
            { try {
            return obj.J(fileName, password);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks to see if a password can be used to open the vault.
        /// </summary>
        public Boolean CheckVaultPassword(string password){
            { try {
            return obj.cN(password);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Closes the currently open vault.
        /// </summary>
        public void CloseVault(Boolean force){
            { try { obj.cu(force); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Compacts the vault's underlying storage.
        /// </summary>
        public Boolean CompactVault(){
            { try {
            return obj.jh();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets and retrieves configuration settings. (Windows only).
        /// </summary>
        public string Config(string configurationString)
        {
            // The literal "NodeID" is answered by NodeIdentifier.o() and never reaches the native
            // configuration. Any other string, including unknown ones, is passed on, and native
            // failures become CBFSStorageCbdriveException.
            if (configurationString == "NodeID") return NodeIdentifier.o();
            try { return obj.ci(configurationString); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); }
        }

        /// <summary>
        /// Converts a vault path to a virtual drive path.
        /// </summary>
        public string ConvertToDrivePath(string vaultFilePath){
            { try {
            return obj.cV(vaultFilePath);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Converts a virtual drive path to a vault path.
        /// </summary>
        public string ConvertToVaultPath(string virtualFilePath){
            { try {
            return obj.cB(virtualFilePath);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Creates a new directory.
        /// </summary>
        public void CreateDirectory(string directory, Boolean createParents){
            { try { obj.I(directory, createParents); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Creates a new link.
        /// </summary>
        public void CreateLink(string linkName, string destinationName){
            { try { obj.e(linkName, destinationName); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Deletes an existing file.
        /// </summary>
        public void DeleteFile(string fileName){
            { try { obj.cM(fileName); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Deletes a file tag.
        /// </summary>
        public void DeleteFileTag(string fileName, int tagId, string tagName){
            { try { obj.K(fileName, tagId, tagName); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Ejects the media and virtual drive.
        /// </summary>
        public void EjectVolume(Boolean force){
            { try { obj.cX(force); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks if a file or directory exists.
        /// </summary>
        public Boolean FileExists(string fileName){
            { try {
            return obj.cd(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks if a file name matches a file mask.
        /// </summary>
        public Boolean FileMatchesMask(string mask, string fileName, Boolean caseSensitive){
            { try {
            return obj.E(mask, fileName, caseSensitive);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks if a file has a specific tag.
        /// </summary>
        public Boolean FileTagExists(string fileName, int tagId, string tagName){
            { try {
            return obj.U(fileName, tagId, tagName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Closes an active file search.
        /// </summary>
        public void FindClose(long searchHandle){
            { try { obj.cF(searchHandle); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Finds the first file or directory with a path that matches a file mask.
        /// </summary>
        public long FindFirst(string fileMask, int attributes, int flags){
            { try {
            // The returned handle is used by FindNext, the GetSearchResult methods and FindClose.
            return obj.x(fileMask, attributes, flags);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Finds the first file or directory with a path that matches a query expression. (callback mode only).
        /// </summary>
        public long FindFirstByQuery(string directory, string query, int flags){
            { try {
            // Produces a search handle just like FindFirst; the same FindNext, GetSearchResult and
            // FindClose calls apply to it.
            return obj.P(directory, query, flags);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Advances an active file search to the next result.
        /// </summary>
        public Boolean FindNext(long searchHandle){
            { try {
            // Returns false when the search has no more results, so the handle still needs
            // FindClose.
            return obj.cl(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Forcibly unmounts the virtual drive. (Windows only).
        /// </summary>
        public void ForceUnmount(string vaultFile){
            { try { obj.cJ(vaultFile); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Formats a volume at the specified path. (Windows only).
        /// </summary>
        public void FormatVolume(string volumeName, int flags){
            { try { obj.c(volumeName, flags); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Enquires on the current status of a driver.
        /// </summary>
        public int GetDriverStatus(string productGUID, int module){
            { try {
            return obj.w(productGUID, module);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the attributes for a virtual file.
        /// </summary>
        public int GetFileAttributes(string fileName){
            { try {
            return obj.cZ(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves file compression information.
        /// </summary>
        public int GetFileCompression(string fileName){
            { try {
            return obj.wA(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the creation time of a file.
        /// </summary>
        public DateTime GetFileCreationTime(string fileName){
            { try {
            return obj.wR(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves file encryption information.
        /// </summary>
        public int GetFileEncryption(string fileName){
            { try {
            return obj.wc(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the last access time of a file.
        /// </summary>
        public DateTime GetFileLastAccessTime(string fileName){
            { try {
            return obj.ww(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrives the last modification time of a file.
        /// </summary>
        public DateTime GetFileModificationTime(string fileName){
            { try {
            return obj.wH(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the logical size of a file.
        /// </summary>
        public long GetFileSize(string fileName){
            { try {
            return obj.wt(fileName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves a file tag with an integer identifier.
        /// </summary>
        public byte[] GetFileTag(string fileName, int tagId){
            { try {
            return obj.D(fileName, tagId);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves a file tag with a string identifier.
        /// </summary>
        public string GetFileTagAsAnsiString(string fileName, string tagName){
            { try {
            return obj.r(fileName, tagName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves a file tag with a string identifier.
        /// </summary>
        public bool GetFileTagAsBoolean(string fileName, string tagName){
            { try {
            return obj.P(fileName, tagName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves a file tag with a string identifier.
        /// </summary>
        public DateTime GetFileTagAsDateTime(string fileName, string tagName){
            { try {
            return obj.y(fileName, tagName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves a file tag with a string identifier.
        /// </summary>
        public long GetFileTagAsNumber(string fileName, string tagName){
            { try {
            return obj.L(fileName, tagName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves a file tag with a string identifier.
        /// </summary>
        public string GetFileTagAsString(string fileName, string tagName){
            { try {
            return obj.Z(fileName, tagName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves a file tag with a string identifier.
        /// </summary>
        public int GetFileTagDataType(string fileName, string tagName){
            { try {
            return obj.OB(fileName, tagName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the size of a file tag.
        /// </summary>
        public int GetFileTagSize(string fileName, int tagId){
            { try {
            return obj.OO(fileName, tagId);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the version of a module.
        /// </summary>
        public long GetModuleVersion(string productGUID, int module){
            { try {
            return obj.OV(productGUID, module);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Returns the process ID of the application thread that caused the currently executing event to fire.
        /// </summary>
        public int GetOriginatorProcessId(){
            { try {
            return obj.jj();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Returns the process name of the application thread that caused the currently executing event to fire.
        /// </summary>
        public string GetOriginatorProcessName(){
            { try {
            return obj.jk();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Returns the thread ID of the application thread that caused the currently executing event to fire.
        /// </summary>
        public int GetOriginatorThreadId(){
            { try {
            return obj.js();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Returns the user token of the application thread that caused the currently executing event to fire.
        /// </summary>
        public long GetOriginatorToken(){
            { try {
            return obj.ju();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves attributes of an existing search result.
        /// </summary>
        public int GetSearchResultAttributes(long searchHandle){
            { try {
            return obj.wo(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the creation time of an existing search result.
        /// </summary>
        public DateTime GetSearchResultCreationTime(long searchHandle){
            { try {
            return obj.we(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the full name of an existing search result.
        /// </summary>
        public string GetSearchResultFullName(long searchHandle){
            { try {
            return obj.wq(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the last access time of an existing search result.
        /// </summary>
        public DateTime GetSearchResultLastAccessTime(long searchHandle){
            { try {
            return obj.wp(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the link destination of an existing search result.
        /// </summary>
        public string GetSearchResultLinkDestination(long searchHandle){
            { try {
            return obj.wy(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the metadata size of an existing search result.
        /// </summary>
        public long GetSearchResultMetadataSize(long searchHandle){
            { try {
            return obj.wS(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the last modification time of an existing search result.
        /// </summary>
        public DateTime GetSearchResultModificationTime(long searchHandle){
            { try {
            return obj.wG(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the name of an existing search result.
        /// </summary>
        public string GetSearchResultName(long searchHandle){
            { try {
            return obj.wK(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Retrieves the size of an existing search result.
        /// </summary>
        public long GetSearchResultSize(long searchHandle){
            { try {
            return obj.wN(searchHandle);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Initializes a new driver instance. (Windows only).
        /// </summary>
        public void Initialize(string productGUID){
            { try { obj.wu(productGUID); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Extracts and installs one or more modules from a cabinet file. (Windows only).
        /// </summary>
        public int Install(string cabFileName, string productGUID, string pathToInstall, int modulesToInstall, int flags){
            { try {
            return obj.I(cabFileName, productGUID, pathToInstall, modulesToInstall, flags);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks whether the currently open vault is a CBFSStorage vault. (Windows only).
        /// </summary>
        public Boolean IsCBFSStorageVault(){
            { try {
            return obj.jA();}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks whether a drive is a CBFSStorage virtual drive. (Windows only).
        /// </summary>
        public Boolean IsCBFSStorageVolume(string volumeName){
            { try {
            return obj.wi(volumeName);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks if a directory is empty.
        /// </summary>
        public Boolean IsDirectoryEmpty(string directory){
            { try {
            return obj.wV(directory);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Checks if an icon is registered. (Windows only).
        /// </summary>
        public Boolean IsIconRegistered(string iconId){
            { try {
            return obj.wB(iconId);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Moves a file to a new location.
        /// </summary>
        public void MoveFile(string oldFileName, string newFileName, Boolean overwrite){
            { try { obj.n(oldFileName, newFileName, overwrite); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Opens a virtual file.
        /// </summary>
        public CBFSStorageStream OpenFile(string fileName, int openMode, Boolean readEnabled, Boolean writeEnabled, string password){
            { try {
            // The native file object is wrapped in a new stream, and the caller owns and must
            // dispose it.
            return new CBFSStorageStream(obj.l(fileName, openMode, readEnabled, writeEnabled, password));}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Opens a virtual file for random-access operations.
        /// </summary>
        public CBFSStorageStream OpenFileEx(string fileName, int openMode, Boolean readEnabled, Boolean writeEnabled, Boolean shareDenyRead, Boolean shareDenyWrite, int encryption, string password, int compression, int compressionLevel, int pagesPerBlock){
            { try {
            // As with OpenFile, the returned stream belongs to the caller.
            return new CBFSStorageStream(obj.R(fileName, openMode, readEnabled, writeEnabled, shareDenyRead, shareDenyWrite, encryption, password, compression, compressionLevel, pagesPerBlock));}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Opens the virtual drive's root directory data stream.
        /// </summary>
        public CBFSStorageStream OpenRootData(){
            { try {
            // The caller owns the returned stream.
            return new CBFSStorageStream(obj.jn());}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Opens a new or existing vault.
        /// </summary>
        public void OpenVault(int openMode){
            { try { obj.wM(openMode); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Opens a volume at the specified path. (Windows only).
        /// </summary>
        public void OpenVolume(string volumeName){
            { try { obj.wX(volumeName); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Registers an icon for the specified volume. (Windows only).
        /// </summary>
        public Boolean RegisterIcon(string iconPath, string productGUID, string iconId){
            { try {
            return obj.h(iconPath, productGUID, iconId);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Removes an access rule from the AccessDeniedProcesses collection.
        /// </summary>
        public void RemoveDeniedProcess(string processFileName, int processId){
            { try { obj.OS(processFileName, processId); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Removes an access rule from the AccessGrantedProcesses collection.
        /// </summary>
        public void RemoveGrantedProcess(string processFileName, int processId){
            { try { obj.Om(processFileName, processId); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Removes an existing mounting point for the virtual drive.
        /// </summary>
        public void RemoveMountingPoint(int index, string mountingPoint, int flags, long authenticationId){
            { try { obj.K(index, mountingPoint, flags, authenticationId); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Resets the volume icon. (Windows only).
        /// </summary>
        public void ResetIcon(){
            { try { obj.jd(); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Resolves the destination of a link to a fully-qualified path.
        /// </summary>
        public string ResolveLink(string linkName, Boolean normalize){
            { try {
            return obj.Ok(linkName, normalize);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets the attributes for a virtual file.
        /// </summary>
        public void SetFileAttributes(string fileName, int attributes){
            { try { obj.Oq(fileName, attributes); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Rewrites a file with the desired compression format.
        /// </summary>
        public void SetFileCompression(string fileName, int compression, int compressionLevel, int pagesPerBlock, string password){
            { try { obj.K(fileName, compression, compressionLevel, pagesPerBlock, password); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets the creation time for the specified file.
        /// </summary>
        public void SetFileCreationTime(string fileName, DateTime creationTime){
            { try { obj.OH(fileName, creationTime); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Rewrites a file with the desired encryption format.
        /// </summary>
        public void SetFileEncryption(string fileName, int encryption, string oldPassword, string newPassword){
            { try { obj.l(fileName, encryption, oldPassword, newPassword); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets the last access time for the specified file.
        /// </summary>
        public void SetFileLastAccessTime(string fileName, DateTime lastAccessTime){
            { try { obj.OA(fileName, lastAccessTime); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets the modification time for the specified file.
        /// </summary>
        public void SetFileModificationTime(string fileName, DateTime modificationTime){
            { try { obj.ON(fileName, modificationTime); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets the logical size of a file.
        /// </summary>
        public void SetFileSize(string fileName, long size, string password){
            { try { obj.q(fileName, size, password); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets or updates a file tag with an integer identifier.
        /// </summary>
        public void SetFileTag(string fileName, int tagId, byte[] data){
            { try { obj.d(fileName, tagId, data); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets or updates a file tag with a string identifier.
        /// </summary>
        public void SetFileTagAsAnsiString(string fileName, string tagName, string value){
            { try { obj.O(fileName, tagName, value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets or updates a file tag with a string identifier.
        /// </summary>
        public void SetFileTagAsBoolean(string fileName, string tagName, bool value){
            { try { obj.w(fileName, tagName, value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets or updates a file tag with a string identifier.
        /// </summary>
        public void SetFileTagAsDateTime(string fileName, string tagName, DateTime value){
            { try { obj.g(fileName, tagName, value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets or updates a file tag with a string identifier.
        /// </summary>
        public void SetFileTagAsNumber(string fileName, string tagName, long value){
            { try { obj.j(fileName, tagName, value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets or updates a file tag with a string identifier.
        /// </summary>
        public void SetFileTagAsString(string fileName, string tagName, string value){
            { try { obj.L(fileName, tagName, value); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Sets the volume icon. (Windows only).
        /// </summary>
        public void SetIcon(string iconId){
            { try { obj.wd(iconId); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Shuts down the operating system. (Windows only).
        /// </summary>
        public Boolean ShutdownSystem(string shutdownPrompt, int timeout, Boolean forceCloseApps, Boolean reboot){
            { try {
            return obj.y(shutdownPrompt, timeout, forceCloseApps, reboot);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Uninstalls one or more modules from an installation directory. (Windows only).
        /// </summary>
        public int Uninstall(string cabFileName, string productGUID, string installedPath, int flags){
            { try {
            return obj.N(cabFileName, productGUID, installedPath, flags);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Unregisters an icon registered for the specified volume. (Windows only).
        /// </summary>
        public Boolean UnregisterIcon(string productGUID, string iconId){
            { try {
            return obj.Ox(productGUID, iconId);}
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }

        /// <summary>
        /// Switches between 256 bit AES, 128 bit AES, AesFips, or Cleartext whole-vault encryption.
        /// </summary>
        public void UpdateVaultEncryption(int encryption, string oldPassword, string newPassword){
            { try { obj.T(encryption, oldPassword, newPassword); }
            catch (CbfsException _ex) { throw new CBFSStorageCbdriveException(_ex); } }
        }
        #endregion

        /// <summary>
        /// Each event has its own delegate type, and every one takes the same (sender, args) shape
        /// that InvokeEvent passes as an object array.
        /// </summary>
        public delegate void OnDataCompressHandler(object sender, CbdriveDataCompressEventArgs e);
        public delegate void OnDataDecompressHandler(object sender, CbdriveDataDecompressEventArgs e);
        public delegate void OnDataDecryptHandler(object sender, CbdriveDataDecryptEventArgs e);
        public delegate void OnDataEncryptHandler(object sender, CbdriveDataEncryptEventArgs e);
        public delegate void OnEjectedHandler(object sender, CbdriveEjectedEventArgs e);
        public delegate void OnErrorHandler(object sender, CbdriveErrorEventArgs e);
        public delegate void OnFilePasswordNeededHandler(object sender, CbdriveFilePasswordNeededEventArgs e);
        public delegate void OnHashCalculateHandler(object sender, CbdriveHashCalculateEventArgs e);
        public delegate void OnKeyDeriveHandler(object sender, CbdriveKeyDeriveEventArgs e);
        public delegate void OnProgressHandler(object sender, CbdriveProgressEventArgs e);
        public delegate void OnVaultCloseHandler(object sender, CbdriveVaultCloseEventArgs e);
        public delegate void OnVaultDeleteHandler(object sender, CbdriveVaultDeleteEventArgs e);
        public delegate void OnVaultFlushHandler(object sender, CbdriveVaultFlushEventArgs e);
        public delegate void OnVaultGetParentSizeHandler(object sender, CbdriveVaultGetParentSizeEventArgs e);
        public delegate void OnVaultGetSizeHandler(object sender, CbdriveVaultGetSizeEventArgs e);
        public delegate void OnVaultOpenHandler(object sender, CbdriveVaultOpenEventArgs e);
        public delegate void OnVaultReadHandler(object sender, CbdriveVaultReadEventArgs e);
        public delegate void OnVaultSetSizeHandler(object sender, CbdriveVaultSetSizeEventArgs e);
        public delegate void OnVaultWriteHandler(object sender, CbdriveVaultWriteEventArgs e);

    }
}
