/*
 * Compresses bytes written to a stream into deflate-style blocks. DeflateOutputStream gathers
 * small writes in an 8192-byte buffer and passes chunks of at most 32768 bytes to
 * BlockWriter.CompressData. CompressData has MatchFinder turn each chunk into a SymbolBuffer of
 * literals and length/distance pairs, estimates the bit cost of stored, fixed and dynamic
 * encodings, and emits the chosen block through BitWriter onto the same base stream. MatchFinder
 * keeps its OutputWindow and HashChain across calls, so matches can reach back into earlier
 * chunks. Callers write, then Flush or dispose; disposal writes the last block.
 */
using System;
using System.IO;

[Obsolete]
internal sealed class DeflateEncoder
{
    public DeflateEncoder()
    {
    }

    /// <summary>
    /// Write-only and forward-only. Writes shorter than 8192 bytes are copied into pendingBuffer;
    /// longer writes go straight to the BlockWriter. Every CompressData call produces at least one
    /// block, so the buffer keeps tiny writes from each becoming a block.
    /// </summary>
    public sealed class DeflateOutputStream : Stream, IDisposable
    {
        private Stream baseStream;
        /// <summary>
        /// When false, disposal also disposes baseStream.
        /// </summary>
        private bool leaveOpen;
        /// <summary>
        /// Cleared once by disposal; EnsureOpen checks it before every Write and Flush.
        /// </summary>
        private bool isOpen;
        private BlockWriter blockWriter;
        /// <summary>
        /// pendingCount bytes at the front of pendingBuffer are waiting to be compressed. Between
        /// Write calls pendingCount stays below 8192, because a full buffer is compressed at once.
        /// </summary>
        private byte[] pendingBuffer;
        private int pendingCount;

        public Stream BaseStream
        {
            get
            {
                return baseStream;
            }
        }

        public DeflateOutputStream(Stream stream) : this(stream, false)
        {
        }

        public DeflateOutputStream(Stream stream, bool leaveOpen)
        {
            baseStream = stream;
            this.leaveOpen = leaveOpen;
            isOpen = true;
            pendingBuffer = new byte[8192];
            // BlockWriter writes to the same stream object that BaseStream returns, so bytes
            // written to that stream by anything else interleave with the compressed bits.
            blockWriter = new BlockWriter(stream);
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Length and Position always report 0, and the Position setter, Seek and SetLength change
        /// nothing. CanSeek is false, so callers should not rely on any of them.
        /// </summary>
        public override long Length
        {
            get
            {
                return 0L;
            }
        }

        public override long Position
        {
            get
            {
                return 0L;
            }
            set
            {
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0L;
        }

        public override void SetLength(long value)
        {
        }

        /// <summary>
        /// Throws after disposal has cleared isOpen. The message comes from PropertyNames.hgd and
        /// is used as it stands.
        /// </summary>
        private void EnsureOpen()
        {
            if (!isOpen)
            {
                throw new InvalidOperationException(PropertyNames.hgd(13802));
            }
        }

        /// <summary>
        /// Always returns 0 bytes; CanRead is false.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            EnsureOpen();
            // Pending bytes are compressed before the new bytes are handled, so output keeps input
            // order and the copy below cannot overrun the buffer. Example: pendingCount 6000 and
            // count 3000 give 9000 > 8192, so the 6000 bytes become a block and the 3000 are
            // buffered.
            if (pendingCount + count > 8192)
            {
                FlushPending();
            }
            // A large write skips the buffer. Any pending bytes were already flushed above,
            // because pendingCount + count is above 8192 whenever count is at least 8192.
            if (count >= 8192)
            {
                int position = 0;
                // Splits the write into pieces of at most 32768 bytes. Example: count 70000 gives
                // two 32768-byte calls and a final 4464-byte call; count 20000 gives a single
                // call.
                while (count - position > 32768)
                {
                    blockWriter.CompressData(buffer, offset + position, 32768, false);
                    position += 32768;
                }
                blockWriter.CompressData(buffer, offset + position, count - position, false);
                return;
            }
            Array.Copy(buffer, offset, pendingBuffer, pendingCount, count);
            pendingCount += count;
            // Compressing a full buffer right away restores the pendingCount < 8192 rule.
            if (pendingCount == 8192)
            {
                FlushPending();
            }
        }

        /// <summary>
        /// Compresses buffered bytes as a non-final block. An empty buffer writes nothing.
        /// </summary>
        private void FlushPending()
        {
            if (pendingCount > 0)
            {
                blockWriter.CompressData(pendingBuffer, 0, pendingCount, false);
                pendingCount = 0;
            }
        }

        /// <summary>
        /// After compressing pending bytes, writes an empty stored-type header that is not marked
        /// last. It then flushes the base stream. Bits that BitWriter still holds short of a whole
        /// byte are not written by this method itself.
        /// </summary>
        public override void Flush()
        {
            EnsureOpen();
            if (pendingCount > 0)
            {
                FlushPending();
            }
            blockWriter.WriteBlockEnd(true, false);
            BaseStream.Flush();
        }

        /// <summary>
        /// When bytes are pending, they become the final block, and no separate end block is
        /// written. Otherwise a final fixed-type block that holds only the end code closes the
        /// stream.
        /// </summary>
        private void Finish()
        {
            if (pendingCount > 0)
            {
                blockWriter.CompressData(pendingBuffer, 0, pendingCount, true);
                return;
            }
            blockWriter.WriteBlockEnd(false, true);
        }

        /// <summary>
        /// Runs the finishing work only once, guarded by isOpen. Afterwards pendingBuffer and
        /// blockWriter are null and EnsureOpen throws. isOpen is cleared before Dispose() is
        /// called, so the Dispose(bool) override below does not re-enter this method.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (isOpen)
            {
                Finish();
                pendingBuffer = null;
                blockWriter = null;
                if (!leaveOpen)
                {
                    baseStream.Dispose();
                    baseStream = null;
                }
                isOpen = false;
            }
            Dispose();
        }

        // Close, and a wrapping writer that disposes this stream, end here rather than in the
        // interface's Dispose above, so the pending data and the final block are written here too.
        protected override void Dispose(bool disposing)
        {
            if (disposing && isOpen)
                ((IDisposable)this).Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Encodes one chunk at a time into one block, choosing stored, fixed or dynamic from bit-count
    /// estimates. It keeps one MatchFinder across calls, so back-references can cross chunk
    /// boundaries.
    /// </summary>
    public sealed class BlockWriter
    {
        /// <summary>
        /// The largest chunk DeflateOutputStream hands to CompressData in one call.
        /// </summary>
        public const int BlockSize = 32768;
        private Stream outputStream;
        private BitWriter bitWriter;
        private MatchFinder matchFinder;
        /// <summary>
        /// These statics use -1 to mean "not set": each getter below then returns its built-in
        /// default (3, 63235, 4, 1, 3). Because they are static, setting one changes every
        /// BlockWriter in the process. Setting -1 restores the default.
        /// </summary>
        private static int blockTypeBits = -1;
        private static int storedComplementMask = -1;
        private static int storedBlockType = -1;
        private static int fixedBlockType = -1;
        private static int dynamicBlockType = -1;

        public Stream OutputStream
        {
            get
            {
                return outputStream;
            }
        }

        public static int BlockTypeBits
        {
            get
            {
                if (blockTypeBits == -1)
                {
                    return 3;
                }
                return blockTypeBits;
            }
            set
            {
                blockTypeBits = value;
            }
        }

        /// <summary>
        /// Stored headers write the chunk length XOR this mask in 16 bits. WriteBlockEnd's zero
        /// length makes that field the mask itself.
        /// </summary>
        public static int StoredComplementMask
        {
            get
            {
                if (storedComplementMask == -1)
                {
                    return 63235;
                }
                return storedComplementMask;
            }
            set
            {
                storedComplementMask = value;
            }
        }

        public static int StoredBlockType
        {
            get
            {
                if (storedBlockType == -1)
                {
                    return 4;
                }
                return storedBlockType;
            }
            set
            {
                storedBlockType = value;
            }
        }

        public static int FixedBlockType
        {
            get
            {
                if (fixedBlockType == -1)
                {
                    return 1;
                }
                return fixedBlockType;
            }
            set
            {
                fixedBlockType = value;
            }
        }

        public static int DynamicBlockType
        {
            get
            {
                if (dynamicBlockType == -1)
                {
                    return 3;
                }
                return dynamicBlockType;
            }
            set
            {
                dynamicBlockType = value;
            }
        }

        public BlockWriter(Stream stream)
        {
            outputStream = stream;
            bitWriter = new BitWriter(stream);
            matchFinder = new MatchFinder();
        }

        /// <summary>
        /// Reads the interleaved layout that SymbolBuffer.AddMatch builds. An entry of 256 or less
        /// is a literal or end code and takes one slot. An entry above 256 starts a match of four
        /// slots: length code, length extra value, distance code and distance extra value.
        /// distanceCodes holds two extra-bit counts per match, summed into extraBits. Example: a
        /// match with length code 265, distance code 4 and 1 extra bit each adds one to both
        /// frequency tables and 2 to extraBits.
        /// </summary>
        internal void CountSymbols(SymbolBuffer symbols, out int[] literalFrequencies, out int[] distanceFrequencies, out int extraBits)
        {
            literalFrequencies = new int[286];
            distanceFrequencies = new int[30];
            extraBits = 0;
            int index = 0;
            int extraIndex = 0;
            // The loop bound is the value ListCounter.iyj returns for literalCodes.
            while (index < ListCounter.iyj(symbols.literalCodes))
            {
                ushort code = (ushort)symbols.literalCodes[index];
                if (code > 256)
                {
                    literalFrequencies[code]++;
                    distanceFrequencies[(ushort)symbols.literalCodes[index + 2]]++;
                    index += 4;
                    extraBits = extraBits + (symbols.distanceCodes[extraIndex] + symbols.distanceCodes[extraIndex + 1]);
                    extraIndex += 2;
                }
                else
                {
                    literalFrequencies[code]++;
                    index++;
                }
            }
        }

        /// <summary>
        /// Writes a block that carries no data. The stored form (used by Flush) writes the header,
        /// calls BitWriterExtensions.iyl and writes the 16-bit masked zero length. The fixed form
        /// (used by Finish) writes the header and the fixed code for symbol 256.
        /// </summary>
        public void WriteBlockEnd(bool stored, bool last)
        {
            bitWriter.WriteBit(last);
            if (stored)
            {
                bitWriter.WriteBits(StoredBlockType, BlockTypeBits);
                BitWriterExtensions.iyl(bitWriter);
                bitWriter.WriteBits((ushort)(0 ^ StoredComplementMask), 16);
            }
            else
            {
                bitWriter.WriteBits(FixedBlockType, BlockTypeBits);
                // Huffman codes are reversed before WriteBits because WriteBits packs bits from
                // the least significant end.
                HuffmanCode endCode = DeflateTables.gsx[256];
                bitWriter.WriteReversedBits(endCode.gtq, endCode.gtr);
            }
            // A last block is followed by one more BitWriterExtensions.iyl call, which nothing
            // else on this path does.
            if (last)
            {
                BitWriterExtensions.iyl(bitWriter);
            }
        }

        /// <summary>
        /// Emits count bytes as a stored block: last flag, stored type, an iyl call, the 16-bit
        /// count XOR mask, then the raw bytes. The bytes go directly to the output stream rather
        /// than through bitWriter.
        /// </summary>
        public void WriteBlock(byte[] data, int offset, int count, bool last)
        {
            bitWriter.WriteBit(last);
            bitWriter.WriteBits(StoredBlockType, BlockTypeBits);
            BitWriterExtensions.iyl(bitWriter);
            int complement = count ^ StoredComplementMask;
            bitWriter.WriteBits((ushort)complement, 16);
            WriteRaw(data, offset, count);
        }

        public void CompressData(byte[] data, int offset, int count, bool last)
        {
            // The match finder runs even if the block ends up stored, so its window and hash chain
            // still see every byte and later chunks can match against this one.
            SymbolBuffer symbols = matchFinder.ProcessInput(data, offset, count);
            SymbolEncoder.iyn(symbols);
            int[] literalFrequencies;
            int[] distanceFrequencies;
            int extraBits;
            CountSymbols(symbols, out literalFrequencies, out distanceFrequencies, out extraBits);
            // HeapBuilder.iyp output is used below as code lengths, both for cost estimates and
            // for building dynamic codes.
            int[] literalLengths = HeapBuilder.iyp(literalFrequencies);
            int[] distanceLengths = HeapBuilder.iyp(distanceFrequencies);
            // Stored cost in bits is 4 header bytes plus the data, adjusted by BitWriterStats.iyr.
            // Example: count 1000 gives 8032; an iyr of 5 adds 2 (8034), while an iyr of 1 adds 6
            // (8038).
            int storedSize = (4 + count) * 8;
            if (BitWriterStats.iyr(bitWriter) >= 3)
            {
                storedSize += BitWriterStats.iyr(bitWriter) - 3;
            }
            else
            {
                storedSize += 5 + BitWriterStats.iyr(bitWriter);
            }
            int dynamicSize = TreeCostCalculator.iyt(literalLengths, literalFrequencies) + TreeCostCalculator.iyt(distanceLengths, distanceFrequencies) + extraBits;
            int fixedSize = MatchCostCalculator.iyv(literalLengths, distanceLengths) + extraBits;
            // Example: stored 8032, fixed 7000, dynamic 6000 makes useFixed false here. The tree
            // header is then added, and with a 600-bit header dynamicTotal is 6600, so useFixed
            // stays false and the block is dynamic. With stored 8032, fixed 9000 and dynamic 8500,
            // useFixed is true (stored is not above dynamic).
            bool useFixed = fixedSize <= dynamicSize || !(storedSize > dynamicSize);
            if (!useFixed)
            {
                int dynamicTotal = dynamicSize + EstimateTreeSize(literalLengths, distanceLengths);
                useFixed = fixedSize <= dynamicTotal || !(storedSize > dynamicTotal);
            }
            // A stored block is written only when useStored and useFixed are both true. Example:
            // stored 8032 below fixed 9000, with useFixed true, writes the chunk raw.
            bool useStored = storedSize < fixedSize;
            bitWriter.WriteBit(last);
            if (useStored & useFixed)
            {
                bitWriter.WriteBits(StoredBlockType, BlockTypeBits);
                BitWriterExtensions.iyl(bitWriter);
                int complement = count ^ StoredComplementMask;
                bitWriter.WriteBits(complement, 16);
                BitWriterExtensions.iyl(bitWriter);
                // Raw bytes come from the caller's array, not the window, and are written after
                // bitWriter's output.
                WriteRaw(data, offset, count);
            }
            else
            {
                HuffmanCode[] literalCodes;
                HuffmanCode[] distanceCodes;
                if (useFixed)
                {
                    bitWriter.WriteBits(FixedBlockType, BlockTypeBits);
                    literalCodes = DeflateTables.gsx;
                    distanceCodes = DeflateTables.gsy;
                }
                else
                {
                    bitWriter.WriteBits(DynamicBlockType, BlockTypeBits);
                    WriteTrees(literalLengths, distanceLengths);
                    literalCodes = HuffmanTreeBuilder.iyd(literalLengths);
                    distanceCodes = HuffmanTreeBuilder.iyd(distanceLengths);
                }
                // Emits whatever the buffer holds after SymbolEncoder.iyn has run.
                WriteSymbols(symbols, literalCodes, distanceCodes);
            }
            if (last)
            {
                BitWriterExtensions.iyl(bitWriter);
            }
        }

        /// <summary>
        /// A fresh MatchFinder has an empty window and hash chain, so later chunks can no longer
        /// refer back to earlier data.
        /// </summary>
        public void ResetMatchFinder()
        {
            matchFinder = new MatchFinder();
        }

        /// <summary>
        /// Walks the same layout as CountSymbols. Literal and length codes come from literalCodes,
        /// and distance codes from the distanceCodes table passed in. Each code is written
        /// reversed; each extra value is written unreversed with the width stored in
        /// symbols.distanceCodes, and is skipped when that width is 0.
        /// </summary>
        private void WriteSymbols(SymbolBuffer symbols, HuffmanCode[] literalCodes, HuffmanCode[] distanceCodes)
        {
            int index = 0;
            int extraIndex = 0;
            while (index < ListCounter.iyj(symbols.literalCodes))
            {
                int code = (ushort)symbols.literalCodes[index];
                if (code <= 256)
                {
                    HuffmanCode literalCode = literalCodes[code];
                    bitWriter.WriteReversedBits(literalCode.gtq, literalCode.gtr);
                    index++;
                }
                else
                {
                    HuffmanCode lengthCode = literalCodes[code];
                    bitWriter.WriteReversedBits(lengthCode.gtq, lengthCode.gtr);
                    if (symbols.distanceCodes[extraIndex] > 0)
                    {
                        bitWriter.WriteBits((ushort)symbols.literalCodes[index + 1], symbols.distanceCodes[extraIndex]);
                    }
                    index += 2;
                    extraIndex++;
                    // By this point index has moved past the length code and its extra value, so
                    // it points at the distance code.
                    lengthCode = distanceCodes[(ushort)symbols.literalCodes[index]];
                    bitWriter.WriteReversedBits(lengthCode.gtq, lengthCode.gtr);
                    if (symbols.distanceCodes[extraIndex] > 0)
                    {
                        bitWriter.WriteBits((ushort)symbols.literalCodes[index + 1], symbols.distanceCodes[extraIndex]);
                    }
                    index += 2;
                    extraIndex++;
                }
            }
        }

        /// <summary>
        /// Writes directly to OutputStream, so the bytes land after whatever bitWriter has already
        /// written out and ahead of any bits it still holds.
        /// </summary>
        private void WriteRaw(byte[] data, int offset, int count)
        {
            this.OutputStream.Write(data, offset, count);
        }

        /// <summary>
        /// Writes the dynamic header. Trailing zero lengths are trimmed, keeping at least 257
        /// literal/length entries and 1 distance entry. ArraySlicer.iyx turns the combined lengths
        /// into a code sequence in which every entry of 16 or more is followed by one extra value.
        /// Example: 281 literal entries, 20 distance entries and 15 code-length entries give header
        /// fields 24, 19 and 11.
        /// </summary>
        private void WriteTrees(int[] literalLengths, int[] distanceLengths)
        {
            int[] lengthFrequencies = new int[19];
            int literalCount = 286;
            while (literalCount > 257 && literalLengths[literalCount - 1] == 0)
            {
                literalCount--;
            }
            int distanceCount = 30;
            while (distanceCount > 1 && distanceLengths[distanceCount - 1] == 0)
            {
                distanceCount--;
            }
            int[] combined = new int[literalCount + distanceCount];
            Array.Copy(literalLengths, 0, combined, 0, literalCount);
            Array.Copy(distanceLengths, 0, combined, literalCount, distanceCount);
            int[] codes = ArraySlicer.iyx(combined, 0, combined.Length);
            for (int i = 0; i < codes.Length; i++)
            {
                // An entry of 16 or more is followed by its extra value, which must not be counted
                // as a symbol, so i skips past it.
                lengthFrequencies[codes[i]]++;
                if (codes[i] >= 16)
                {
                    i++;
                }
            }
            // Code-length code lengths are limited to 7 so that each one fits in the 3-bit fields
            // written below.
            int[] codeLengths = CodeLengthLimiter.iyz(lengthFrequencies, 7);
            int[] order = DeflateTables.gta;
            int codeLengthCount = 19;
            // The trim follows the DeflateTables.gta order and never drops below 4 entries,
            // because the header stores the count minus 4.
            while (codeLengthCount > 4 && codeLengths[order[codeLengthCount - 1]] == 0)
            {
                codeLengthCount--;
            }
            int literalHeader = literalCount - 257;
            int distanceHeader = distanceCount - 1;
            int codeLengthHeader = codeLengthCount - 4;
            HuffmanCode[] codeLengthCodes = HuffmanTreeBuilder.iyd(codeLengths);
            bitWriter.WriteBits(literalHeader, 5);
            bitWriter.WriteBits(distanceHeader, 5);
            bitWriter.WriteBits(codeLengthHeader, 4);
            for (int i = 0; i < codeLengthCount; i++)
            {
                bitWriter.WriteBits(codeLengths[order[i]], 3);
            }
            for (int i = 0; i < codes.Length; i++)
            {
                int code = codes[i];
                HuffmanCode huffmanCode = codeLengthCodes[code];
                bitWriter.WriteReversedBits(huffmanCode.gtq, huffmanCode.gtr);
                if (code >= 16)
                {
                    i++;
                    // The extra value's width comes from ExtraBitsCalculator.izb for that code.
                    bitWriter.WriteBits(codes[i], ExtraBitsCalculator.izb(code));
                }
            }
        }

        /// <summary>
        /// Estimates the dynamic header's bit cost for CompressData. It trims, slices and counts
        /// the literal and distance lengths separately, and uses HeapBuilder.iyp in place of the
        /// limiter that WriteTrees uses. The result is 14 fixed header bits, plus 3 bits per
        /// code-length entry, plus the coded sequence and its extra bits. Example: 15 entries,
        /// treeBits 400 and extraBits 30 give 14 + 45 + 400 + 30 = 489.
        /// </summary>
        private int EstimateTreeSize(int[] literalLengths, int[] distanceLengths)
        {
            int extraBits = 0;
            int[] lengthFrequencies = new int[19];
            int literalCount = 286;
            while (literalCount > 257 && literalLengths[literalCount - 1] == 0)
            {
                literalCount--;
            }
            int[] literalCodes = ArraySlicer.iyx(literalLengths, 0, literalCount);
            for (int i = 0; i < literalCodes.Length; i++)
            {
                lengthFrequencies[literalCodes[i]]++;
                if (literalCodes[i] >= 16)
                {
                    extraBits += ExtraBitsCalculator.izb(literalCodes[i]);
                    i++;
                }
            }
            int distanceCount = 30;
            while (distanceCount > 1 && distanceLengths[distanceCount - 1] == 0)
            {
                distanceCount--;
            }
            int[] distanceCodes = ArraySlicer.iyx(distanceLengths, 0, distanceCount);
            for (int i = 0; i < distanceCodes.Length; i++)
            {
                lengthFrequencies[distanceCodes[i]]++;
                if (distanceCodes[i] >= 16)
                {
                    extraBits += ExtraBitsCalculator.izb(distanceCodes[i]);
                    i++;
                }
            }
            int[] codeLengths = HeapBuilder.iyp(lengthFrequencies);
            int treeBits = TreeCostCalculator.iyt(lengthFrequencies, codeLengths);
            int[] order = DeflateTables.gta;
            int codeLengthCount = 19;
            while (codeLengthCount > 4 && codeLengths[order[codeLengthCount - 1]] == 0)
            {
                codeLengthCount--;
            }
            int codeLengthHeader = codeLengthCount - 4;
            return 14 + (codeLengthHeader + 4) * 3 + treeBits + extraBits;
        }
    }

    /// <summary>
    /// Tuning for match search. GoodLength is the best length after which the chain budget is
    /// quartered. MaxLazy is the length below which the next position is also tried. NiceLength is
    /// the length that ends a search early; a value of 0 or less selects literal-only output.
    /// MaxChain is the most candidates visited per search.
    /// </summary>
    private sealed class CompressionConfig
    {
        public static readonly CompressionConfig Default;
        public int GoodLength;
        public int MaxLazy;
        public int NiceLength;
        public int MaxChain;

        static CompressionConfig()
        {
            Default = new CompressionConfig() { GoodLength = 8, MaxLazy = 32, NiceLength = 128, MaxChain = 256 };
        }

        public CompressionConfig()
        {
        }
    }

    /// <summary>
    /// Turns chunks into symbols against a history kept in a 65536-byte window. position is the
    /// window offset up to which bytes have been inserted into hashChain, and ProcessInput catches
    /// up on any gap before encoding.
    /// </summary>
    private sealed class MatchFinder
    {
        private OutputWindow window;
        private HashChain hashChain;
        private CompressionConfig config;
        private int position;

        internal CompressionConfig Config
        {
            get
            {
                return config;
            }
        }

        internal MatchFinder() : this(CompressionConfig.Default)
        {
        }

        internal MatchFinder(CompressionConfig config)
        {
            this.config = config;
            // The window holds up to 32768 bytes of history plus the new chunk, and the hash chain
            // covers 32768 positions.
            window = new OutputWindow(65536);
            hashChain = new HashChain(32768);
            position = 0;
        }

        /// <summary>
        /// Adds bytes to the history without producing symbols. position stays behind, so the next
        /// ProcessInput hashes them.
        /// </summary>
        public void AppendToWindow(byte[] data, int offset, int count)
        {
            // Before appending, the window drops all but its last 32768 bytes, and position
            // follows the shift. Example: if WindowLength.izd returns 50000, shift is 17232, and a
            // position of 49998 becomes 32766. A position of 10000 is below shift, so the chain
            // counter is advanced by the 7232 bytes never inserted, and position becomes 0.
            if (WindowLength.izd(window) + count > WindowCapacity.izf(window))
            {
                int shift = WindowLength.izd(window) - 32768;
                window.Consume(shift);
                if (position < shift)
                {
                    hashChain.Advance(shift - position);
                    position = 0;
                }
                else
                {
                    position -= shift;
                }
            }
            window.Write2(data, offset, count);
        }

        public SymbolBuffer ProcessInput(byte[] data, int offset, int count)
        {
            if (WindowLength.izd(window) + count > WindowCapacity.izf(window))
            {
                int shift = WindowLength.izd(window) - 32768;
                window.Consume(shift);
                if (position < shift)
                {
                    hashChain.Advance(shift - position);
                    position = 0;
                }
                else
                {
                    position -= shift;
                }
            }
            int start = WindowLength.izd(window);
            window.Write2(data, offset, count);
            // Insertion happens after the chunk is appended, because each Insert reads three
            // bytes. The bytes left unhashed at the end of the previous chunk need the new chunk's
            // first bytes.
            if (position < start)
            {
                // The window array is the one WindowBufferAccessor.izh returns.
                hashChain.InsertStrings(WindowBufferAccessor.izh(window), position, start - position);
            }
            SymbolBuffer symbols;
            if (Config.NiceLength > 0)
            {
                // EncodeMatches reports where hashing stopped, and that value becomes the new
                // position.
                symbols = EncodeMatches(hashChain, WindowBufferAccessor.izh(window), start, count, out position);
            }
            else
            {
                symbols = EncodeLiterals(WindowBufferAccessor.izh(window), start, count);
            }
            return symbols;
        }

        /// <summary>
        /// One literal per byte. Nothing is inserted into the hash chain here.
        /// </summary>
        private SymbolBuffer EncodeLiterals(byte[] data, int start, int count)
        {
            SymbolBuffer symbols = new SymbolBuffer();
            for (int i = 0; i < count; i++)
            {
                symbols.AddLiteral(data[start + i]);
            }
            return symbols;
        }

        /// <summary>
        /// Greedy matching with one step of lazy lookahead. Only positions with at least three
        /// bytes left are hashed. Example of emitting a match: at index 100 with a candidate at 40,
        /// AddMatch gets distance 60. The match's first byte is inserted, and the chain counter is
        /// advanced over the rest without hashing them.
        /// </summary>
        private SymbolBuffer EncodeMatches(HashChain chain, byte[] data, int start, int count, out int end)
        {
            SymbolBuffer symbols = new SymbolBuffer();
            Match? pendingMatch = null;
            int index = 0;
            while (index < count - 2)
            {
                HashChain.MatchCursor cursor = chain.FindMatch(data, start + index);
                if (cursor != null)
                {
                    Match match;
                    if (pendingMatch != null)
                    {
                        // A longer match found one step earlier by the lookahead is used here
                        // instead of searching again.
                        match = pendingMatch.Value;
                        pendingMatch = null;
                    }
                    else
                    {
                        match = FindLongestMatch(data, start, count, index, cursor, 3);
                    }
                    bool useMatch = match.Length2 >= 3;
                    // Skipped at the last hashable position, where index + 1 could not be hashed.
                    // The lookahead requires a match at least one byte longer than the current one
                    // to replace it.
                    if (useMatch && index < count - 3 && match.Length2 < config.MaxLazy)
                    {
                        HashChain.MatchCursor nextCursor = chain.FindMatch(data, start + index + 1);
                        if (nextCursor != null)
                        {
                            Match nextMatch = FindLongestMatch(data, start, count, index + 1, nextCursor, match.Length2 + 1);
                            if (nextMatch.Length2 > match.Length2)
                            {
                                pendingMatch = nextMatch;
                                useMatch = false;
                            }
                        }
                    }
                    if (useMatch)
                    {
                        symbols.AddMatch(index - match.Distance, match.Length2);
                        chain.Insert(data, start + index);
                        index += match.Length2;
                        chain.Advance(match.Length2 - 1);
                    }
                    else
                    {
                        symbols.AddLiteral(data[start + index]);
                        chain.Insert(data, start + index);
                        index++;
                    }
                }
                else
                {
                    symbols.AddLiteral(data[start + index]);
                    chain.Insert(data, start + index);
                    index++;
                }
            }
            // Up to two trailing bytes become literals but are not hashed. end marks them, so the
            // next ProcessInput inserts them once more data follows.
            end = start + index;
            for (; index < count; index++)
            {
                symbols.AddLiteral(data[start + index]);
            }
            return symbols;
        }

        /// <summary>
        /// Visits candidates through the cursor until InstanceHolderTwo.izl returns false,
        /// NiceLength is reached or the chain budget runs out. Each candidate's position relative
        /// to start is position minus InstanceHolderOne.izj. Lengths are capped at 258 and at the
        /// end of the chunk. If no candidate compares, the result is Length2 0 and Distance -1.
        /// </summary>
        private Match FindLongestMatch(byte[] data, int start, int count, int position, HashChain.MatchCursor cursor, int minLength)
        {
            int maxChain = config.MaxChain;
            int bestLength = 0;
            int bestPosition = -1;
            int chainCount = 0;
            int checkIndex = minLength - 1;
            int current = start + position;
            while (InstanceHolderTwo.izl(cursor))
            {
                int length = 0;
                int candidate = position - InstanceHolderOne.izj(cursor);
                // The break ends the whole search when the byte to be checked lies past the chunk.
                if (position + checkIndex >= count)
                {
                    break;
                }
                int candidateStart = start + candidate;
                // A quick reject. A candidate can reach the required length only if it matches at
                // checkIndex. Example: minLength 3 checks byte 2 first; after a best of 7, byte 7
                // is checked first.
                if (data[candidateStart + checkIndex] == data[current + checkIndex])
                {
                    while (length < 258 && position + length < count && data[candidateStart + length] == data[current + length])
                    {
                        length++;
                    }
                    // Because the test is >=, a later candidate of equal length replaces the
                    // earlier best.
                    if (length >= bestLength)
                    {
                        bestLength = length;
                        checkIndex = length;
                        bestPosition = candidate;
                        if (bestLength >= config.NiceLength)
                        {
                            break;
                        }
                    }
                    if (bestLength >= config.GoodLength)
                    {
                        // The budget shrinks each time this runs. Example: 256 becomes 64, then
                        // 16, then 4.
                        maxChain >>= 2;
                    }
                }
                if (++chainCount >= maxChain)
                {
                    break;
                }
            }
            Match match = default(Match);
            match.Length2 = bestLength;
            match.Distance = bestPosition;
            return match;
        }

        /// <summary>
        /// Distance holds the candidate's offset relative to the chunk start, which is negative for
        /// data from earlier chunks, not the backward distance. EncodeMatches subtracts it from the
        /// current index to get the distance. Length2 is the match length.
        /// </summary>
        internal struct Match
        {
            public int Distance;
            public int Length2;
        }
    }

    /// <summary>
    /// Each of the 256 heads holds the latest counter value inserted for a hash, with 65535 meaning
    /// none. chain holds, at counter modulo windowSize, the gap back to the previous entry with the
    /// same hash, with 0 meaning none. position counts every byte that is either inserted or
    /// skipped by Advance.
    /// </summary>
    internal sealed class HashChain
    {
        private int windowSize;
        private ushort[] chain;
        private int[] heads;
        private int position;

        internal HashChain(int windowSize)
        {
            this.windowSize = windowSize;
            chain = new ushort[this.windowSize];
            heads = new int[256];
            for (int i = 0; i < 256; i++)
            {
                heads[i] = 65535;
            }
        }

        internal void ResetHeads()
        {
            position = 0;
            for (int i = 0; i < 256; i++)
            {
                heads[i] = 65535;
            }
        }

        /// <summary>
        /// Returns a cursor whose distance is position minus the bucket's latest entry. Example:
        /// position 1000 and head 940 give distance 60. It returns null when the bucket is empty or
        /// the entry is more than windowSize back. The bytes are not compared here.
        /// </summary>
        internal MatchCursor FindMatch(byte[] data, int offset)
        {
            int hash = Hash(data, offset);
            if (heads[hash] == 65535)
            {
                return null;
            }
            if (position - heads[hash] <= windowSize)
            {
                return new MatchCursor(this, position - heads[hash]);
            }
            return null;
        }

        /// <summary>
        /// Example: at position 5000 with head 4800, chain[5000 % windowSize] becomes 200. A gap at
        /// or beyond windowSize is stored as 0, so every stored gap fits in a ushort.
        /// </summary>
        internal void Insert(byte[] data, int offset)
        {
            int hash = Hash(data, offset);
            int slot = position % windowSize;
            if (heads[hash] == 65535 || position - heads[hash] >= windowSize)
            {
                chain[slot] = 0;
            }
            else
            {
                chain[slot] = (ushort)(position - heads[hash]);
            }
            heads[hash] = position;
            int next = ++position;
            // Rebases counters once position reaches 16777216. shift is rounded down to a multiple
            // of windowSize, so position % windowSize and the chain slots are unchanged. Example:
            // position 16777216 and windowSize 32768 give shift 16744448, leaving position 32768.
            // Heads older than shift become 0.
            if (next >= 16777216)
            {
                int shift = position - windowSize;
                shift -= shift % windowSize;
                for (int i = 0; i < heads.Length; i++)
                {
                    if (heads[i] < shift)
                    {
                        heads[i] = 0;
                    }
                    else
                    {
                        heads[i] -= shift;
                    }
                }
                position -= shift;
            }
        }

        internal void InsertStrings(byte[] data, int offset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Insert(data, offset + i);
            }
        }

        /// <summary>
        /// Keeps position counting one per input byte even for bytes that are not hashed, so
        /// position minus a head stays equal to the byte distance.
        /// </summary>
        internal void Advance(int amount)
        {
            position += amount;
        }

        /// <summary>
        /// The bucket is the three bytes summed and truncated to a byte. Different triples such as
        /// 1,2,3 and 3,2,1 share a bucket, so matches are confirmed by comparing bytes.
        /// </summary>
        private static int Hash(byte[] data, int offset)
        {
            return (byte)(data[offset] + data[offset + 1] + data[offset + 2]);
        }

        /// <summary>
        /// The first MoveNext yields the starting distance. Each later call adds the gap stored at
        /// that candidate's slot and stops on a gap of 0 or a distance beyond windowSize. Example:
        /// owner position 1000 and distance 60 read chain[940]; a gap of 100 gives distance 160.
        /// Distances are relative to the owner's current position, so Insert or Advance during use
        /// shifts them.
        /// </summary>
        internal sealed class MatchCursor
        {
            private HashChain owner;
            private int distance;
            private int state;

            internal int Distance
            {
                get
                {
                    return distance;
                }
            }

            internal MatchCursor(HashChain owner, int distance)
            {
                this.owner = owner;
                this.distance = distance;
            }

            internal bool MoveNext()
            {
                if (state == 0)
                {
                    state = 1;
                    return true;
                }
                if (state == 1)
                {
                    ushort delta = owner.chain[(owner.position - distance) % owner.windowSize];
                    if (delta != 0)
                    {
                        distance += delta;
                        if (distance <= owner.windowSize)
                        {
                            return true;
                        }
                    }
                    state = 2;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// A fixed-size byte array in which Count bytes are valid. Write2 appends with no capacity
    /// check of its own (Array.Copy throws if the bytes do not fit), so MatchFinder slides the
    /// window before appending.
    /// </summary>
    internal sealed class OutputWindow
    {
        private int capacity;
        private byte[] buffer;
        private int count;

        public byte[] Buffer
        {
            get
            {
                return buffer;
            }
        }

        public int Capacity
        {
            get
            {
                return capacity;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
        }

        public OutputWindow(int capacity)
        {
            this.capacity = capacity;
            buffer = new byte[capacity];
            count = 0;
        }

        public void Write2(byte[] data, int offset, int length)
        {
            Array.Copy(data, offset, buffer, count, length);
            count += length;
        }

        /// <summary>
        /// Moves the bytes from amount onward to the front. Example: Count 50000 and Consume(17232)
        /// move 32768 bytes to offset 0.
        /// </summary>
        public void Consume(int amount)
        {
            Array.Copy(buffer, amount, buffer, 0, Count - amount);
            count -= amount;
        }

        public void Reset()
        {
            count = 0;
        }
    }

    /// <summary>
    /// literalCodes holds one slot per literal and four per match (length code, length extra,
    /// distance code, distance extra). distanceCodes holds the two extra-bit counts per match.
    /// Readers treat entries above 256 as the start of a match, so length codes must be above 256.
    /// totalBytes counts the input bytes covered.
    /// </summary>
    public sealed class SymbolBuffer
    {
        internal int totalBytes;
        internal IntList literalCodes = new IntList();
        internal IntList distanceCodes = new IntList();

        public SymbolBuffer()
        {
        }

        public void AddLiteral(byte value)
        {
            literalCodes.Add(value);
            totalBytes++;
        }

        public void AddMatch(int distance, int length)
        {
            int lengthCode = 0, lengthExtra = 0, lengthBits = 0, distanceCode = 0, distanceExtra = 0, distanceBits = 0;
            // The code, extra value and bit count for the length and distance come from
            // InstanceHolderThree.izn and InstanceHolderFour.izp.
            InstanceHolderThree.izn(length, ref lengthCode, ref lengthExtra, ref lengthBits);
            InstanceHolderFour.izp(distance, ref distanceCode, ref distanceExtra, ref distanceBits);
            literalCodes.Add((ushort)lengthCode);
            literalCodes.Add((ushort)lengthExtra);
            distanceCodes.Add((byte)lengthBits);
            literalCodes.Add((ushort)distanceCode);
            literalCodes.Add((ushort)distanceExtra);
            distanceCodes.Add((byte)distanceBits);
            totalBytes += length;
        }

        /// <summary>
        /// Adds one slot, which readers treat as a single-slot entry because it is not above 256.
        /// </summary>
        internal void AddEndOfBlock()
        {
            literalCodes.Add(256);
        }
    }

    /// <summary>
    /// Packs bits least-significant first into bitBuffer and writes each completed byte at once, so
    /// bitCount is 0 to 7 between calls.
    /// </summary>
    internal sealed class BitWriter
    {
        private uint bitBuffer;
        private int bitCount;
        private Stream stream;

        internal Stream BaseStream
        {
            get
            {
                return stream;
            }
        }

        internal int PaddingBits
        {
            get
            {
                // The number of bits needed to reach the next byte boundary. Example: bitCount 3
                // gives 29 % 8 = 5; bitCount 0 gives 0.
                return (32 - bitCount) % 8;
            }
        }

        internal BitWriter(Stream stream)
        {
            this.stream = stream;
        }

        internal void WriteBit(bool bit)
        {
            WriteBits(bit ? 1 : 0, 1);
        }

        internal void WriteBits(int value, int bits)
        {
            // value is not masked to bits, so it must fit within bits, and bitCount + bits must
            // stay within 32. The checked cast throws OverflowException on a negative value.
            // Example: bitCount 3 and a 5-bit value give 8 bits, and one byte is written.
            uint buffer = bitBuffer | checked((uint)value) << bitCount;
            int total = bitCount + bits;
            for (; total >= 8; total -= 8)
            {
                BaseStream.WriteByte((byte)buffer);
                buffer >>= 8;
            }
            bitBuffer = buffer;
            bitCount = total;
        }

        /// <summary>
        /// Reverses the low bits. Example: value 6 (110) with bits 3 becomes 3 (011).
        /// </summary>
        internal void WriteReversedBits(int value, int bits)
        {
            int reversed = 0;
            for (int i = bits - 1; i >= 0; i--)
            {
                reversed <<= 1;
                reversed |= value & 1;
                value >>= 1;
            }
            WriteBits(reversed, bits);
        }

        /// <summary>
        /// Writes the partial byte; the bits above bitCount are zero, because WriteBits shifts each
        /// written byte out. The writer then starts on a byte boundary.
        /// </summary>
        internal void FlushBits()
        {
            if (bitCount > 0)
            {
                BaseStream.WriteByte((byte)bitBuffer);
                bitBuffer = 0u;
                bitCount = 0;
            }
        }
    }
}
