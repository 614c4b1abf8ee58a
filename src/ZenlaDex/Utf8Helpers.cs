/*
 * Cuts a UTF-8 byte array into pieces at character boundaries. It finds each cut by looking at the
 * byte just past the size limit and stepping back to the nearest lead byte, so no multibyte
 * character is split across chunks.
 */
using System;
using System.Collections.Generic;

namespace ZenlaDex
{
    /// <summary>
    /// Splits UTF-8 bytes into chunks no larger than the given size (unless a single character
    /// is larger), never cutting through a multibyte character.
    /// </summary>
    public class Utf8Helpers
    {
        public static IEnumerable<byte[]> Split(byte[] utf8ByteArray, int maxChunkSize)
        {
            if (utf8ByteArray == null) throw new ArgumentNullException("utf8ByteArray");
            // The iterator is a separate method so the null check runs when Split is called, not
            // on first enumeration.
            return SplitImplementation(utf8ByteArray, maxChunkSize);
        }

        private static IEnumerable<byte[]> SplitImplementation(byte[] utf8ByteArray, int maxChunkSize)
        {
            if (utf8ByteArray.Length <= maxChunkSize)
            {
                // The input array itself is yielded, not a copy.
                yield return utf8ByteArray;
            }
            else
            {
                int currentChunkOffset = 0;

                while (currentChunkOffset < utf8ByteArray.Length)
                {
                    int currentChunkSize = CalculateNextChunkSize(maxChunkSize, utf8ByteArray, currentChunkOffset);

                    byte[] chunk = new byte[currentChunkSize];
                    Array.Copy(utf8ByteArray, currentChunkOffset, chunk, 0, chunk.Length);

                    yield return chunk;

                    currentChunkOffset += currentChunkSize;
                }
            }
        }

        private static int CalculateNextChunkSize(int maxSize, byte[] utf8ByteArray, int chunkOffset)
        {
            int remainingBytes = utf8ByteArray.Length - chunkOffset;
            if (remainingBytes <= maxSize) return remainingBytes;

            int nextChunkSize = maxSize;

            // This indexes the first byte after a full-size chunk. If it begins a character, the
            // chunk ends cleanly there.
            int lastByteIndex = chunkOffset + nextChunkSize;
            byte lastByteOfChunk = utf8ByteArray[lastByteIndex];

            if (IsAscii(lastByteOfChunk) || IsStartOfMultiByteSequence(lastByteOfChunk))
            {
                return nextChunkSize;
            }

            // Steps back to the lead byte of the split character, and the chunk ends just before
            // it. With bytes 41 E2 82 AC 42 and maxSize 3, index 3 holds AC. Stepping back reaches
            // E2 at 1, giving chunk 41. The next chunk is E2 82 AC, because index 4 is ASCII.
            lastByteIndex--;
            while (!IsStartOfMultiByteSequence(utf8ByteArray[lastByteIndex]))
            {
                lastByteIndex--;
            }

            // When a single character is longer than the maximum size, that character is
            // returned whole as its own chunk.
            if (lastByteIndex == chunkOffset)
            {
                // The chunk would be empty, so the scan runs forward past continuation bytes
                // instead. With E2 82 AC 41 and maxSize 2 this returns 3.
                lastByteIndex++;
                while (lastByteIndex < utf8ByteArray.Length && !IsAscii(utf8ByteArray[lastByteIndex]) && !IsStartOfMultiByteSequence(utf8ByteArray[lastByteIndex]))
                {
                    lastByteIndex++;
                }
            }
            return lastByteIndex - chunkOffset;
        }

        private static bool IsStartOfMultiByteSequence(byte aByte)
        {
            return aByte >= 0xC0;
        }

        private static bool IsAscii(byte aByte)
        {
            return aByte < 128;
        }
    }
}
