/*
 * Opens a content file through an IContainerService, copies its metadata, splits the file into
 * fixed-size chunks, and exposes it as a COM IStream. The ContentFileReader constructor resolves
 * the service from FreshIOC, opens the path, copies the metadata, then measures the file stream to
 * build parallel arrays of chunk sizes and offsets. ContentStream builds a reader and copies its
 * metadata, while ChunkLoader starts one thread per chunk index. Most other members pass a fixed
 * number, the instance and their arguments to CallDispatcher.Invoke and cast what it returns.
 * Chunk layout uses App.ChunkSize, so that value must be set before any reader is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows;
using ObroZa.Contracts;

class ContentFileReader : IDisposable
{
   string path;
   /// <summary>
   /// chunkLengths, chunkOffsets and chunkSizes are parallel arrays with one entry per chunk, all
   /// chunkCount long once the constructor succeeds.
   /// </summary>
   int[] chunkLengths;
   long[] chunkOffsets;
   int[] chunkSizes;
   int chunkCount;
   /// <summary>
   /// Sum of all chunk sizes, which the constructor leaves equal to fileLength.
   /// </summary>
   long totalLength;
   readonly IContainerService containerService;
   string fileName;
   long streamLength, contentKey, contentId, durationSeconds, productId;
   string contentName, productName;
   long productCode;
   Hashtable chunkCache = new Hashtable();
   List<long> pendingChunks = new List<long>();
   /// <summary>
   /// Static, so every reader shares these values; the static constructor runs before the first
   /// reader is used.
   /// </summary>
   static int maxCachedChunks, readAheadChunks;
   object syncRoot = new object();
   long fileLength;
   public IContainerService ContainerService
   {
      get { return (IContainerService)CallDispatcher.Invoke(1212483, null, this, null); }
   }

   public string FileName
   {
      get { return (string)CallDispatcher.Invoke(1212527, null, this, null); }
      set { CallDispatcher.Invoke(1214346, null, this, new object[] { value }); }
   }
   public long StreamLength
   {
      get { return (long)CallDispatcher.Invoke(1214389, null, this, null); }
      private set { CallDispatcher.Invoke(1214417, null, this, new object[] { value }); }
   }
   public long ContentKey
   {
      get { return (long)CallDispatcher.Invoke(1214449, null, this, null); }
      set { CallDispatcher.Invoke(1214237, null, this, new object[] { value }); }
   }
   public long ContentId
   {
      get { return (long)CallDispatcher.Invoke(1214269, null, this, null); }
      set { CallDispatcher.Invoke(1214297, null, this, new object[] { value }); }
   }
   public long DurationSeconds
   {
      get { return (long)CallDispatcher.Invoke(1214095, null, this, null); }
      set { CallDispatcher.Invoke(1224750, null, this, new object[] { value }); }
   }
   public long ProductId
   {
      get { return (long)CallDispatcher.Invoke(1209389, null, this, null); }
      set { CallDispatcher.Invoke(1204638, null, this, new object[] { value }); }
   }
   public string ContentName
   {
      get { return (string)CallDispatcher.Invoke(1209417, null, this, null); }
      set { CallDispatcher.Invoke(1209463, null, this, new object[] { value }); }
   }
   public string ProductName
   {
      get { return (string)CallDispatcher.Invoke(1207185, null, this, null); }
      set { CallDispatcher.Invoke(1207228, null, this, new object[] { value }); }
   }
   public long ProductCode
   {
      get { return (long)CallDispatcher.Invoke(1207263, null, this, null); }
      set { CallDispatcher.Invoke(1207291, null, this, new object[] { value }); }
   }
   public long TotalLength { get { return (long)CallDispatcher.Invoke(1207067, null, this, null); } }
   public string ContentTitle { get { return (string)CallDispatcher.Invoke(1207047, null, this, null); } }
   /// <summary>
   /// All setup happens here; if the container is not Active, the constructor returns with
   /// chunkCount 0 and the chunk arrays null.
   /// </summary>
   public ContentFileReader(string path)
   {
      this.path = path;
      containerService = FreshMvvm.FreshIOC.Container.Resolve<IContainerService>();
      ContainerService.Open(this.path, StringResolver.ads(29435), true);
      if (ContainerService.Active)
      {
         try
         {
            string currentFileName = ContainerService.filename;
            FileName = currentFileName;
            // Convert.ToInt32 throws if the duration does not fit an int, which sends control to
            // the catch below.
            DurationSeconds = System.Convert.ToInt32(ContainerService.durationinseconds);
            ContentName = ContainerService.contentname;
            ContentId = ContainerService.contentid;
            ContentKey = ContainerService.contentkey;
            ProductId = ContainerService.productid;
            ProductCode = ContainerService.productcode;
            ProductName = ContainerService.productname;
            // The return value of GetProduct is discarded here.
            ContainerService.GetProduct();
            // The stream is opened only to learn its length and is disposed in the finally below.
            var stream = ContainerService.OpenFileEx(currentFileName, StringResolver.ads(29435));
            try
            {
               // chunkCount is the number of whole chunks plus one for any tail; with fileLength
               // 10000 and ChunkSize 4096 this gives 2 whole chunks, a remainder of 1808, and 3
               // chunks in all. A ChunkSize of 0 throws here and goes to the catch.
               StreamLength = stream.Length; fileLength = stream.Length; totalLength = 0; chunkCount = System.Convert.ToInt32(fileLength / ObroZa.WPF.App.ChunkSize); var remainder = System.Convert.ToInt32(fileLength % ObroZa.WPF.App.ChunkSize); if (remainder > 0)
               {
                  chunkCount++;
               }
               // When the file divides evenly, the last chunk is a full one: 8192 bytes with
               // ChunkSize 4096 gives 2 chunks, the last 4096 long.
               var lastChunkSize = remainder > 0 ? remainder : ObroZa.WPF.App.ChunkSize;
               // The loop fills every chunk but the last with a full ChunkSize, so the tail size
               // is written once, below.
               chunkLengths = new int[chunkCount]; chunkSizes = new int[chunkCount]; chunkOffsets = new long[chunkCount]; for (int i = 0; i < chunkCount - 1; i++)
               {
                  chunkSizes[i] = ObroZa.WPF.App.ChunkSize; totalLength += chunkSizes[i];
               }
               // An empty stream gives chunkCount 0, so the index chunkCount - 1 throws and
               // control reaches the catch. Otherwise totalLength ends equal to fileLength.
               chunkSizes[chunkCount - 1] = lastChunkSize; totalLength += chunkSizes[chunkCount - 1]; long offset = 0; for (int i = 0; i < chunkCount - 1; i++)
               {
                  // Offsets grow by ChunkSize: for 3 chunks of 4096 they are 0, 4096 and 8192, and
                  // chunkLengths holds the same values as chunkSizes.
                  chunkLengths[i] = ObroZa.WPF.App.ChunkSize; chunkOffsets[i] = offset; offset += chunkLengths[i];
               }
               // After this line the local offset equals fileLength and is no longer used.
               chunkLengths[chunkCount - 1] = lastChunkSize; chunkOffsets[chunkCount - 1] = offset; offset += chunkLengths[chunkCount - 1];
            }
            finally
            {
               // The stream is disposed even when the chunk math throws, before the catch shows
               // its message.
               if (stream != null)
               {
                  ((IDisposable)stream).Dispose();
               }
            }
            return;
         }
         catch
         {
            // The catch accepts any exception and shows a message box built from resolved strings,
            // so the constructor never throws from this block and the caller still gets an
            // instance, possibly with null chunk arrays.
            MessageBox.Show(StringResolver.ads(29483), StringResolver.ads(29558));
         }
      }
   }
   public long GetChunkOffset(long index)
   {
      return (long)CallDispatcher.Invoke(1207085, null, this, new object[] { index });
   }
   public long GetChunkSize(long index)
   {
      return (long)CallDispatcher.Invoke(1207105, null, this, new object[] { index });
   }
   public long GetChunkPosition(long index)
   {
      return (long)CallDispatcher.Invoke(1206939, null, this, new object[] { index });
   }
   /// <summary>
   /// Unlike most forwards, this one and LoadChunk pass the current method, resolved against the
   /// runtime type through GetMethodFromHandle, as the second argument instead of null.
   /// </summary>
   void UpdateCache() { CallDispatcher.Invoke(1206973, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }
   ChunkLoader LoadChunk(long index) { return (ChunkLoader)CallDispatcher.Invoke(1206870, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { index }); }
   bool IsChunkCached(long index) { return (bool)CallDispatcher.Invoke(1206346, null, this, new object[] { index }); }
   /// <summary>
   /// ReadChunk is the public path to chunk bytes; cache and loader handling goes through the
   /// private forwards above.
   /// </summary>
   public byte[] ReadChunk(long index) { return (byte[])CallDispatcher.Invoke(1207840, null, this, new object[] { index }); }
   public void Dispose() { CallDispatcher.Invoke(1207542, null, this, null); }
   static ContentFileReader() { CallDispatcher.Invoke(1207525, null, null, null); }
}
class ChunkLoader
{
   ContentFileReader reader;
   Thread thread;
   long index;
   public byte[] ChunkData
   {
      get { return (byte[])CallDispatcher.Invoke(1207353, null, this, null); }
   }
   byte[] data;
   /// <summary>
   /// The fields are assigned before the thread starts, so Load sees them. A new Thread is a
   /// foreground thread by default and keeps the process alive until Load returns.
   /// </summary>
   public ChunkLoader(ContentFileReader reader, long index)
   {
      this.reader = reader;
      this.index = index;
      thread = new Thread(new ThreadStart(Load));
      thread.Start();
   }
   void Load()
   {
      CallDispatcher.Invoke(1207370, null, this, null);
   }
}
class ContentStream : System.Runtime.InteropServices.ComTypes.IStream
{
   byte[] buffer;
   long position;
   ContentFileReader reader;
   long contentKey, contentId, productId, durationSeconds;
   string contentName, productName;
   long productCode;
   public long ContentKey { get { return (long)CallDispatcher.Invoke(1204818, null, this, null); } set { CallDispatcher.Invoke(1209357, null, this, new object[] { value }); } }
   public long ContentId { get { return (long)CallDispatcher.Invoke(1209241, null, this, null); } set { CallDispatcher.Invoke(1208977, null, this, new object[] { value }); } }
   public long ProductId { get { return (long)CallDispatcher.Invoke(1209221, null, this, null); } set { CallDispatcher.Invoke(1209249, null, this, new object[] { value }); } }
   public long DurationSeconds { get { return (long)CallDispatcher.Invoke(1209281, null, this, null); } set { CallDispatcher.Invoke(1209325, null, this, new object[] { value }); } }
   public string ContentName { get { return (string)CallDispatcher.Invoke(1209101, null, this, null); } set { CallDispatcher.Invoke(1209128, null, this, new object[] { value }); } }
   public string ProductName { get { return (string)CallDispatcher.Invoke(1209163, null, this, null); } set { CallDispatcher.Invoke(1209206, null, this, new object[] { value }); } }
   public long ProductCode { get { return (long)CallDispatcher.Invoke(1209009, null, this, null); } set { CallDispatcher.Invoke(1209547, null, this, new object[] { value }); } }
   /// <summary>
   /// Metadata is copied once, when the stream is built; later changes to the reader's properties
   /// do not reach this object.
   /// </summary>
   public ContentStream(string path)
   {
      reader = new ContentFileReader(path);
      ProductCode = reader.ProductCode;
      ProductName = reader.ProductName;
      ContentName = reader.ContentName;
      DurationSeconds = reader.DurationSeconds;
      ProductId = reader.ProductId;
      ContentId = reader.ContentId;
      ContentKey = reader.ContentKey;
   }
   /// <summary>
   /// -1 is the starting value, and it can never equal a chunk index counted from 0.
   /// </summary>
   long cachedChunkIndex = -1;
   readonly object syncRoot = new object();
   /// <summary>
   /// Wraps an existing reader without copying its metadata, so the backing fields keep their
   /// defaults.
   /// </summary>
   ContentStream(ContentFileReader reader)
   {
      this.reader = reader;
   }
   public void OpenStream()
   {
      CallDispatcher.Invoke(1209053, null, this, null);
   }
   public void CloseStream()
   {
      CallDispatcher.Invoke(1208833, null, this, null);
   }
   /// <summary>
   /// pcbRead follows the IStream convention: a pointer that receives the byte count, or
   /// IntPtr.Zero when the caller does not want it.
   /// </summary>
   public void Read(byte[] pv, int cb, IntPtr pcbRead)
   {
      CallDispatcher.Invoke(1208922, null, this, new object[] { pv, cb, pcbRead });
   }
   public void Write(byte[] pv, int cb, IntPtr pcbWritten)
   {
      CallDispatcher.Invoke(1210091, null, this, new object[] { pv, cb, pcbWritten });
   }
   /// <summary>
   /// The out parameter is placed in an argument array so the invoked code can replace args[0],
   /// which is then read back into clone.
   /// </summary>
   public void Clone(out System.Runtime.InteropServices.ComTypes.IStream clone) { clone = null; var args = new object[] { clone }; CallDispatcher.Invoke(1209868, null, this, args); clone = (System.Runtime.InteropServices.ComTypes.IStream)args[0]; }
   public void Seek(long offset, int origin, IntPtr newPosition)
   {
      CallDispatcher.Invoke(1209945, null, this, new object[] { offset, origin, newPosition });
   }
   /// <summary>
   /// Uses the same array round trip as Clone: statistics starts as a default STATSTG and is
   /// replaced from args[0] after the call.
   /// </summary>
   public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statistics, int flags) { statistics = default(System.Runtime.InteropServices.ComTypes.STATSTG); var args = new object[] { statistics, flags }; CallDispatcher.Invoke(1209698, null, this, args); statistics = (System.Runtime.InteropServices.ComTypes.STATSTG)args[0]; }
   public void Commit(int flags)
   {
      CallDispatcher.Invoke(1209525, null, this, new object[] { flags });
   }
   public void CopyTo(System.Runtime.InteropServices.ComTypes.IStream target, long count, IntPtr bytesRead, IntPtr bytesWritten)
   {
      CallDispatcher.Invoke(1204795, null, this, new object[] { target, count, bytesRead, bytesWritten });
   }
   public void LockRegion(long offset, long count, int lockType)
   {
      CallDispatcher.Invoke(1209579, null, this, new object[] { offset, count, lockType });
   }
   public void Revert() { CallDispatcher.Invoke(1204862, null, this, null); }
   public void SetSize(long newSize)
   {
      CallDispatcher.Invoke(1225477, null, this, new object[] { newSize });
   }
   public void UnlockRegion(long offset, long count, int lockType)
   {
      CallDispatcher.Invoke(1225560, null, this, new object[] { offset, count, lockType });
   }
}
