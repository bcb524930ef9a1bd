/*
 * Wraps a native storage file, reached through SolFSImport, as a component with properties, file
 * and directory operations, file tags and searches. Each instance registers itself in a static
 * table under a random integer key, and that key is passed to native code as user data so the
 * static forwarding methods can find the instance and call its event delegates. Settings are
 * gathered in fields while the instance is inactive. Create, CreateCB, Open or OpenCB then obtain
 * a native handle and pass it to Opened, which applies the remaining settings and reads the
 * storage's real parameters back into the fields. Most public operations call CheckClosed and
 * CheckActive first and turn the native result code into an exception through CheckStorageResult.
 * Close releases the handle and the table entry, and the next open registers the instance again.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using System.Collections;
using System.Text;
using System.Threading;

namespace CBFS_Storage
{	
    /// <summary>
    /// State lives in protected fields. Setters that call CheckNotActive hold values that take
    /// effect only at the next open. The per-instance Mutex m_Lock serializes creating, opening and
    /// closing on this instance.
    /// </summary>
    [Serializable]
    public class SolFSStorage: Component, IDisposable
    {
        /// <summary>
        /// Maps each registered instance's random int key to a GCHandle that holds the instance.
        /// The table is shared by all instances, and the key doubles as the user-data pointer given
        /// to native code. A callback that arrives with a key no longer in the table resolves to
        /// null and does nothing.
        /// </summary>
        protected static Hashtable g_Storages= new Hashtable();

        /// <summary>
        /// Messages for the negative result codes, indexed so that code -n selects entry n-1: -1
        /// gives the first entry and -37 (InternalError) gives the last of the 37 entries.
        /// CheckStorageResult relies on this order, so inserting or removing an entry shifts every
        /// message after it.
        /// </summary>
        protected static string[] ErrorStrings = {"Invalid storage file",
        "Invalid page size",
        "Storage file corrupted",
        "Too many transactions commiting",
        "File or directory already exists",
        "Active transaction already exists",
        "Tag already exists in the file",
        "File not found",
        "Path not found",
        "Sharing violation",
        "Seek beyond EOF",
        "No more files",
        "Invalid file name",
        "Cannot perform this operation on active storage",
        "Cannot perform this operation on not active storage",
        "Invalid password",
        "Cannot perform this operation on read only storage",
        "You can\'t use custom encryption because encryption handlers have not been set",
        "Out of memory",
        "Symbolic link destination file not found",
        "File is not a symbolic link",
        "Buffer is too small to contain the requested value",
        "Corrupted compressed data",
        "Invalid parameter",
        "Storage full",
        "Interrupted by user",
        "Tag not found",
        "Directory not empty",
        "Handle already closed",
        "Invalid file/stream handle",
        "Access to file/stream is denied",
        "You can\'t use custom encryption because compression handlers have not been set"
        , "Operation not implemented"
        , "Valid license key is not provided"
        , "Driver is not installed"
        , "License key expired"
        , "The storage file was created by the new version of CBFS Storage"
        };

        /// <summary>
        /// Creates a new storage whose backing data is reached only through the given file
        /// callbacks. Init runs first because it resets every field to its default and registers
        /// the instance; the option and handler assignments that follow overwrite those defaults.
        /// CheckCB throws before any native call if a required handler is null. The part size comes
        /// from m_PartSize, which Init sets to 0.
        /// </summary>
        public SolFSStorage(string fileName, 					//  Storage file name
        										bool overwrite,					//	True if you want to overwrite an existing file
                                                uint pageSize, 					//  Page size to use (if overwrite is true)
            	                        		bool useTransactions, 			//  If true, enable transactions (applies to new and existing files)
                	                    		bool useAccessTime, 			//  If true, enable file access time setting (applies to new and existing files)
                    	                		char pathSeparator, 			//  Character to use between dirs in a path (applies to new and existing files)
                        	            		string logo,					//	Storage logo
							SolFSFileCreateEvent OnFileCreate, 		//	File create event handler
							SolFSFileOpenEvent OnFileOpen,				//	File open event handler
							SolFSFileCloseEvent OnFileClose,			//	File close event handler
							SolFSFileFlushEvent OnFileFlush,			//	File flush event handler
							SolFSFileGetSizeEvent OnFileGetSize,		//	File get size event handler
							SolFSFileSetSizeEvent OnFileSetSize,		//	File set size event handler
							SolFSFileReadEvent OnFileRead,				//	File read event handler
							SolFSFileWriteEvent OnFileWrite,			//	File write event handler
							SolFSFileDeleteEvent OnFileDelete)			//	File delete event handler							
        {
							//	Init the component
							Init();

            m_UseTransactions= useTransactions;
            m_UseAccessTime= useAccessTime;
            m_PathSeparator= pathSeparator;

                            //  Remember the handlers
                            m_OnFileCreate= OnFileCreate;
                            m_OnFileOpen= OnFileOpen;
                            m_OnFileClose= OnFileClose;
                            m_OnFileFlush= OnFileFlush;
                            m_OnFileDelete= OnFileDelete;
                            m_OnFileGetSize= OnFileGetSize;
                            m_OnFileSetSize= OnFileSetSize;
                            m_OnFileRead= OnFileRead;
                            m_OnFileWrite= OnFileWrite;
							
							//	Ensure all handlers are set
							CheckCB();

							//	Create an storage via callback
							CreateCB(fileName, overwrite, pageSize, logo );
        }

        /// <summary>
        /// Same as the previous constructor, except that partSize is passed on to the native create
        /// call instead of m_PartSize.
        /// </summary>
        public SolFSStorage(string fileName, 					//  Storage file name
        										bool overwrite,					//	True if you want to overwrite an existing file
                                                uint pageSize,                  //  Page size to use (if overwrite is true)
                                                uint partSize,					//  Part size to use, in pages (if overwrite is true)
            	                        		bool useTransactions, 			//  If true, enable transactions (applies to new and existing files)
                	                    		bool useAccessTime, 			//  If true, enable file access time setting (applies to new and existing files)
                    	                		char pathSeparator, 			//  Character to use between dirs in a path (applies to new and existing files)
                        	            		string logo,					//	Storage logo
							SolFSFileCreateEvent OnFileCreate, 		//	File create event handler
							SolFSFileOpenEvent OnFileOpen,				//	File open event handler
							SolFSFileCloseEvent OnFileClose,			//	File close event handler
							SolFSFileFlushEvent OnFileFlush,			//	File flush event handler
							SolFSFileGetSizeEvent OnFileGetSize,		//	File get size event handler
							SolFSFileSetSizeEvent OnFileSetSize,		//	File set size event handler
							SolFSFileReadEvent OnFileRead,				//	File read event handler
							SolFSFileWriteEvent OnFileWrite,			//	File write event handler
							SolFSFileDeleteEvent OnFileDelete)			//	File delete event handler							
        {
							//	Init the component
							Init();

            m_UseTransactions= useTransactions;
            m_UseAccessTime= useAccessTime;
            m_PathSeparator= pathSeparator;

                            //  Remember the handlers
                            m_OnFileCreate= OnFileCreate;
                            m_OnFileOpen= OnFileOpen;
                            m_OnFileClose= OnFileClose;
                            m_OnFileFlush= OnFileFlush;
                            m_OnFileDelete= OnFileDelete;
                            m_OnFileGetSize= OnFileGetSize;
                            m_OnFileSetSize= OnFileSetSize;
                            m_OnFileRead= OnFileRead;
                            m_OnFileWrite= OnFileWrite;

                            //	Ensure all handlers are set
							CheckCB();
							
							//	Create an storage via callback
							CreateCB(fileName, overwrite, pageSize, partSize, logo );
        }
        
        /// <summary>
        /// Opens an existing callback-backed storage. openReadOnly is kept in m_ReadOnly as well as
        /// passed to OpenCB, so a later Open(StorageOpenMode) after Close opens the storage with
        /// the same read-only setting.
        /// </summary>
        public SolFSStorage(string fileName, 					//  Storage file name
        										bool openReadOnly,				//	True if you want to open an storage read-only
            	                        		bool useTransactions, 	    	//  If true, enable transactions (applies to new and existing files)
                	                    		bool useAccessTime, 			//  If true, enable file access time setting (applies to new and existing files)
                    	                		char pathSeparator, 			//  Character to use between dirs in a path (applies to new and existing files)
							SolFSFileCreateEvent OnFileCreate, 		//	File create event handler
							SolFSFileOpenEvent OnFileOpen,				//	File open event handler
							SolFSFileCloseEvent OnFileClose,			//	File close event handler
							SolFSFileFlushEvent OnFileFlush,			//	File flush event handler
							SolFSFileGetSizeEvent OnFileGetSize,		//	File get size event handler
							SolFSFileSetSizeEvent OnFileSetSize,		//	File set size event handler
							SolFSFileReadEvent OnFileRead,				//	File read event handler
							SolFSFileWriteEvent OnFileWrite,			//	File write event handler
							SolFSFileDeleteEvent OnFileDelete)			//	File delete event handler							
        {
							//	Init the component
							Init();

            m_UseTransactions= useTransactions;
            m_UseAccessTime= useAccessTime;
            m_PathSeparator= pathSeparator;

                            m_ReadOnly= openReadOnly;

                            //  Remember the handlers
                            m_OnFileCreate= OnFileCreate;
                            m_OnFileOpen= OnFileOpen;
                            m_OnFileClose= OnFileClose;
                            m_OnFileFlush= OnFileFlush;
                            m_OnFileDelete= OnFileDelete;
                            m_OnFileGetSize= OnFileGetSize;
                            m_OnFileSetSize= OnFileSetSize;
                            m_OnFileRead= OnFileRead;
                            m_OnFileWrite= OnFileWrite;
							
							//	Ensure all handlers are set
							CheckCB();

							//	Open an storage via callback			
							OpenCB(fileName, openReadOnly);
        }
        
        
        /// <summary>
        /// Creates a storage in a real file without callbacks. Because no file handler is set, IsCB
        /// stays false, so later calls such as Open(StorageOpenMode), Reopen and IsSolFSStorage use
        /// the file-based native entry points.
        /// </summary>
        public SolFSStorage(string fileName, 					//  Storage file name
        										bool overwrite,					//	True if you want to overwrite an existing file
                                                uint pageSize, 					//  Page size to use (if overwrite is true)
            	                        		bool useTransactions, 			//  If true, enable transactions (applies to new and existing files)
                	                    		bool useAccessTime, 			//  If true, enable file access time setting (applies to new and existing files)
                    	                		char pathSeparator, 			//  Character to use between dirs in a path (applies to new and existing files)
                        	            		string logo)					//	Storage logo
        {
							//	Init the component
							Init();
							
							m_UseTransactions= useTransactions;
							m_UseAccessTime= useAccessTime;
							m_PathSeparator= pathSeparator;

							//	Create storage
							Create(fileName, overwrite, pageSize, logo);
        }
        
        /// <summary>
        /// As the previous constructor, with an explicit part size handed to Create.
        /// </summary>
        public SolFSStorage(string fileName, 					//  Storage file name
        										bool overwrite,					//	True if you want to overwrite an existing file
                                                uint pageSize,                  //  Page size to use (if overwrite is true)
                                                uint partSize,					//  Part size to use, in pages (if overwrite is true)
            	                        		bool useTransactions, 			//  If true, enable transactions (applies to new and existing files)
                	                    		bool useAccessTime, 			//  If true, enable file access time setting (applies to new and existing files)
                    	                		char pathSeparator, 			//  Character to use between dirs in a path (applies to new and existing files)
                        	            		string logo)					//	Storage logo
        {
							//	Init the component
							Init();
							
							m_UseTransactions= useTransactions;
							m_UseAccessTime= useAccessTime;
							m_PathSeparator= pathSeparator;

							//	Create storage
							Create(fileName, overwrite, pageSize, partSize, logo);
        }
        
        /// <summary>
        /// Opens an existing file-backed storage, read-only when openReadOnly is true. This
        /// constructor passes the flag to Open but does not copy it into m_ReadOnly, so a reopen
        /// through Open(StorageOpenMode) uses whatever m_ReadOnly holds, false by default from
        /// Init.
        /// </summary>
        public SolFSStorage(string fileName, 					//  Storage file name
        										bool openReadOnly,				//	True if you want to open an storage read-only
            	                        		bool useTransactions, 	    	//  If true, enable transactions (applies to new and existing files)
                	                    		bool useAccessTime, 			//  If true, enable file access time setting (applies to new and existing files)
                    	                		char pathSeparator)				//  Character to use between dirs in a path (applies to new and existing files)
        {
							//	Init the component
							Init();

							m_UseTransactions= useTransactions;
							m_UseAccessTime= useAccessTime;
							m_PathSeparator= pathSeparator;

							m_Closed= false;
							//	Open an storage		
							Open(fileName, openReadOnly);
        }
        
        
        /// <summary>
        /// Opens an existing file-backed storage for writing; Open(fileName) passes false as the
        /// read-only flag.
        /// </summary>
        public SolFSStorage(string fileName, 					//  Storage file name
            	                        		bool useTransactions, 	    	//  If true, enable transactions (applies to new and existing files)
                	                    		bool useAccessTime, 			//  If true, enable file access time setting (applies to new and existing files)
                    	                		char pathSeparator)				//  Character to use between dirs in a path (applies to new and existing files)
        {
							//	Init the component
							Init();

							m_UseTransactions= useTransactions;
							m_UseAccessTime= useAccessTime;
							m_PathSeparator= pathSeparator;

							//	Open an storage		
							Open(fileName);
        }

		/// <summary>
		/// Chains to the parameterless constructor, so the instance is initialized and registered
		/// before it is added; the container then disposes it together with its other components.
		/// </summary>
		public SolFSStorage(System.ComponentModel.IContainer container) : this()
		{
			//	Add us to Container's components list
			container.Add(this);
		}

		/// <summary>
		/// Leaves the instance inactive with default settings; set FileName and other properties,
		/// then call Open(StorageOpenMode) to create or open the storage.
		/// </summary>
		public SolFSStorage() 
		{
			//	Init the component
			Init();
		}

		/// <summary>
		/// FinalClose runs for both disposing values, so the native handle and the table entry are
		/// released and Closed becomes true before the base component is disposed.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			//	Close the file, but don't raise any errors if failed
			FinalClose();

			//	Dispose of the parent
			base.Dispose(disposing);
		}

		/// <summary>
		/// Win32 error codes the native calls may return alongside the library's negative codes;
		/// the search and tag methods treat some of them as normal outcomes rather than failures.
		/// </summary>
		internal const int ERROR_FILE_NOT_FOUND= 2;
		internal const int ERROR_NO_MORE_FILES= 18;
		internal const int ERROR_HANDLE_EOF= 38;
		internal const int ERROR_INVALID_PARAMETER= 87;
		internal const int ERROR_MORE_DATA= 234;
		internal const int ERROR_INTERNAL_ERROR= 1359;
		/// <summary>
		/// Lowest negative code with an entry in ErrorStrings. The forwarding callbacks also return
		/// it when a user handler throws.
		/// </summary>
		internal const int InternalError= -37;

		/// <summary>
		/// Public bit values grouped by name prefix. Values repeat across groups (1u and 2u appear
		/// in several), so a value is meaningful only together with values of its own group.
		/// </summary>
		public const uint SOLFS_MODULE_PNP_BUS_DRIVER= 1u;
		public const uint SOLFS_MODULE_DISK_DRIVER= 2u;
		public const uint SOLFS_MODULE_FS_DRIVER= 4u;
		public const uint SOLFS_MODULE_NET_REDIRECTOR_DLL= 65536u;
		public const uint SOLFS_MODULE_MOUNT_NOTIFIER_DLL= 131072u;
		public const uint SOLFS_PROCESS_GRANTED= 1u;
		public const uint SOLFS_PROCESS_DENIED= 2u;
		public const uint SOLFS_PROCESS_ACCESS_READ= 1u;
		public const uint SOLFS_PROCESS_ACCESS_WRITE= 2u;
		public const uint SOLFS_PROCESS_BY_ID= 1u;
		public const uint SOLFS_PROCESS_BY_NAME= 2u;
		public const uint SOLFS_PROCESS_ID_ALL= 4294967295u;
		public const uint SOLFS_SYMLINK_SIMPLE= 65536u;
		public const uint SOLFS_SYMLINK_MOUNT_MANAGER= 131072u;
		public const uint SOLFS_SYMLINK_NETWORK= 262144u;
		public const uint SOLFS_SYMLINK_LOCAL= 268435456u;
		public const uint SOLFS_SYMLINK_NETWORK_ALLOW_MAP_AS_DRIVE= 1u;
		public const uint SOLFS_SYMLINK_NETWORK_HIDDEN_SHARE= 2u;
		public const uint SOLFS_SYMLINK_NETWORK_READ_NETWORK_ACCESS= 4u;
		public const uint SOLFS_SYMLINK_NETWORK_WRITE_NETWORK_ACCESS= 8u;
		public const uint SOLFS_SYMLINK_DEBUG= 1073741824u;
		public const uint SOLFS_SYMLINK_SYSTEM_DEBUG= 2147483648u;
		
		/// <summary>
		/// Registers this instance in g_Storages. It draws random keys until one is unused, then
		/// allocates a normal GCHandle so the static table keeps the object reachable. That means
		/// the instance cannot be collected until FreeHash frees the handle. The work is done under
		/// this instance's m_Lock.
		/// </summary>
		protected void CreateHash()
		{
			int key= 0;
			System.Random rnd= new Random();

			m_Lock.WaitOne();
			try
			{
				//	Generate a random key
				do
				{
					// Random.Next returns a non-negative int, so keys lie between 0 and
					// int.MaxValue - 1.
					key= rnd.Next();
				}while(g_Storages.ContainsKey(key));

				GCHandle hnd= GCHandle.Alloc(this);
				g_Storages.Add(key, hnd);

				// The key itself, not an object address, becomes the user-data pointer handed to
				// native code and returned in every callback.
				m_This		= new IntPtr(key);
			}
			finally
			{
				m_Lock.ReleaseMutex();
			}
		}

		/// <summary>
		/// Turns the user-data pointer from a native callback back into its instance, or null when
		/// the key is not registered. The forwarding methods treat null as nothing to do and report
		/// success.
		/// </summary>
		protected static SolFSStorage GetFromHash(IntPtr hash)
		{
			if(g_Storages.ContainsKey(hash.ToInt32()))
				return (SolFSStorage)((GCHandle)g_Storages[hash.ToInt32()]).Target;

			return null;
		}
		
		/// <summary>
		/// Removes this instance's entry, frees its GCHandle and clears m_This, so repeated calls
		/// do nothing. PreOpen checks m_This and registers again before the next open.
		/// </summary>
		protected void FreeHash()
		{
			if(m_This != IntPtr.Zero && g_Storages.ContainsKey(((IntPtr)m_This).ToInt32()))
			{
				GCHandle hnd= (GCHandle)g_Storages[((IntPtr)m_This).ToInt32()];
				g_Storages.Remove(((IntPtr)m_This).ToInt32());
				hnd.Free();
				m_This= IntPtr.Zero;
			}
		}
		
		//	Protected members
		protected static string m_Key;
		/// <summary>
		/// Taken by CreateHash, Close and the create and open methods. A Mutex can be acquired
		/// again by the thread that already owns it, which lets Open(StorageOpenMode) hold it while
		/// calling Create or Open, which take it too.
		/// </summary>
		protected Mutex m_Lock;
		/// <summary>
		/// True from the start of Opened until Close succeeds. CheckActive and CheckNotActive test
		/// it, and several setters use it to decide whether to push a value to native code at once
		/// or only store it.
		/// </summary>
		protected bool m_Active;
		/// <summary>
		/// Set by FinalClose; from then on CheckClosed throws ObjectDisposedException in most
		/// members.
		/// </summary>
		protected bool m_Closed;

		protected bool m_ReadOnly;
		protected bool m_FixedSize;
		
		/// <summary>
		/// Open-time options passed to the native create and open calls. Their setters refuse
		/// changes while active, because the open handle would not see them.
		/// </summary>
		protected bool m_UseTransactions;
		protected bool m_UseAccessTime;
		protected bool m_UseSystemCache;
		protected bool m_UseParentSize;
		protected bool m_CaseSensitive;
		
		/// <summary>
		/// After Opened this holds the separator the storage reports, so for an existing file it
		/// may differ from the one requested.
		/// </summary>
		protected char m_PathSeparator;
		protected string m_FileName;
		protected string m_Logo;
		protected string m_FilesPassword;
		protected string m_StoragePassword;
		protected SolFSEncryption m_FilesEncryption;
								
		protected SolFSEncryption m_StorageEncryption;
		protected SolFSCompression m_Compression;
		protected uint m_AutoCompact;
		/// <summary>
		/// Defaults to 512 and is replaced by the storage's page size in Opened. PageCacheSize uses
		/// it to convert between bytes and pages.
		/// </summary>
		protected uint m_PageSize;
		/// <summary>
		/// Receives the storage's pages-per-part value in Opened; the create overloads without a
		/// part-size parameter pass it on.
		/// </summary>
		protected uint m_PartSize;
		protected uint m_MaxNonPagedNameLength;		
		/// <summary>
		/// Applied at creation only when non-zero; Opened and the MaxSize getter refresh it from
		/// the storage.
		/// </summary>
		protected ulong m_MaxSize;
		protected uint m_CompressionLevel;
		/// <summary>
		/// Cache size in bytes; the native side takes and reports a page count.
		/// </summary>
		protected long m_PageCacheSize;
		
		protected object m_Tag;
		
		/// <summary>
		/// User event handlers. The forwarding methods read these fields on every call. IsCB,
		/// IsEncryptionCB and IsCompressionCB inspect them to choose which native entry points and
		/// handler registrations are used.
		/// </summary>
		protected SolFSFileCreateEvent m_OnFileCreate;
		protected SolFSFileOpenEvent m_OnFileOpen;
		protected SolFSFileCloseEvent m_OnFileClose;
		protected SolFSFileFlushEvent m_OnFileFlush;
		protected SolFSFileGetSizeEvent m_OnFileGetSize;
		protected SolFSFileSetSizeEvent m_OnFileSetSize;
		protected SolFSFileReadEvent m_OnFileRead;
		protected SolFSFileWriteEvent m_OnFileWrite;
		protected SolFSFileDeleteEvent m_OnFileDelete;
		protected SolFSParentGetSizeEvent m_OnParentGetSize;
		protected SolFSHashCalculateEvent m_OnHashCalculate;
		protected SolFSKeyDeriveEvent m_OnKeyDerive;
		protected SolFSDataCryptEvent m_OnDataEncrypt;
		protected SolFSDataCryptEvent m_OnDataDecrypt;
		protected SolFSDataCompressEvent m_OnDataCompress;
		protected SolFSDataDecompressEvent m_OnDataDecompress;
		protected SolFSProgressEvent m_OnProgress;

		
		//	Error checking
		protected void CheckActive()
		{
			//	Cannot perform this operation on not active storage
			if(!m_Active)
				CheckStorageResult(-15);
		}
		
		/// <summary>
		/// Throws ESolFSError with code -14, which selects ErrorStrings[13], when a storage is
		/// open.
		/// </summary>
		protected void CheckNotActive()
		{
			//	Cannot perform this operation on active storage
			if(m_Active)
				CheckStorageResult(-14);
		}
		
		protected void CheckClosed()
		{
			if(m_Closed)
				throw new ObjectDisposedException("The storage has been already closed.");
		}
		
		public const ushort	soFromBegin	= 0;
		public const ushort soFromCurrent= 1;
		public const ushort	soFromEnd	= 2;

		//	Internal methods
		internal static int CheckStorageResult(int Error)
		{
			//	Check and throw exception if error
			int intError= (int)Error;

			// Codes from -1 to -37 become ESolFSError carrying the ErrorStrings entry and the
			// code, so -22 yields entry 21, the buffer-too-small message. Any other non-zero code,
			// positive or below -37, becomes an IOException with the system message for that code
			// and the code as HResult; for example, 2 gives the system's text for code 2. Zero is
			// returned unchanged.
			if((intError<0) && (intError>=InternalError))
			{
				string error= ErrorStrings[-intError-1];
				throw new ESolFSError(string.Format("CBFS storage error: {0}", error), intError);
			}
			if(intError != 0)
			{
				string error= new System.ComponentModel.Win32Exception(intError).Message ;
				throw new IOException(error, intError);
			}
			return Error;
		}

		/// <summary>
		/// Registry key passed as native user data; zero while the instance is unregistered.
		/// </summary>
		protected IntPtr m_This= IntPtr.Zero;
		/// <summary>
		/// Native storage handle; zero when no storage is open. Create and Open test it to close a
		/// handle left behind while inactive.
		/// </summary>
		protected IntPtr m_Storage= IntPtr.Zero;
		
		/// <summary>
		/// Forwarding delegates built once in Init and passed to native code. Keeping them in
		/// fields keeps them from being garbage collected while native code may still call through
		/// them.
		/// </summary>
		internal SolFSImport.SolFSFileCreateFunc m_OnFileCreateFunc;
		internal SolFSImport.SolFSFileOpenFunc m_OnFileOpenFunc;
		internal SolFSImport.SolFSFileCloseFunc m_OnFileCloseFunc;
		internal SolFSImport.SolFSFileFlushFunc m_OnFileFlushFunc;
		internal SolFSImport.SolFSFileGetSizeFunc m_OnFileGetSizeFunc;
		internal SolFSImport.SolFSFileSetSizeFunc m_OnFileSetSizeFunc;
		internal SolFSImport.SolFSFileReadFunc m_OnFileReadFunc;
		internal SolFSImport.SolFSFileWriteFunc m_OnFileWriteFunc;
		internal SolFSImport.SolFSFileDeleteFunc m_OnFileDeleteFunc;
		internal SolFSImport.SolFSParentGetSizeFunc m_OnParentGetSizeFunc;
		internal SolFSImport.SolFSHashCalculateFunc m_OnHashCalculateFunc;		
		internal SolFSImport.SolFSKeyDeriveFunc m_OnKeyDeriveFunc;
		internal SolFSImport.SolFSDataCryptFunc m_OnDataEncryptFunc;
		internal SolFSImport.SolFSDataCryptFunc m_OnDataDecryptFunc;
		internal SolFSImport.SolFSDataCompressFunc m_OnDataCompressFunc;
		internal SolFSImport.SolFSDataDecompressFunc m_OnDataDecompressFunc;		
		internal SolFSImport.SolFSProgressFunc m_OnProgressFunc;

		/// <summary>
		/// No active check: the progress forwarder reads this field at each call, so a new handler
		/// takes effect at once.
		/// </summary>
		public SolFSProgressEvent OnProgress
		{
			get
			{
				return m_OnProgress;
			}
			set
			{
				m_OnProgress= value;
			}
		}

		/// <summary>
		/// Refused while active because Opened registers compression handlers only if one of them
		/// is set at open time; a handler added later would not be registered with the open
		/// storage.
		/// </summary>
		public SolFSDataDecompressEvent OnDataDecompress
		{
			get
			{
				return m_OnDataDecompress;
			}
			set
			{
				CheckNotActive();
				m_OnDataDecompress= value;
			}
		}

		/// <summary>
		/// Same open-time rule as OnDataDecompress; CheckCompressionCB later requires both
		/// compression handlers to be present.
		/// </summary>
		public SolFSDataCompressEvent OnDataCompress
		{
			get
			{
				return m_OnDataCompress;
			}
			set
			{
				CheckNotActive();
				m_OnDataCompress= value;
			}
		}

        /// <summary>
        /// Encryption handlers are registered in Opened only when one of them is set, so changes
        /// are refused while active.
        /// </summary>
        public SolFSDataCryptEvent OnDataDecrypt
        {
            get
            {
                return m_OnDataDecrypt;
            }
            set
            {
                CheckNotActive();
                m_OnDataDecrypt= value;
            }
        }

        /// <summary>
        /// CheckEncryptionCB requires this handler and OnDataDecrypt whenever any encryption
        /// handler is set.
        /// </summary>
        public SolFSDataCryptEvent OnDataEncrypt
        {
            get
            {
                return m_OnDataEncrypt;
            }
            set
            {
                CheckNotActive();
                m_OnDataEncrypt= value;
            }
        }

        /// <summary>
        /// Optional: when null, the hash forwarder returns 0 without filling the output.
        /// </summary>
        public SolFSHashCalculateEvent OnHashCalculate
        {
            get
            {
                return m_OnHashCalculate;
            }
            set
            {
                CheckNotActive();
                m_OnHashCalculate= value;
            }
        }

        /// <summary>
        /// Optional like OnHashCalculate; the key forwarder returns 0 when it is null.
        /// </summary>
        public SolFSKeyDeriveEvent OnKeyDerive
        {
            get
            {
                return m_OnKeyDerive;
            }
            set
            {
                CheckNotActive();
                m_OnKeyDerive= value;
            }
        }

 		/// <summary>
 		/// Allowed while active. SetUseParentSize then registers the parent-size forwarder again,
 		/// or a null callback if the handler was cleared.
 		/// </summary>
 		public SolFSParentGetSizeEvent OnParentGetSize
		{
			get
			{
				return m_OnParentGetSize;
			}
			set
			{
				m_OnParentGetSize= value;

				if(Active)
					SetUseParentSize(m_UseParentSize);
			}
		}

		/// <summary>
		/// File handlers are refused while active because the choice between callback and file
		/// mode, and the handler set checked by CheckCB, is fixed when the storage is opened.
		/// </summary>
		public SolFSFileWriteEvent OnFileWrite
		{
			get
			{
				return m_OnFileWrite;
			}
			set
			{
				CheckNotActive();
				m_OnFileWrite= value;
			}
		}

		public SolFSFileReadEvent OnFileRead
		{
			get
			{
				return m_OnFileRead;
			}
			set
			{
				CheckNotActive();
				m_OnFileRead= value;
			}
		}
		
		public SolFSFileSetSizeEvent OnFileSetSize
		{
			get
			{
				return m_OnFileSetSize;
			}
			set
			{
				CheckNotActive();
				m_OnFileSetSize= value;				
			}
		}

		public SolFSFileGetSizeEvent OnFileGetSize
		{
			get
			{
				return m_OnFileGetSize;
			}
			set
			{
				CheckNotActive();
				m_OnFileGetSize= value;				
			}
		}

		public SolFSFileDeleteEvent OnFileDelete
		{
			get
			{
				return m_OnFileDelete;
			}
			set
			{
				CheckNotActive();
				m_OnFileDelete= value;
			}
		}
		
		public SolFSFileCloseEvent OnFileClose
		{
			get
			{
				return m_OnFileClose;	
			}
			set
			{
                                CheckNotActive();
				m_OnFileClose= value;
			}
		}
		
		public SolFSFileFlushEvent OnFileFlush
		{
			get
			{
				return m_OnFileFlush;
			}
			set
			{
                                CheckNotActive();
                                m_OnFileFlush= value;
			}
		}
		
		public SolFSFileOpenEvent OnFileOpen
		{
			get
			{
				return m_OnFileOpen;
			}
			set
			{
				CheckNotActive();
				m_OnFileOpen= value;
			}
		}
		
		public SolFSFileCreateEvent OnFileCreate
		{
			get
			{
				return m_OnFileCreate;
			}
			set
			{
				CheckNotActive();
				m_OnFileCreate= value;
			}
		}

		/// <summary>
		/// Raw native handle; zero when inactive.
		/// </summary>
		public nint Handle
		{
			get
			{
				return m_Storage;
			}
		}
		
		public object Tag
		{
			get
			{
				return m_Tag;
			}
			set
			{
				m_Tag= value;
			}
		}
		
		/// <summary>
		/// Read only by the file-based Create, Open and Reopen paths; the callback paths do not
		/// pass it. There is no active check, so a change applies at the next Create, Open or
		/// Reopen.
		/// </summary>
		public bool UseSystemCache
		{
			get
			{
				return m_UseSystemCache;
			}
			set
			{
				m_UseSystemCache= value;
			}
		}
		
		/// <summary>
		/// When active, queries the open storage. Otherwise, if FileName is set, it probes that
		/// file without opening it. With neither, it returns 0, so every flag-based property reads
		/// false.
		/// </summary>
		uint GetFlags()
		{
			byte Encryption= 0;
			long Creation;
			uint PagesPerCluster, PagesPerPart, PageSize;
			uint Flags= 0;
			uint MaxNonPagedNameLength;
			char PathSeparator;
			
			if(m_Active)
				CheckStorageResult(SolFSImport.Storage6GetInfo(m_Storage, out PageSize, out PagesPerPart, out PagesPerCluster, out Flags, out MaxNonPagedNameLength, 
				out Encryption, out PathSeparator, out Creation, null, 0));
			else if(!string.IsNullOrEmpty(m_FileName))
				CheckStorageResult(SolFSImport.Storage6IsValidStorage(m_FileName, out PageSize, out PagesPerPart, 
				out PagesPerCluster, out Flags, out MaxNonPagedNameLength, out Encryption, null, 0));
			
			return Flags;	
		}
		
		/// <summary>
		/// Tests bit 0x02 of the flags returned by GetFlags.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsCorrupted
		{
			get
			{
				return (GetFlags() & 0x02u) != 0;
			}
		}

		/// <summary>
		/// Passed to the native create calls; Opened replaces it with the storage's own value.
		/// </summary>
		public int MaxNonPagedNameLength
		{
			get
			{
				return (int)m_MaxNonPagedNameLength;
			}
			set
			{
		                CheckNotActive();
				m_MaxNonPagedNameLength= (uint)value;
			}
		}

		public bool UseTransactions
		{
			get
			{
				return m_UseTransactions;
			}
			set
			{
				// CheckClosed comes before CheckNotActive, so on a closed instance the caller gets
				// ObjectDisposedException rather than a storage error.
				CheckClosed();
				CheckNotActive();
				m_UseTransactions= value;
			}
		}

		public bool UseAccessTime
		{
			get
			{
				return m_UseAccessTime;
			}
			set
			{
				CheckClosed();
				CheckNotActive();
				m_UseAccessTime= value;
			}
		}
		
		/// <summary>
		/// Stores the value. When active, it registers it together with the parent-size forwarder
		/// if OnParentGetSize is set, or with zero user data and a null callback otherwise.
		/// </summary>
		void SetUseParentSize( bool Value )
		{
			m_UseParentSize= Value;
			if(m_Active)
			{
				if(m_OnParentGetSize!=null)
				    CheckStorageResult(SolFSImport.Storage6SetUseParentSize(m_Storage, m_UseParentSize, 
					m_This, m_OnParentGetSizeFunc));
				else
					CheckStorageResult(SolFSImport.Storage6SetUseParentSize(m_Storage, m_UseParentSize, 
					IntPtr.Zero, null));
			}
		}

		/// <summary>
		/// When active, the getter reloads the value from bit 0x00400000 of the storage flags, so
		/// it shows the native state rather than the last value set.
		/// </summary>
		public bool UseParentSize
		{
			get
			{
				if(m_Active) 
					m_UseParentSize= (GetFlags() & 0x00400000u) != 0;

				return m_UseParentSize;
			}
			set
			{
				SetUseParentSize(value);
			}
		}

		/// <summary>
		/// The getter reads bit 0x00010000 of GetFlags, not m_ReadOnly. While inactive it therefore
		/// reports the flag of the file named by FileName, or false when FileName is empty. The
		/// setter affects only later opens through Open(StorageOpenMode).
		/// </summary>
		public virtual bool ReadOnly
		{
			get
			{
				CheckClosed();
				return (GetFlags() & 0x00010000u) != 0;
			}
			set
			{
				CheckClosed();
				CheckNotActive();
				m_ReadOnly= value;
			}
		}

		public char PathSeparator
		{
			get
			{
				return m_PathSeparator;
			}
			set
			{
				CheckClosed();
		                CheckNotActive();
				m_PathSeparator= value;
			}
		}

		/// <summary>
		/// Null becomes an empty string. When active, SetPassword runs before the field is stored,
		/// so a failing native call leaves the stored password unchanged. When inactive, Opened
		/// uses the value: a newly created storage gets encryption set with it, and an existing one
		/// is unlocked with it.
		/// </summary>
		public string StoragePassword
		{
			get
			{
				return m_StoragePassword;
			}
			set
			{
				CheckClosed();
				//	When set to nil, the password becomes empty string
				string Value= value;
				if(Value==null) Value= string.Empty;
					
				if(m_Active) 
					SetPassword(Value);
				
				m_StoragePassword= Value;
			}
		}

		/// <summary>
		/// Null becomes an empty string, so reading it never yields null.
		/// </summary>
		public string FilesPassword
		{
			get
			{
				return m_FilesPassword;
			}
			set
			{
				CheckClosed();
				
				if(value!=null) m_FilesPassword= value;
				else m_FilesPassword= string.Empty;
			}
		}

		/// <summary>
		/// Used when Open(StorageOpenMode) creates a storage and by CheckAndRepair and
		/// FormatFixedSize; Opened overwrites it after each open.
		/// </summary>
		public int PageSize
		{
			get
			{
				return (int)m_PageSize;
			}
			set
			{
				CheckClosed();
		                CheckNotActive();
				m_PageSize= (uint)value ;
			}
		}

		/// <summary>
		/// When active, the native call runs first and the cached value changes only if it
		/// succeeds; while inactive the value is just stored.
		/// </summary>
		public string Logo
		{
			get
			{
				return m_Logo;
			}
			set
			{
				if(m_Active)
					CheckStorageResult(SolFSImport.Storage6SetLogo(m_Storage, value));
				
				m_Logo= value;
			}
		}

		/// <summary>
		/// Requires an open storage. It converts the Creation value reported by Storage6GetInfo,
		/// read as a file time, to a local DateTime.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime LastWriteTime
		{
			get
			{
                                CheckActive();
				
				byte Encryption= 0;
				long Creation;
				uint PagesPerCluster, PagesPerPart, PageSize;
				uint Flags= 0;
				uint MaxNonPagedNameLength;
				char PathSeparator;
				CheckStorageResult(SolFSImport.Storage6GetInfo(m_Storage, out PageSize, out PagesPerPart, out PagesPerCluster, out Flags, out MaxNonPagedNameLength, 
				out Encryption, out PathSeparator, out Creation, null, 0));
    
				return DateTime.FromFileTime(Creation).ToLocalTime();
			}
		}

		/// <summary>
		/// Null becomes an empty string. GetFlags, Open(StorageOpenMode), IsSolFSStorage(),
		/// CheckAndRepair(int) and FormatFixedSize read it.
		/// </summary>
		public string FileName
		{
			get
			{
				return m_FileName;
			}
			set
			{
				CheckClosed();
                                CheckNotActive();
				
				if(value!=null) m_FileName= value;
				else m_FileName= string.Empty;
			}
		}

		/// <summary>
		/// The algorithm Opened applies when it creates a storage with a non-empty StoragePassword;
		/// after each open it holds the encryption the storage reports.
		/// </summary>
		public SolFSEncryption StorageEncryption
		{
			get
			{
				return m_StorageEncryption;
			}
			set
			{
				CheckClosed();
                 CheckNotActive();
				m_StorageEncryption= value;
			}
		}

		public SolFSEncryption FilesEncryption
		{
			get
			{
				return m_FilesEncryption;
			}
			set
			{
				CheckClosed();
				m_FilesEncryption= value ;
			}
		}

		public int CompressionLevel
		{
			get
			{
				return (int)m_CompressionLevel;
			}
			set
			{
				CheckClosed();
				m_CompressionLevel= (uint)value ;
			}
		}

		public SolFSCompression Compression
		{
			get
			{
				return m_Compression;
			}
			set
			{
				CheckClosed();
				m_Compression= value ;
			}
		}

		/// <summary>
		/// The getter needs an open storage and asks it directly. The setter stores the value and,
		/// when active, applies it at once. Opened applies the stored value on every open; Init's
		/// default is 25.
		/// </summary>
		public virtual int AutoCompact
		{
			get
			{
				uint Value= 0;
				CheckClosed();
                CheckActive();

				CheckStorageResult(SolFSImport.Storage6GetAutoCompact(m_Storage, out Value));
				return (int)Value;
			}
			set
			{
				CheckClosed();
		       if(m_Active)
		       {
		           CheckStorageResult(SolFSImport.Storage6SetAutoCompact(m_Storage, (uint)value, IntPtr.Zero, null));
		       }
               m_AutoCompact= (uint)value;
			}
		}

		public virtual bool CaseSensitive
		{
			get
			{
				return m_CaseSensitive;
			}
			set
			{
				CheckClosed();
				m_CaseSensitive= value;
			}
		}

		/// <summary>
		/// Refreshed by Opened from Storage6GetSizes; false before the first open.
		/// </summary>
		public virtual bool FixedSize
		{
		    get
		    {
                CheckClosed();
				return m_FixedSize;
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Active
		{
		    get
		    {
				return m_Active;
            }
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Closed
		{
			get
			{
				return m_Closed;
			}
		}

		/// <summary>
		/// Returns the second value reported by Storage6GetSizes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Size
		{
		    get
		    {
				bool Value;
				ulong Size;
				ulong FreeSpace;
				ulong MaxSize;

                CheckClosed();
				CheckActive();

				CheckStorageResult(SolFSImport.Storage6GetSizes(m_Storage, out Value, out Size, out FreeSpace, out MaxSize));

				return (long)Size;
            }
		}
		
		/// <summary>
		/// Returns the third value reported by Storage6GetSizes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long FreeSpace
		{
		    get
		    {
				bool Value;
				ulong Size;
				ulong FreeSpace;
				ulong MaxSize;

                CheckClosed();
				CheckActive();

				CheckStorageResult(SolFSImport.Storage6GetSizes(m_Storage, out Value, out Size, out FreeSpace, out MaxSize));

				return (long)FreeSpace;

            }
		}

		/// <summary>
		/// The getter refreshes m_MaxSize from the storage when active. The setter stores first and
		/// then applies the value with progress reporting, so the stored value changes even if the
		/// native call throws. While inactive, Opened applies a non-zero value only when a storage
		/// is created.
		/// </summary>
		public long MaxSize
		{
		    get
		    {
			    if(m_Active)
			    {
				    bool Value;
				    ulong Size;
				    ulong FreeSpace;

				    CheckStorageResult(SolFSImport.Storage6GetSizes(m_Storage, out Value, out Size, out FreeSpace, out m_MaxSize));
			    }
			    return (long)m_MaxSize;
            }
		    set
		    {
			    m_MaxSize= (ulong)value;

			    if(m_Active)
			    {
					CheckStorageResult(SolFSImport.Storage6SetMaxSize(m_Storage, m_MaxSize, m_This, m_OnProgressFunc));
			    }
		    }
		}

		/// <summary>
		/// Uses Storage6GetCurrentSizes rather than Storage6GetSizes. The setter resizes the
		/// storage through Storage6SetCurrentSize, reporting progress through OnProgress.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long CurrentSize
		{
		    get
		    {
				bool FixedSize;
				ulong Size;
				ulong FreeSpace;
				ulong MaxSize;

				CheckClosed();
				CheckActive();
				
				CheckStorageResult(SolFSImport.Storage6GetCurrentSizes(m_Storage, out FixedSize, out Size, out FreeSpace, out MaxSize));
				return (long)Size;

            }
		    set
		    {
				CheckClosed();
				CheckActive();

				CheckStorageResult(SolFSImport.Storage6SetCurrentSize(m_Storage, (ulong)value, m_This, m_OnProgressFunc));
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long CurrentFreeSpace
		{
		    get
		    {
				bool FixedSize;
				ulong Size;
				ulong FreeSpace;
				ulong MaxSize;

				CheckClosed();
				CheckActive();

				CheckStorageResult(SolFSImport.Storage6GetCurrentSizes(m_Storage, out FixedSize, out Size, out FreeSpace, out MaxSize));
				return (long)FreeSpace;

            }
		}

		/// <summary>
		/// Kept in bytes but stored natively as pages. Setting 1048576 with 512-byte pages sends
		/// 1048576 / 512 = 2048 pages. A value that is not a multiple is truncated: 1000 sends 1
		/// page and reads back as 512.
		/// </summary>
		public long PageCacheSize
		{
		    get
		    {
				if(m_Active)
				{
					uint Value;
					CheckStorageResult(SolFSImport.Storage6GetPageCacheSize(m_Storage, out Value));
					m_PageCacheSize= (int)Value * m_PageSize;
				}

				return m_PageCacheSize;
			}
      		set
		    {
                m_PageCacheSize= value;
				if(m_Active)
					CheckStorageResult(SolFSImport.Storage6SetPageCacheSize(m_Storage, (uint)(m_PageCacheSize/m_PageSize)));
		    }
		}		
		
		/// <summary>
		/// Forwarder called by native code. It resolves the instance from UserData and lets the
		/// handler set Error by reference. If the instance or handler is missing it returns 0; if
		/// anything throws it returns InternalError, so no exception crosses into native code. The
		/// forwarders that follow use the same pattern.
		/// </summary>
		protected static int SolFSHashCalculate(IntPtr UserData, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]Byte[] Password, uint PasswordSize, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] Byte[] Salt, uint SaltSize, 
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=8)]Byte[] Hash, uint HashSize)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnHashCalculate!=null))
					storage.m_OnHashCalculate(storage, Password, Salt, Hash, ref Error);
			}
			catch
			{
				Error= InternalError;
			}

			return Error;
		}
		
		protected static int SolFSKeyDerive(IntPtr UserData, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]Byte[] Password, uint PasswordSize, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)] Byte[] Salt, uint SaltSize, 
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=8)]Byte[] Key, uint KeySize)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnKeyDerive!=null))
					storage.m_OnKeyDerive(storage, Password, Salt, Key, ref Error);
			}
			catch
			{
				Error= InternalError;
			}

			return Error;
		}
		
		/// <summary>
		/// Narrows the pointer-sized handle to uint for the handler. When the handler reports
		/// success, it clears the caller's handle to zero.
		/// </summary>
		protected static int SolFSFileClose(IntPtr UserData, ref UIntPtr File)
		{
			int Error= 0;

			try
			{
				uint File2= (uint)File.ToUInt32();
				
				SolFSStorage storage= GetFromHash(UserData);
				if((storage != null) && (storage.m_OnFileClose!=null))
				{
					storage.m_OnFileClose(storage, ref File2, ref Error);
					if(Error==0)
						File= UIntPtr.Zero;
				}
			}
			catch
			{
				Error= InternalError;
			}

			return Error;
		}
		
		/// <summary>
		/// OutSize starts as the output capacity. The handler's out value is written back as the
		/// compressed length, and OutDataSize is left unchanged when no handler is set.
		/// </summary>
		protected static int SolFSDataCompress(IntPtr UserData, 
		[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]
		Byte[] InData, uint InDataSize, 
		[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)]Byte[] OutData, 
		ref uint OutDataSize, uint CompressionLevel)
		{
			int Error= 0;
			int OutSize= (int)OutDataSize;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnDataCompress!=null))
				{
					storage.m_OnDataCompress(storage, InData, OutData, out OutSize, CompressionLevel, ref Error);
					OutDataSize= (uint)OutSize;
				}
			}
			catch
			{
				Error= InternalError;
			}

			return Error;				
		}
		
		/// <summary>
		/// File is set to zero before anything else, so the out parameter is assigned on every
		/// path. The handler's uint handle is widened to nuint only when it reports success.
		/// </summary>
		protected static int SolFSFileCreate(IntPtr UserData, string FileName, out nuint File, [MarshalAs(UnmanagedType.I1)] bool Overwrite)
		{
			int Error= 0;
                        File= UIntPtr.Zero;

			try
			{
				uint File2= 0;

				SolFSStorage storage= GetFromHash(UserData);
				if((storage != null) && (storage.m_OnFileCreate!=null))
				{
					storage.m_OnFileCreate(storage, FileName, ref File2, Overwrite, ref Error);
					if(Error==0)
						File= (UIntPtr)File2;
				}
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}
		
		/// <summary>
		/// Writes the handler's output length back into OutDataSize, as SolFSDataCompress does.
		/// </summary>
		protected static int SolFSDataDecompress(IntPtr UserData, 
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]Byte[] InData, uint InDataSize, 
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)]Byte[] OutData, 
			ref uint OutDataSize)
		{
			int Error= 0;
			int OutSize= (int)OutDataSize;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnDataDecompress!=null))
				{
					storage.m_OnDataDecompress(storage, InData, OutData, 
					out OutSize, ref Error);
					OutDataSize= (uint)OutSize;
				}
			}
			catch
			{
				Error= InternalError;
			}

			return Error;							
		}
		
		/// <summary>
		/// The handler decrypts Data in place; the array is marshalled in both directions so its
		/// changes reach native code.
		/// </summary>
		protected static int SolFSDecryptData(IntPtr UserData, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]Byte[] Key, uint KeySize, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)]Byte[] Salt1, uint Salt1Size, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=6)]Byte[] Salt2, uint Salt2Size, 
			[In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=8)]Byte[] Data, uint DataSize)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnDataDecrypt!=null))
					storage.m_OnDataDecrypt(storage, Key, Salt1, 
					Salt2,	Data, ref Error);
			}
			catch
			{
				Error= InternalError;
			}

			return Error;							
		}
		
		protected static int SolFSFileDelete(System.IntPtr UserData, string FileName)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnFileDelete!=null))
					storage.m_OnFileDelete(storage, FileName, ref Error);
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}
		
		/// <summary>
		/// The handler encrypts Data in place, mirroring SolFSDecryptData.
		/// </summary>
		protected static int SolFSEncryptData(IntPtr UserData, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]Byte[] Key, uint KeySize, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)]Byte[] Salt1, uint Salt1Size, 
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=6)]Byte[] Salt2, uint Salt2Size, 
			[In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=8)]Byte[] Data, uint DataSize)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnDataEncrypt!=null))
					storage.m_OnDataEncrypt(storage, Key, Salt1, 
					Salt2, Data, ref Error);
			}
			catch
			{
				Error= InternalError;
			}

			return Error;		
		}
		
		protected static int SolFSFileFlush(IntPtr UserData, UIntPtr File)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage != null) && (storage.m_OnFileFlush!=null))
					storage.m_OnFileFlush(storage, File.ToUInt32(), ref Error);
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}
		
		/// <summary>
		/// Size starts at 0, so native code receives 0 when no handler is set.
		/// </summary>
		protected static int SolFSFileGetSize(IntPtr UserData, UIntPtr File, out ulong Size)
		{
			int Error= 0;
			Size= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnFileGetSize!=null))
					storage.m_OnFileGetSize(storage, File.ToUInt32(), ref Size, ref Error);
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}
		
		/// <summary>
		/// FreeSpace starts at 0 and is passed to the handler as an out parameter.
		/// </summary>
		protected static int SolFSGetParentSize(IntPtr UserData, string FileName, UIntPtr File, out ulong FreeSpace)
		{
			int Error= 0;
			FreeSpace= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnParentGetSize!=null))
					storage.m_OnParentGetSize(storage, FileName, File.ToUInt32(), out FreeSpace, ref Error);
			}
			catch
			{
				Error= InternalError;
			}

			return Error;
		}

		/// <summary>
		/// Only looks up the instance and leaves ReadOnly as it was passed; it returns 0 unless the
		/// lookup throws.
		/// </summary>
		protected static int SolFSIsCompactAllowed(IntPtr UserData, [MarshalAs(UnmanagedType.I1)] ref bool ReadOnly)
		{
			int Error= 0;

			try
			{
				GetFromHash(UserData);
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}

			
		/// <summary>
		/// Reads the handler through the OnFileOpen property, which returns the same field.
		/// ReadOnly is passed by reference so the handler can change the mode reported back to
		/// native code.
		/// </summary>
		protected static int SolFSFileOpen(IntPtr UserData, string FileName, out nuint File, [MarshalAs(UnmanagedType.I1)] ref bool ReadOnly)
		{
			int Error= 0;
			File= UIntPtr.Zero;

			try
			{
				uint File2= 0;

				SolFSStorage storage= GetFromHash(UserData);
				if((storage != null) && (storage.OnFileOpen!=null))
				{
					storage.OnFileOpen(storage, FileName, ref File2, ref ReadOnly, ref Error);
					if(Error==0)
						File= (UIntPtr)File2;	
				}
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}

		/// <summary>
		/// Has no result code, so exceptions from the handler are swallowed. The handler may set
		/// Stop; Operation is cast to SolFSProgressOperation.
		/// </summary>
		protected static void SolFSProgress(IntPtr UserData, uint Operation, uint Progress, uint Total, [MarshalAs(UnmanagedType.I1)] bool CanStop, 
			[MarshalAs(UnmanagedType.I1)] ref bool Stop)
		{
			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.OnProgress!=null))
					storage.OnProgress(storage, (SolFSProgressOperation)Operation, Progress, Total, CanStop, ref Stop);
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// The handler fills Buffer with Count bytes read at Offset from the file identified by the
		/// narrowed handle.
		/// </summary>
		protected static int SolFSFileRead(IntPtr UserData, UIntPtr File, long Offset, 
		[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)]Byte[] Buffer, uint Count)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnFileRead!=null))
					storage.m_OnFileRead(storage, File.ToUInt32(), Offset, 
					Buffer, Count, ref Error);
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}

		protected static int SolFSFileSetSize(IntPtr UserData, UIntPtr File, ulong NewSize)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnFileSetSize!=null))
					storage.m_OnFileSetSize(storage, File.ToUInt32(), NewSize, ref Error);
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}

		/// <summary>
		/// The handler writes Count bytes from Buffer at Offset; errors go back to native code
		/// through Error.
		/// </summary>
		protected static int SolFSFileWrite(IntPtr UserData, UIntPtr File, long Offset, 
		[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)] Byte[] Buffer, uint Count)
		{
			int Error= 0;

			try
			{
				SolFSStorage storage= GetFromHash(UserData);
				if((storage!=null) && (storage.m_OnFileWrite!=null))
					storage.m_OnFileWrite(storage, File.ToUInt32(), Offset, Buffer, Count, ref Error);
			}
			catch
			{
                Error= InternalError;
			}

			return Error;
		}

		//	Protected methods
		protected string getSeparatorString()
		{
			// Used by AddLastPathSeparator for the EndsWith test and the empty-name case.
			return new string(m_PathSeparator, 1);
		}

		public void Init()
		{
			// Each Init creates a new Mutex, which every create, open and close path then uses.
			m_Lock= new Mutex();

			m_ReadOnly= false;
			m_UseTransactions= false;
			m_UseAccessTime= false;
			m_UseSystemCache= true;
			// Default separator before any open; Opened replaces it with the storage's value.
			m_PathSeparator= '\\';

			m_FileName= string.Empty;
			m_Logo= string.Empty;
			m_FilesPassword= string.Empty;
			m_StoragePassword= string.Empty;
			m_FilesEncryption= SolFSEncryption.ecNoEncryption;
			m_StorageEncryption= SolFSEncryption.ecNoEncryption;
			m_Compression= SolFSCompression.crNoCompression;

			// Default auto-compact value that Opened applies on each open unless AutoCompact is
			// changed.
			m_AutoCompact= 25;
			m_PageSize= 512;
			m_PartSize=	0;
			m_MaxSize= 0;
			m_CompressionLevel= 0;
			m_FixedSize= false;

			m_CaseSensitive= false;

			m_Closed= false;
			m_Storage= IntPtr.Zero;
			m_UseParentSize= false;

			m_OnFileCreate= null;
			m_OnFileOpen= null;
			m_OnFileClose= null;
			m_OnFileFlush= null;
			m_OnFileDelete= null;
			m_OnFileGetSize= null;
			m_OnFileSetSize= null;
			m_OnFileRead= null;
			m_OnFileWrite= null;
			m_OnFileDelete= null;
			m_OnKeyDerive= null;
			m_OnDataEncrypt= null;
			m_OnDataDecrypt= null;
			m_OnDataCompress= null;
			m_OnDataDecompress= null;
			
			//	Assign Delegates
			m_OnFileCreateFunc= new SolFSImport.SolFSFileCreateFunc(SolFSFileCreate);
			m_OnFileOpenFunc= new SolFSImport.SolFSFileOpenFunc(SolFSFileOpen);
			m_OnFileCloseFunc= new SolFSImport.SolFSFileCloseFunc(SolFSFileClose);
			m_OnFileFlushFunc= new SolFSImport.SolFSFileFlushFunc(SolFSFileFlush);
			m_OnFileGetSizeFunc= new SolFSImport.SolFSFileGetSizeFunc(SolFSFileGetSize);
			m_OnFileSetSizeFunc= new SolFSImport.SolFSFileSetSizeFunc(SolFSFileSetSize);
			m_OnFileReadFunc= new SolFSImport.SolFSFileReadFunc(SolFSFileRead);
			m_OnFileWriteFunc= new SolFSImport.SolFSFileWriteFunc(SolFSFileWrite);
			m_OnFileDeleteFunc= new SolFSImport.SolFSFileDeleteFunc(SolFSFileDelete);
			m_OnParentGetSizeFunc= new SolFSImport.SolFSParentGetSizeFunc(SolFSGetParentSize);
			m_OnHashCalculateFunc= new SolFSImport.SolFSHashCalculateFunc(SolFSHashCalculate); 
			m_OnKeyDeriveFunc= new SolFSImport.SolFSKeyDeriveFunc(SolFSKeyDerive);
			m_OnDataEncryptFunc= new SolFSImport.SolFSDataCryptFunc(SolFSEncryptData);
			m_OnDataDecryptFunc= new SolFSImport.SolFSDataCryptFunc(SolFSDecryptData);
			m_OnDataCompressFunc= new SolFSImport.SolFSDataCompressFunc(SolFSDataCompress);
			m_OnDataDecompressFunc= new SolFSImport.SolFSDataDecompressFunc(SolFSDataDecompress);
			m_OnProgressFunc= new SolFSImport.SolFSProgressFunc(SolFSProgress);

			// Registration comes last, after the delegates exist, so m_This is valid before any
			// native call can receive it.
			CreateHash();
		}

		/// <summary>
		/// Marks the instance closed only after Close(true) returns, so if Close throws, Closed
		/// stays false.
		/// </summary>
		protected virtual void FinalClose()
		{
			Close(true);
			m_Closed= true;
		}

		public virtual void Close()
		{
			Close(false);
		}
		
		/// <summary>
		/// Closes the native handle only when one exists, then unregisters the instance in every
		/// case, so it no longer receives callbacks. If Storage6Close fails, CheckStorageResult
		/// throws before the handle is cleared: Active stays true and the registration remains.
		/// </summary>
		public virtual void Close(bool force)
		{
			m_Lock.WaitOne();
			try
			{
				if(m_Storage != IntPtr.Zero)
				{
					CheckStorageResult(SolFSImport.Storage6Close(m_Storage));
					m_Storage= IntPtr.Zero;
					m_Active= false;
				}
				
				FreeHash();
			}
			finally
			{
				m_Lock.ReleaseMutex();
			}
		}

		//	CallBack checking
		protected bool IsCB()
		{
			// True if any file handler is set; the instance then uses the callback variants of
			// create, open, reopen, validate and repair.
			return m_OnFileCreate!=null || m_OnFileOpen!=null || m_OnFileDelete!=null || m_OnFileClose!=null
                || m_OnFileFlush!=null || m_OnFileGetSize!=null || m_OnFileSetSize!=null || m_OnFileRead!=null || m_OnFileWrite!=null;
		}
		
		/// <summary>
		/// Checks eight file handlers; OnFileDelete is not among them. If several are null, the
		/// message names the last one in check order: with OnFileOpen and OnFileRead both null, it
		/// reports OnFileRead.
		/// </summary>
		protected void CheckCB()
		{
			string Code= null;

			if(m_OnFileCreate==null)
				Code= "OnFileCreate";
			if(m_OnFileOpen==null)
				Code= "OnFileOpen";
			if(m_OnFileClose==null)
				Code= "OnFileClose";
			if(m_OnFileFlush==null)
				Code= "OnFileFlush";
			if(m_OnFileGetSize==null)
				Code= "OnFileGetSize";
			if(m_OnFileSetSize==null)
				Code= "OnFileSetSize";
			if(m_OnFileRead==null)
				Code= "OnFileRead";
			if(m_OnFileWrite==null)
				Code= "OnFileWrite";
			if(Code != null)
				throw new ESolFSError(string.Format("Event handler for {0} not defined", Code));
		}

		//	Encryption CallBack checking
		protected bool IsEncryptionCB()
		{
			// True if any of the four encryption handlers is set, which makes Opened register
			// custom encryption.
			return m_OnHashCalculate!=null || 
				   m_OnKeyDerive!=null || 
				   m_OnDataEncrypt!=null || 
    			   m_OnDataDecrypt!=null ;
		}
		
		/// <summary>
		/// Only the encrypt and decrypt handlers are required; the hash and key handlers may stay
		/// null.
		/// </summary>
		protected void CheckEncryptionCB()
		{
			string Code= null ;

			if(m_OnDataEncrypt==null)
				Code= "OnDataEncrypt";
			if(m_OnDataDecrypt==null)
				Code= "OnDataDecrypt";
			if(Code != null)
				throw new ESolFSError(string.Format("Event handler for {0} not defined", Code));
		}

		//	Compression CallBack checking
		protected bool IsCompressionCB()
		{
			// True if either compression handler is set.
			return m_OnDataCompress!=null || m_OnDataDecompress!=null;
		}

		/// <summary>
		/// Both compression handlers are required once either is set; with both missing, the
		/// message names OnDataDecompress.
		/// </summary>
		protected void CheckCompressionCB()
		{
			string Code= null;

			if(m_OnDataCompress==null)
				Code= "OnDataCompress";
			if(m_OnDataDecompress==null)
				Code= "OnDataDecompress";
			if(Code != null)
				throw new ESolFSError(string.Format("Event handler for {0} not defined", Code));
		}

		//	Main logic method
		protected void PreOpen()
        {
			// A previous Close unregisters the instance; this gives it a new key so m_This is
			// non-zero in the open calls that follow.
			if(m_This == IntPtr.Zero)
				CreateHash();
        }

        /// <summary>
        /// Completes an open or create. It stores the handle, marks the instance active, then
        /// applies settings in this order: max size (new storage only), license key, parent-size
        /// option, encryption handlers, compression handlers, password, auto-compact. Finally it
        /// reads the storage's real parameters back into the fields. Any failure closes the storage
        /// quietly and rethrows the original exception.
        /// </summary>
        protected void Opened(IntPtr storageHandle,bool created)
        {
			m_Storage= storageHandle;
            // Set before the steps below because SetPassword and SetEncryption call CheckActive
            // and SetUseParentSize acts only when active.
            m_Active= true;
			try
			{
		
			// Applied only for a newly created storage and without progress reporting; existing
			// storages keep their own maximum.
			if(created && (m_MaxSize != 0))
				CheckStorageResult(SolFSImport.Storage6SetMaxSize(m_Storage, m_MaxSize, IntPtr.Zero, null));
                
            // A key given to SetLicenseKey is applied to every handle opened afterwards, in any
            // instance.
            if(!string.IsNullOrEmpty(m_Key))
                CheckStorageResult(SolFSImport.Storage6SetLicenseKey(m_Storage, m_Key));
            
            SetUseParentSize(m_UseParentSize);

			if(IsEncryptionCB())
			{
				CheckEncryptionCB();
				CheckStorageResult(SolFSImport.Storage6SetCustomEncryptionHandlers(m_Storage, m_This, 
					m_OnHashCalculateFunc, m_OnKeyDeriveFunc, m_OnDataEncryptFunc, m_OnDataDecryptFunc));
			}

			if(IsCompressionCB())
			{
				CheckCompressionCB();
				CheckStorageResult(SolFSImport.Storage6SetCustomCompressionHandlers(m_Storage, m_This, 
					m_OnDataCompressFunc, m_OnDataDecompressFunc));
			}                       
			
			// A new storage gets encryption set with an empty old password; an existing one is
			// unlocked with SetPassword. An empty password skips both.
			if(!string.IsNullOrEmpty(m_StoragePassword))
			{
				if(created)
					SetEncryption(m_StorageEncryption, "", m_StoragePassword);
				else
					SetPassword(m_StoragePassword);
			}

			CheckStorageResult(SolFSImport.Storage6SetAutoCompact(m_Storage, m_AutoCompact, IntPtr.Zero, null));
			
			byte encryption;
			long Creation;
			uint AttributesMask, StorageFlags;
			// The buffer's capacity is 128 characters, while 256 is passed as its size, the same
			// two-per-character doubling used for password lengths.
			System.Text.StringBuilder LogoData= new System.Text.StringBuilder(128);

			// Overwrites the requested page size, part size, name length and path separator with
			// the storage's actual values.
			CheckStorageResult(SolFSImport.Storage6GetInfo(m_Storage, out m_PageSize, out m_PartSize, out AttributesMask, out StorageFlags, 
				   out m_MaxNonPagedNameLength, out encryption, out m_PathSeparator, out Creation, LogoData, 256));

			m_Logo= LogoData.ToString();
			m_StorageEncryption= (SolFSEncryption)encryption;

			ulong fixedSize = 0, size = 0;
			// Refreshes m_FixedSize and m_MaxSize; the other two values are discarded.
			CheckStorageResult(SolFSImport.Storage6GetSizes(m_Storage, out m_FixedSize, out fixedSize, out size, out m_MaxSize));
			}
			catch
			{
				// Close releases the handle and the registration and resets Active. Its own
				// failure is ignored so that the original exception propagates.
				try { Close(); } catch { }
				throw;
			}
		}

		/// <summary>
		/// Uses m_PartSize, 0 from Init unless an earlier open set it from the storage.
		/// </summary>
		protected void Create(string fileName, bool overwrite, uint pageSize, string logo)
		{
			Create(fileName, overwrite, pageSize, m_PartSize, logo);
		}

		/// <summary>
		/// Creates a file-based storage. It rejects an active instance, closes a handle left over
		/// while inactive, registers again through PreOpen, calls Storage6Create with the current
		/// options and hands the handle to Opened. The lock is held throughout.
		/// </summary>
		protected void Create (string fileName, bool overwrite, uint pageSize, uint partSize, string logo)
		{
			m_Lock.WaitOne();
			try
			{
				CheckNotActive();

				// A handle can exist while inactive only if earlier cleanup did not finish; it is
				// closed so it is not lost when storageHandle replaces it.
				if(m_Storage != IntPtr.Zero)
					Close();

				PreOpen();

				IntPtr storageHandle= IntPtr.Zero;
				
				CheckStorageResult(SolFSImport.Storage6Create(out storageHandle, 
										  fileName, 
										  overwrite, 
										  pageSize, 
										  partSize, 
										  m_MaxNonPagedNameLength,
										  logo,
										  m_PathSeparator,
										  m_CaseSensitive,
										  m_UseTransactions,
										  m_UseAccessTime,
										  m_UseSystemCache));
				
				Opened(storageHandle,true);
			}
			finally
			{
				m_Lock.ReleaseMutex();
			}
		}

		protected void CreateCB(string fileName, bool overwrite, uint pageSize, string logo)
		{
			CreateCB(fileName, overwrite, pageSize, m_PartSize, logo);
		}

		/// <summary>
		/// Callback variant of Create. It passes m_This and the nine forwarding delegates instead
		/// of the system-cache option, so the native side reads and writes through the user's file
		/// handlers.
		/// </summary>
		protected void CreateCB (string fileName, bool overwrite, uint pageSize, uint partSize, string logo)
		{
			m_Lock.WaitOne();
			try
			{
				CheckNotActive();

				if(m_Storage != IntPtr.Zero)
					Close();

				PreOpen();

				IntPtr storageHandle= IntPtr.Zero;
				
				CheckStorageResult(SolFSImport.Storage6CreateCB(out storageHandle, 
										  fileName, 
										  overwrite, 
										  pageSize, 
										  partSize, 
										  m_MaxNonPagedNameLength,
										  logo,
										  m_PathSeparator,
										  m_CaseSensitive,
										  m_UseTransactions,
										  m_UseAccessTime,
										  m_This,m_OnFileCreateFunc,m_OnFileOpenFunc,m_OnFileCloseFunc,m_OnFileFlushFunc,m_OnFileGetSizeFunc,m_OnFileSetSizeFunc,m_OnFileReadFunc,m_OnFileWriteFunc,m_OnFileDeleteFunc));
				
				Opened(storageHandle,true);
			}
			finally
			{
				m_Lock.ReleaseMutex();
			}
		}
		
		/// <summary>
		/// Decides between creating and opening from OpenMode, FileName and whether the file
		/// exists, then calls the file or callback variant. Existence is not tested in callback
		/// mode: only somCreateAlways creates. In file mode, somCreateNew on an existing file and
		/// somOpenExisting on a missing one throw. A missing file is otherwise created. Because the
		/// nested calls take m_Lock again on the same thread, they do not block.
		/// </summary>
		public virtual void Open(StorageOpenMode OpenMode)
		{
			m_Lock.WaitOne();
			try
			{
				CheckNotActive();

				if(IsEncryptionCB())
					CheckEncryptionCB();

				// Becomes the native overwrite argument. For a missing file opened with
				// somCreateNew, overwrite is true but creating is false, so Create is called with
				// overwrite false.
				bool creating= (OpenMode==StorageOpenMode.somCreateAlways);
				bool overwrite;
				if(IsCB()) 
				{
					overwrite= (OpenMode==StorageOpenMode.somCreateAlways);
				}
				else if(File.Exists(m_FileName))
				{
					if(OpenMode==StorageOpenMode.somCreateNew)
						throw new IOException(string.Format("{0} already exists", m_FileName));

					overwrite= (OpenMode==StorageOpenMode.somCreateAlways);
				}
				else
				{
					if(OpenMode==StorageOpenMode.somOpenExisting)
						throw new FileNotFoundException(string.Format("{0} does not exist", m_FileName));
					// Any other mode on a missing file falls through to creation.
					overwrite= true;
				}

				if(IsCB()) 
				{
					CheckCB();

					if(overwrite)
					{
						CreateCB(m_FileName, creating, m_PageSize, m_Logo);
					}
					else
					{
						OpenCB(m_FileName, m_ReadOnly);
					}
				}
				else
				{
					if(overwrite)
					{
						Create(m_FileName, creating, m_PageSize, m_Logo);
					}
					else
					{
						Open(m_FileName, m_ReadOnly);
					}
				}
			}
			finally
			{
				m_Lock.ReleaseMutex();
			}
		}

		protected void Open (string fileName)
		{
			Open(fileName, false);
		}

		/// <summary>
		/// Opens a file-based storage with the current options. The sequence of steps matches
		/// Create, but Opened is told the storage was not created, so max size and encryption are
		/// not applied.
		/// </summary>
		protected void Open(string fileName, bool readOnly)
		{
			m_Lock.WaitOne();
			try
			{
				CheckNotActive();
				if(m_Storage != IntPtr.Zero)
					Close();

				PreOpen();
				
				IntPtr storageHandle= IntPtr.Zero;

				CheckStorageResult(SolFSImport.Storage6Open(out storageHandle, 
										fileName, 
										readOnly, 
										m_PathSeparator, 
										m_CaseSensitive, 
										m_UseTransactions, 
										m_UseAccessTime, 
										m_UseSystemCache));
				
				Opened(storageHandle,false);
			}
			finally
			{
				m_Lock.ReleaseMutex();
			}
		}
		
		protected void OpenCB (string fileName)
		{
			OpenCB(fileName, false);
		}

		/// <summary>
		/// Callback variant of Open, passing m_This and the forwarding delegates to Storage6OpenCB.
		/// </summary>
		protected void OpenCB(string fileName, bool readOnly)
		{
			m_Lock.WaitOne();
			try
			{
				CheckNotActive();
				if(m_Storage != IntPtr.Zero)
					Close();

				PreOpen();
				
				IntPtr storageHandle= IntPtr.Zero;

				CheckStorageResult(SolFSImport.Storage6OpenCB(out storageHandle, 
										fileName, 
										readOnly, 
										m_PathSeparator, 
										m_CaseSensitive, 
										m_UseTransactions, 
										m_UseAccessTime,
										m_This,m_OnFileCreateFunc,m_OnFileOpenFunc,m_OnFileCloseFunc,m_OnFileFlushFunc,m_OnFileGetSizeFunc,m_OnFileSetSizeFunc,m_OnFileReadFunc,m_OnFileWriteFunc,m_OnFileDeleteFunc));
												
				Opened(storageHandle,false);
			}
			finally
			{
				m_Lock.ReleaseMutex();
			}
		}

		//	Static methods from official SolFS component

		public static void SetLicenseKey(string Key)
		{
			// The key is first checked with no storage handle and is stored only if that call
			// succeeds; Opened then applies it to each later open.
			CheckStorageResult(SolFSImport.Storage6SetLicenseKey(IntPtr.Zero, Key));
			m_Key= Key;
		}

        public static int GetVersion()
        {
            uint Version= 0;
		    CheckStorageResult(SolFSImport.Storage6GetVersion(out Version));
            return (int)Version;
        }

		/// <summary>
		/// Needs an inactive instance and checks the file named by FileName.
		/// </summary>
		public bool IsSolFSStorage()
		{
			CheckClosed();
			CheckNotActive();

			return IsSolFSStorage(m_FileName);
		}

		/// <summary>
		/// Returns true for result 0 and false for -1, which selects the invalid-storage message.
		/// Any other code throws through CheckStorageResult, which throws for every non-zero code,
		/// so the final false is reached only to satisfy the compiler. In callback mode fileName is
		/// passed to the user's handlers instead of being read from disk.
		/// </summary>
		public bool IsSolFSStorage(string fileName)
		{
			uint PageSize;
			uint PartSize;
			uint PagesPerCluster, StorageFlags, MaxNonPagedNameLength;
			byte Encryption;
			int Error= 0;
				
			if(IsCB())
				Error= SolFSImport.Storage6IsValidStorageCB(fileName,out PageSize,out PartSize,out PagesPerCluster,out StorageFlags,out MaxNonPagedNameLength,out Encryption,null, 0,
					m_This, m_OnFileCreateFunc, m_OnFileOpenFunc, m_OnFileCloseFunc, m_OnFileFlushFunc, m_OnFileGetSizeFunc, m_OnFileSetSizeFunc, m_OnFileReadFunc, m_OnFileWriteFunc, 
					m_OnFileDeleteFunc);
			else
				Error= SolFSImport.Storage6IsValidStorage(fileName, 
				out PageSize, out PartSize, out PagesPerCluster, out StorageFlags, 
				out MaxNonPagedNameLength, out Encryption, null, 0);
			
			if(Error == 0)
				return true;

			if(Error == -1)
				return false;

			CheckStorageResult(Error);
			return false;
		}

		/// <summary>
		/// Uses the stored file name, page size and storage password; needs an inactive instance.
		/// </summary>
		public void CheckAndRepair(int Flags)
		{
			CheckClosed();
			CheckNotActive();

			CheckAndRepair(m_FileName, m_PageSize, (uint)Flags, m_StoragePassword);
		}

		/// <summary>
		/// Checks and repairs a storage by name without an open handle. Each required handler group
		/// is validated first, then every forwarder is passed so native code can report progress,
		/// decrypt, decompress and, in callback mode, read the data. password must be non-null
		/// because its length is read; its length is doubled to give the size argument.
		/// </summary>
		public void CheckAndRepair(string fileName, uint pageSize, uint flags, string password)
		{
			//	Check the event handlers are properly set
			if(IsCompressionCB())
				CheckCompressionCB();

			if(IsEncryptionCB())
				CheckEncryptionCB();
			
			if(IsCB())
			{
				CheckCB();
				CheckStorageResult(SolFSImport.Storage6CheckAndRepairCB(fileName, pageSize, flags, password, (uint)(password.Length*2), 
					m_This, m_OnProgressFunc, m_This, m_OnHashCalculateFunc, m_OnKeyDeriveFunc, 
					m_OnDataEncryptFunc, m_OnDataDecryptFunc, m_This, 
					m_OnDataCompressFunc, m_OnDataDecompressFunc,
					m_This, m_OnFileCreateFunc, m_OnFileOpenFunc, 
					m_OnFileCloseFunc, m_OnFileFlushFunc, m_OnFileGetSizeFunc, 
					m_OnFileSetSizeFunc, m_OnFileReadFunc, m_OnFileWriteFunc, 
					m_OnFileDeleteFunc));
			}
			else
			{
				CheckStorageResult(SolFSImport.Storage6CheckAndRepair(fileName, pageSize, flags, password, 
					(uint)(password.Length*2), 
					m_This, m_OnProgressFunc, m_This, m_OnHashCalculateFunc, m_OnKeyDeriveFunc, 
					m_OnDataEncryptFunc, m_OnDataDecryptFunc, m_This, 
					m_OnDataCompressFunc, m_OnDataDecompressFunc));
			}
		}
		
		/// <summary>
		/// Formats a fixed-size storage file of fileSize. When an encryption type and a storage
		/// password are both set, it then opens the file, applies encryption with an empty old
		/// password and closes it again. Because that step goes through Open(StorageOpenMode), it
		/// throws if the instance is active; in callback mode the open uses the callback path.
		/// </summary>
		public void FormatFixedSize(ulong fileSize)
		{
			CheckClosed();
			CheckStorageResult(SolFSImport.Storage6FormatFixedSize(m_FileName, 0, 
				fileSize, m_PageSize, m_PartSize, m_MaxNonPagedNameLength, m_Logo, 
				m_This, m_OnProgressFunc));

            //  Format encrypted fixed file
            if((m_StorageEncryption != SolFSEncryption.ecNoEncryption) 
                && (!string.IsNullOrEmpty(m_StoragePassword)))
            {
                Open(StorageOpenMode.somOpenExisting);
                SetEncryption(m_StorageEncryption, "", m_StoragePassword);
                Close();
            }
		}

		//  Public methods
		public void FlushBuffers()
		{
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6FlushBuffers(m_Storage));
		}

		/// <summary>
		/// Reopens the backing data under the same handle. In callback mode the forwarders are
		/// passed again; otherwise the system-cache option is.
		/// </summary>
		public void Reopen()
		{
			CheckActive();

			if(IsCB()) 
				CheckStorageResult(SolFSImport.Storage6ReopenCB(m_Storage, m_FileName,m_This, m_OnFileCreateFunc, 
					m_OnFileOpenFunc, m_OnFileCloseFunc, m_OnFileFlushFunc, m_OnFileGetSizeFunc, 
					m_OnFileSetSizeFunc, m_OnFileReadFunc, m_OnFileWriteFunc, m_OnFileDeleteFunc));
			else
				CheckStorageResult(SolFSImport.Storage6Reopen(m_Storage, m_FileName, m_UseSystemCache));
		}

		/// <summary>
		/// Returns the native result flag and reports progress through OnProgress while compacting.
		/// </summary>
		public bool Compact()
		{
			bool Result= false;
			
			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6Compact(m_Storage, out Result, 0, m_This, m_OnProgressFunc));

			return Result;
		}
		
		public bool FileExists(string fileName)
		{
			CheckClosed();
			CheckActive();
			
			bool Result;

            CheckStorageResult(SolFSImport.Storage6FileExists(m_Storage, fileName, true, out Result));

            return Result;
		}

 		public void DeleteFile(string fileName)
		{
			CheckClosed();
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6DeleteFile(m_Storage, fileName));
		}

		/// <summary>
		/// Passes false as the last argument, where DeleteAndRenameFile passes true; otherwise the
		/// two calls are the same.
		/// </summary>
		public void MoveFile(string oldFileName, string newFileName)
		{
			CheckClosed();
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6MoveFile(m_Storage, oldFileName, newFileName, false));
		}

		public void DeleteAndRenameFile(string oldFileName, string newFileName)
		{
			CheckClosed();
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6MoveFile(m_Storage, oldFileName, newFileName, true));
		}

		public void Link(string linkName, string destinationName)
		{
			CheckClosed();
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6Link(m_Storage, linkName, destinationName, 0, 0, 0));
		}

		/// <summary>
		/// Asks once with no buffer and size 0. Code -22 means the buffer is too small and gives
		/// the needed size in BufferSize; the buffer is then sized to half that value plus one and
		/// the call repeated. For example, a reported size of 40 gives a capacity of 21.
		/// </summary>
		public void GetLinkDestination(string linkName, out string destinationName)
		{
			StringBuilder destinationNameBuffer;
			uint BufferSize;
			int Error= 0;

			CheckClosed();
			CheckActive();

			BufferSize= 0;
			Error = SolFSImport.Storage6GetLinkDestination(m_Storage, linkName, null, ref BufferSize);

			//	Buffer is too small to contain the requested value
			if(Error==-22)
			{
				destinationNameBuffer= new StringBuilder((int)BufferSize/2 + 1);
				CheckStorageResult(SolFSImport.Storage6GetLinkDestination(m_Storage, linkName, destinationNameBuffer, ref BufferSize));
				destinationName= destinationNameBuffer.ToString();
			}
			else
			{
				// Any other first result yields an empty string; a zero code passes the check and
				// an error throws.
				destinationName= string.Empty;
				CheckStorageResult(Error);
			}
		}

		public string GetLinkDestination(string linkName)
		{
			string Result;
			GetLinkDestination(linkName, out Result);

			return Result;
		}
		
		public void CreateDirectory(string directory)
		{
			CheckClosed();
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6CreateDirectory(m_Storage, directory, 0, 0, 0));
		}

		public void DeleteDirectory(string directory)
		{
			CheckClosed();
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6DeleteDirectory(m_Storage, directory));
		}

		public void ForceCreateDirectories(string path)
		{
			CheckClosed();
			CheckActive();
			CheckStorageResult(SolFSImport.Storage6ForceCreateDirectories(m_Storage, path, 0, 0, 0 ));
		}

		public bool IsDirectoryEmpty(string directory)
		{
			bool result= false;

			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6IsDirectoryEmpty(m_Storage, directory, out result));
			return result;
		}
		
		/// <summary>
		/// Returns true when an entry was found and false for -12, ERROR_NO_MORE_FILES or
		/// ERROR_FILE_NOT_FOUND. Other non-zero codes throw. The native flags are fixed at 111u
		/// here; FindFirstEx takes them from the caller.
		/// </summary>
		public bool FindFirst(string fileMask, uint attributes, StorageSearch search)
		{
			int error= 0;
			
			CheckClosed();
			CheckActive();
			
			error= SolFSImport.Storage6FindFirst(m_Storage, fileMask, attributes, 111u, search.m_Search);
			
			if(error!=0 && error!=-12 && error!=ERROR_NO_MORE_FILES &&
                error!=ERROR_FILE_NOT_FOUND)
				CheckStorageResult(error);
			
			return (error!=-12 && error!=ERROR_NO_MORE_FILES &&
                error!=ERROR_FILE_NOT_FOUND);
		}

        /// <summary>
        /// Same result handling as FindFirst, with caller-supplied flags.
        /// </summary>
        public bool FindFirstEx(string fileMask, uint attributes, StorageSearch search, uint flags)
        {
			int error= 0;
			
			CheckClosed();
			CheckActive();
			
			error= SolFSImport.Storage6FindFirst(m_Storage, fileMask, attributes, flags, search.m_Search);

			if(error!=0 && error!=-12 && error!=ERROR_NO_MORE_FILES &&
                error!=ERROR_FILE_NOT_FOUND)
				CheckStorageResult(error);
			
			return (error!=-12 && error!=ERROR_NO_MORE_FILES &&
                error!=ERROR_FILE_NOT_FOUND);
        }
		/// <summary>
		/// Continues a search started with FindFirst, FindFirstEx or FindByQueryFirst; false means
		/// no further entries.
		/// </summary>
		public bool FindNext(StorageSearch search)
		{
			int error= 0;
			
			CheckClosed();
			CheckActive();
			
			error= SolFSImport.Storage6FindNext(m_Storage, search.m_Search);
			if(error!=0 && error!=-12 && error!=ERROR_NO_MORE_FILES &&
                error!=ERROR_FILE_NOT_FOUND)
				CheckStorageResult(error);
			
			return (error!=-12 && error!=ERROR_NO_MORE_FILES && 
                error!=ERROR_FILE_NOT_FOUND);
		}

		/// <summary>
		/// The native result is ignored, so closing a search does not throw a storage error.
		/// </summary>
		public void FindClose(StorageSearch search)
		{
			CheckClosed();
			CheckActive();
			SolFSImport.Storage6FindClose(m_Storage, search.m_Search);
        }

        /// <summary>
        /// CheckActive has already thrown if no storage is open, so the info call below runs in
        /// every case that gets past it.
        /// </summary>
        public SolFSEncryption GetEncryption()
        {
            uint PageSize, PagesPerPart, PagesPerCluster, 
                StorageFlags, MaxNonPagedNameLength;
            char PathSeparator;
            byte Encryption= 0;
            long Creation;

			CheckClosed();
			CheckActive();

            if(m_Active)
			CheckStorageResult(SolFSImport.Storage6GetInfo(m_Storage, out PageSize, out PagesPerPart, out PagesPerCluster, out StorageFlags, out MaxNonPagedNameLength, 
				out Encryption, out PathSeparator, out Creation, null, 0));

            return (SolFSEncryption)Encryption;
        }		

        /// <summary>
        /// Caches the new encryption type and password only after the native call succeeds. Both
        /// password lengths are doubled for the size arguments, and both strings must be non-null.
        /// </summary>
        public void SetEncryption(SolFSEncryption encryption, string oldPassword, string newPassword)
        {
			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6SetEncryption(m_Storage, oldPassword, (uint)(oldPassword.Length*2), (byte)encryption, newPassword, (uint)(newPassword.Length*2), m_This, m_OnProgressFunc));

            m_StorageEncryption= encryption;
            m_StoragePassword= newPassword;
        }

        /// <summary>
        /// The native error code output is discarded; only the boolean result is returned.
        /// </summary>
        public bool CheckPassword(string password)
        {
            bool Result= false;
            
            CheckClosed();
            CheckActive();

            uint ErrorCode;
            
            CheckStorageResult(SolFSImport.Storage6CheckKey(m_Storage, password, (uint)(password.Length*2), out Result,out ErrorCode));
            
            return Result;
        }

        public void SetPassword(string password)
        {
			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6SetKey(m_Storage, password, (uint)(password.Length*2)));
        }
        
        //  File properties
        public StorageSearch GetFileInfo(string fileName, uint flags)
        {
			CheckClosed();
			CheckActive();
        
            // A new StorageSearch is filled by the native call and returned to the caller.
            StorageSearch search= new StorageSearch();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, flags, search.m_Search));
            
            return search;
        }
        
        /// <summary>
        /// Each time value is converted only if its flag bit is set (16 creation, 32 modification,
        /// 64 last access, 128 last change, 256 last archiving); otherwise 0 is passed. The other
        /// fields go through unchanged.
        /// </summary>
        public void SetFileInfo(string fileName, uint flags, 
            uint attributes, uint mode, uint ownerID, 
            uint groupID, DateTime creation, 
            DateTime modification, DateTime lastAccess,
            DateTime lastChange, DateTime lastArchiving)
        {
			CheckClosed();
			CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6SetFileProperties(m_Storage, 
                fileName, false, flags, attributes, mode, ownerID, groupID,
                ((flags & 16u) != 0) ? creation.ToUniversalTime().ToFileTime() : 0,
                ((flags & 32u) != 0) ? modification.ToUniversalTime().ToFileTime() : 0,
                ((flags & 64u) != 0) ? lastAccess.ToUniversalTime().ToFileTime() : 0,
                ((flags & 128u) != 0) ? lastChange.ToUniversalTime().ToFileTime() : 0,
                ((flags & 256u) != 0) ? lastArchiving.ToUniversalTime().ToFileTime() : 0 ));
        }

        /// <summary>
        /// Queries file info with flag 4u into a new TStorageSearch and returns its Encryption
        /// field. GetFileCompression, GetFileCompressionLevel, GetFileCompressionPagesPerCluster
        /// and GetFileAttributes use the same query and read other fields.
        /// </summary>
        public SolFSEncryption GetFileEncryption(string fileName)
        {
			SolFSImport.TStorageSearch result= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();
			
            CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 4u, result));

			return (SolFSEncryption)result.Encryption;
        }

        public void SetFileEncryption(string fileName, SolFSEncryption encryption, string oldPassword, string newPassword)
        {
			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6SetFileEncryption(m_Storage, 
                fileName,
                oldPassword, (uint)(oldPassword.Length*2), 
                (byte)encryption, newPassword, (uint)(newPassword.Length*2)));
        }
        
        public bool CheckFilePassword(string fileName, string password)
        {
            bool Result= false;
            
            CheckClosed();
            CheckActive();

            CheckStorageResult(SolFSImport.Storage6CheckFileKey(m_Storage, fileName, password, (uint)(password.Length*2),out Result));
            
            return Result;
        }

        public SolFSCompression GetFileCompression(string fileName)
        {
			SolFSImport.TStorageSearch result= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();
			
            CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 4u, result));

			return (SolFSCompression)result.Compression;
        }

        public int GetFileCompressionLevel(string fileName)
        {
			SolFSImport.TStorageSearch result= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();
			
            CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 4u, result));

			return result.CompressLevel;
        }

        public int GetFileCompressionPagesPerCluster(string fileName)
        {
			SolFSImport.TStorageSearch result= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();
			
            CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 4u, result));

			return result.PagesPerCluster;
        }
        
        /// <summary>
        /// The enum and int arguments are cast to uint; the password size is its length doubled.
        /// </summary>
        public void SetFileCompression(string fileName, SolFSCompression compression, 
            int compressionLevel, int pagesPerCluster, string password)
        {
			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6SetFileCompression(m_Storage, 
                fileName,
                (uint)compression, (uint)compressionLevel, (uint)pagesPerCluster, 
                password, (uint)(password.Length * 2)));
        }
        
        public uint GetFileAttributes(string fileName)
        {
			SolFSImport.TStorageSearch result= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 
                4u, result));
            
			return result.Attributes;
        }

        /// <summary>
        /// Flag 1u with the attribute value; every other field is 0.
        /// </summary>
        public void SetFileAttributes(string fileName, uint attributes)
        {
			CheckClosed();
			CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6SetFileProperties(m_Storage, 
                fileName, true, 1u, attributes,0,0,0,0,0,0,0,0));
        }

        /// <summary>
        /// Reads the creation time from a query with flag 32u and returns it as a local DateTime.
        /// </summary>
        public DateTime GetFileCreationTime(string fileName)
        {
			SolFSImport.TStorageSearch info= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 
                32u, info));

			return DateTime.FromFileTime(info.Creation).ToLocalTime();
        }
        
        /// <summary>
        /// Flag 16u selects the creation time; only that time argument is non-zero.
        /// </summary>
        public void SetFileCreationTime(string fileName, DateTime Value)
        {
			CheckClosed();
			CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6SetFileProperties(m_Storage, 
                fileName, false, 16u, 0,0,0,0,
				Value.ToUniversalTime().ToFileTime(),0,0,0,0));
        }

        public DateTime GetFileModificationTime(string fileName)
        {
			SolFSImport.TStorageSearch info= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 
                32u, info));

			return DateTime.FromFileTime(info.Modification).ToLocalTime();
        }
        
        /// <summary>
        /// Flag 32u selects the modification time, passed in its own position.
        /// </summary>
        public void SetFileModificationTime(string fileName, DateTime Value)
        {
			CheckClosed();
			CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6SetFileProperties(m_Storage, 
                fileName, false, 32u, 0,0,0,0,0,
                Value.ToUniversalTime().ToFileTime(),0,0,0));
        }

        public DateTime GetFileLastAccessTime(string fileName)
        {
			SolFSImport.TStorageSearch info= new SolFSImport.TStorageSearch();

            CheckClosed();
            CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6GetFileInfo(m_Storage, fileName, true, 
                32u, info));

			return DateTime.FromFileTime(info.LastAccess).ToLocalTime();
        }
        
        /// <summary>
        /// Flag 64u selects the last access time, passed in its own position.
        /// </summary>
        public void SetFileLastAccessTime(string fileName, DateTime Value)
        {
			CheckClosed();
			CheckActive();

            //	Call the function
			CheckStorageResult(SolFSImport.Storage6SetFileProperties(m_Storage, 
                fileName, false, 64u, 0,0,0,0,0,0,
                Value.ToUniversalTime().ToFileTime(),0,0));
        }

	    //	Utility functions
	    public int LastPathSeparator(string fileName)
	    {
		    // Returns -1 for a null or empty name as well as when there is no separator;
		    // ExtractFileDir, ExtractFilePath and ExtractFileName rely on that.
		    if(string.IsNullOrEmpty(fileName)) 
			    return -1;

			return fileName.LastIndexOf(m_PathSeparator);
	    }
	    
	    /// <summary>
	    /// An empty name gives just the separator; otherwise one separator is added unless the name
	    /// already ends with it. With '\\', "\\a" becomes "\\a\\".
	    /// </summary>
	    public string AddLastPathSeparator(string fileName)
	    {
			if(string.IsNullOrEmpty(fileName))
				return string.Empty + getSeparatorString();

		    if(fileName.EndsWith(getSeparatorString()))
			    return fileName;

			return fileName + m_PathSeparator;
	    }
	    
	    /// <summary>
	    /// With '\\', "\\a\\b.txt" gives "\\a"; a name without a separator gives an empty string.
	    /// </summary>
	    public string ExtractFileDir(string fileName)
	    {
		    int p= LastPathSeparator(fileName);
		    if(p>=0) return fileName.Substring(0,p);

			return string.Empty;
	    }
	    
	    /// <summary>
	    /// Like ExtractFileDir but keeps the separator: "\\a\\b.txt" gives "\\a\\".
	    /// </summary>
	    public string ExtractFilePath(string fileName)
	    {
		    int p= LastPathSeparator(fileName);
		    if(p>=0) return fileName.Substring(0,p+1);

			return string.Empty;
	    }
	    
	    /// <summary>
	    /// Returns the text after the last separator: "\\a\\b.txt" gives "b.txt". A name with no
	    /// separator, such as "b.txt", gives an empty string.
	    /// </summary>
	    public string ExtractFileName(string fileName)
	    {
		    int p= LastPathSeparator(fileName);
		    if(p>=0) return fileName.Substring(p+1, (fileName.Length-p-1));

			return string.Empty;
        }
		
		//	Root folder
		public SolFSStream OpenRootData()
		{
			// Wraps the native handle for the root directory's data in a SolFSStream bound to this
			// storage.
			IntPtr File= IntPtr.Zero;
			
			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6OpenRootData(m_Storage, out File));
			
			return new SolFSStream(this, File);
		}
		
        //  File tags
        public bool FileTagExists(string fileName, int TagID)
        {
			// TagID is cast to ushort, so 65537 addresses tag 1.
			uint tagSize;
			bool exists;

			CheckStorageResult(SolFSImport.Storage6GetFileTagSize(m_Storage, fileName, (ushort)TagID, out exists, out tagSize));
				
			return exists;
        }
        
        /// <summary>
        /// Uses the same size query as FileTagExists and returns only the size.
        /// </summary>
        public int GetFileTagSize(string fileName, int TagID)
        {
			bool exists;
			uint tagSize;

			CheckStorageResult(SolFSImport.Storage6GetFileTagSize(m_Storage, fileName, (ushort)TagID, out exists, out tagSize));
				
			return (int)tagSize;
        }

		/// <summary>
		/// Fills the caller's buffer. A too-small buffer (-22 or ERROR_MORE_DATA) does not throw;
		/// the returned size then shows how many bytes the tag needs, so callers compare it with
		/// TagDataSize.
		/// </summary>
		public int GetFileTag(string fileName, int TagID, byte[] TagData, int TagDataSize)
		{
			int error= 0;
			uint intTagSize= (uint) TagDataSize;

			if(TagData == null)
				throw new ArgumentNullException("TagData", "Buffer cannot be null.");
			
			CheckClosed();
			CheckActive();
			
			error= SolFSImport.Storage6GetFileTag(m_Storage, fileName, (ushort)TagID, TagData, ref intTagSize);
			
			if(error!=0 && error!=-22 && error!=ERROR_MORE_DATA)
				CheckStorageResult(error);
			
			return (int)intTagSize;
		}
        /// <summary>
        /// Asks for the size with a null buffer, then allocates exactly that many bytes and reads
        /// again. If the first call returns 0 without reporting a too-small buffer, the result
        /// stays null.
        /// </summary>
        public byte[] GetFileTag(string fileName, int TagID)
        {
			int error= 0;
			byte[] result= null;
			uint intTagSize= 0;
			
			CheckClosed();
			CheckActive();
			
			error= SolFSImport.Storage6GetFileTag(m_Storage, fileName, (ushort)TagID, null, ref intTagSize);
			
			if(error==-22 || error==ERROR_MORE_DATA)
			{
				result= new Byte[intTagSize];
				error= SolFSImport.Storage6GetFileTag(m_Storage, fileName, (ushort)TagID, result, ref intTagSize);
			}
			
			CheckStorageResult(error);

			return result;
        }
        
        /// <summary>
        /// The whole array is written, with its length as the tag size; TagID is narrowed to ushort
        /// as in the other tag calls.
        /// </summary>
        public void SetFileTag(string fileName, int TagID, byte[] TagData)
        {
			if(TagData == null)
				throw new ArgumentNullException("TagData", "Buffer cannot be null.");

			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6SetFileTag(m_Storage, fileName, 
				(ushort)TagID, TagData, (uint)TagData.Length));
        }

        /// <summary>
        /// Validates that both arrays exist, match in length and have no null entries before
        /// pinning anything, so argument errors leave nothing pinned.
        /// </summary>
        public void SetFileTags(string fileName, int[] TagsID, byte[][] TagsData)
        {
			if(TagsID == null)
				throw new ArgumentNullException("TagsID", "Buffer cannot be null.");

			if(TagsData == null)
				throw new ArgumentNullException("TagsData", "Buffer cannot be null.");

			if(TagsID.Length != TagsData.Length)
				throw new ArgumentOutOfRangeException("TagsID,TagsData", "Number of elements must be same.");

			for(int i= 0; i < TagsData.Length; i++)
				if(TagsData[i] == null)
					throw new ArgumentNullException(string.Format("TagsData[{0}]", i), "Buffer cannot be null.");

			ushort[] tags= new ushort[TagsID.Length];
			GCHandle[] handles= new GCHandle[TagsData.Length];
			IntPtr[] dataPtrs= new IntPtr[TagsData.Length];
			uint[] dataSizes= new uint[TagsData.Length];                        

			try
			{
				for(int i= 0; i < TagsData.Length; i++)
				{
					tags[i]= (ushort) TagsID[i];
					// Pinned so the garbage collector cannot move the arrays while native code
					// reads them through the raw pointers below.
					handles[i]= GCHandle.Alloc(TagsData[i], GCHandleType.Pinned);
					dataPtrs[i]= handles[i].AddrOfPinnedObject();
					dataSizes[i]= (uint) TagsData[i].Length;
				}

				CheckClosed();
				CheckActive();

				CheckStorageResult(SolFSImport.Storage6SetFileTags(m_Storage, fileName, (uint) TagsID.Length, tags,
					dataPtrs, dataSizes));
			}
			finally
			{
				// Frees the handles even when the native call throws.
				for(int i= 0; i < handles.Length; i++)
				{
					if(handles[i] != null) 
						handles[i].Free();
				}
			}
        }

        public void DeleteFileTag(string fileName, int TagID)
        {
			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6DeleteFileTag(m_Storage, fileName, (ushort)TagID));
        }
        
        /// <summary>
        /// Existence test for a named tag through its data-type query; the type is discarded.
        /// </summary>
        public bool FileTagExists(string fileName, string tagName)
        {
			bool exists;
			byte dataType;

			CheckStorageResult(SolFSImport.Storage6GetFileTagDataType(m_Storage, fileName, tagName, out exists, out dataType));
				
			return exists;
        }
        
        public SolFSTagDataType GetFileTagDataType(string fileName, string tagName)
        {
			CheckClosed();
			CheckActive();
			
			bool exists;
			byte dataType;

			CheckStorageResult(SolFSImport.Storage6GetFileTagDataType(m_Storage, fileName, tagName, out exists, out dataType));
			
			return (SolFSTagDataType)dataType;
        }
        
        public void SetFileTagAsBool(string fileName, string tagName, bool value)
        {
			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6SetFileTagAsBool(m_Storage, fileName, tagName, value));
        }
        
        public bool GetFileTagAsBool(string fileName, string tagName)
        {
			bool result= false;

			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6GetFileTagAsBool(m_Storage, fileName, tagName, out result));
			return result;
        }
        
        public void SetFileTagAsString(string fileName, string tagName, string value)
        {
			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6SetFileTagAsString(m_Storage, fileName, tagName, value));
        }
        
        /// <summary>
        /// Asks for the size with a null buffer; on -22 or ERROR_MORE_DATA it allocates Size + 1
        /// characters and reads again. A name with no such value returns an empty string, or throws
        /// through CheckStorageResult.
        /// </summary>
        public string GetFileTagAsString(string fileName, string tagName)
        {
			int error= 0;
			uint Size= 0;
			string result= string.Empty;

			CheckClosed();
			CheckActive();

			error= SolFSImport.Storage6GetFileTagAsString(m_Storage, fileName, tagName, null, ref Size);

			if(error==-22 || error==ERROR_MORE_DATA)
			{
				StringBuilder Value = new StringBuilder((int)Size + 1);
				error= SolFSImport.Storage6GetFileTagAsString(m_Storage, fileName, tagName, Value, ref Size);
				result= Value.ToString();
			}
				
			CheckStorageResult(error);

			return result;
        }
		
        public void SetFileTagAsAnsiString(string fileName, string tagName, string value)
        {
			CheckClosed();
			CheckActive();

			CheckStorageResult(SolFSImport.Storage6SetFileTagAsAnsiString(m_Storage, fileName, tagName, value));
        }
        
        /// <summary>
        /// Same two-call pattern as GetFileTagAsString, using the ANSI variant.
        /// </summary>
        public string GetFileTagAsAnsiString(string fileName, string tagName)
        {
			int error= 0;
			uint Size= 0;
			string result= string.Empty;

			CheckClosed();
			CheckActive();

			error= SolFSImport.Storage6GetFileTagAsAnsiString(m_Storage, fileName, tagName, null, ref Size);

			if(error==-22 || error==ERROR_MORE_DATA)
			{
				StringBuilder Value = new StringBuilder((int)Size + 1);
				error= SolFSImport.Storage6GetFileTagAsAnsiString(m_Storage, fileName, tagName, Value, ref Size);
				result= Value.ToString();
			}
				
			CheckStorageResult(error);

			return result;
        }

        
        public void SetFileTagAsDateTime(string fileName, string tagName, DateTime value)
        {
			CheckClosed();
			CheckActive();

			// Stored as a file time; GetFileTagAsDateTime converts it back to local time.
			CheckStorageResult(SolFSImport.Storage6SetFileTagAsDateTime(m_Storage, fileName, tagName, value.ToUniversalTime().ToFileTime()));
        }
        
        public DateTime GetFileTagAsDateTime(string fileName, string tagName)
        {
			long Value= 0;
			
			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6GetFileTagAsDateTime(m_Storage, fileName, tagName, out Value));

			return DateTime.FromFileTime(Value).ToLocalTime();
        }
        
        public void SetFileTagAsNumber(string fileName, string tagName, long value)
        {
			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6SetFileTagAsNumber(m_Storage, fileName, tagName, value));
        }
        
        public long GetFileTagAsNumber(string fileName, string tagName)
        {
			long result= 0;
			
			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6GetFileTagAsNumber(m_Storage, fileName, tagName, out result));

			return result;
        }
        
        public void DeleteFileTag(string fileName, string tagName)
        {
			CheckClosed();
			CheckActive();
			
			CheckStorageResult(SolFSImport.Storage6DeleteFileTagByName(m_Storage, fileName, tagName));
        }

        /// <summary>
        /// Query search with the same true-or-false result handling as FindFirst; flags is cast to
        /// uint.
        /// </summary>
        public bool FindByQueryFirst(string directory, string query, int flags, StorageSearch search)
		{
			int error= 0;
			
			CheckClosed();
			CheckActive();
			
			error= SolFSImport.Storage6FindByQueryFirst(m_Storage, directory, query, (uint)flags, search.m_Search);
			
			if(error!=0 && error!=-12 && error!=ERROR_NO_MORE_FILES &&
                error!=ERROR_FILE_NOT_FOUND)
				CheckStorageResult(error);
			
			return (error!=-12 && error!=ERROR_NO_MORE_FILES && 
                error!=ERROR_FILE_NOT_FOUND);
		}

		/// <summary>
		/// Static call passing programName to the native initializer; a non-zero result throws
		/// through CheckStorageResult.
		/// </summary>
		public static void Initialize(string programName)
		{
			CheckStorageResult(SolFSImport.Storage6Initialize(programName));
		}
    }
}
