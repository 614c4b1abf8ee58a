using System;
using System.Collections;

namespace ZenlaDex.Security.Client
{
    /// <summary>
    /// Base class for all client capability encoding/decoding classes
    /// </summary>
    public class ClientCapability
    {

        private BitArray functionBitArray;

        /// <summary>
        /// Bits are stored in whole bytes when encoded.
        /// </summary>
        private static readonly int bitsPerByte = 8;
        /// <summary>
        /// Constructor that takes an encoded capability string and initializes the functionBitArray
        /// </summary>
        /// <param name="encodedCapability">Base64 encoded string</param>
        public ClientCapability(string encodedCapability)
        {
            functionBitArray = Decode(encodedCapability);
        }

        /// <summary>
        /// Constructor that takes an int representing the size of the capability and initializes the functionBitArray
        /// </summary>
        /// <param name="size">int representing the size of the capability</param>
        public ClientCapability(int size)
        {
            // Creates all bits clear. A size that is not a multiple of 8 is padded with zero bits
            // when encoded.
            functionBitArray = new BitArray(size, false);
        }

        /// <summary>
        /// Accesser for functionBitArray that takes an integer index and return the value of that index functionBitArray 
        /// </summary>
        public bool this[int index]
        {

            get
            {
                return functionBitArray[index];
            }
            set
            {
                functionBitArray[index] = value;
            }
        }

        /// <summary>
        /// Protected method that takes an encoded capability string and decodes it into a BitArray object
        /// </summary>
        /// <param name="encodedCapabilities">Base64 encoded string</param>
        /// <returns>BitArray object</returns>
        protected BitArray Decode(string encodedCapabilities)
        {
            // An empty string is rejected along with null, both as ArgumentNullException.
            if (encodedCapabilities == null || 0 >= encodedCapabilities.Length)
                throw new ArgumentNullException("encodedCapabilities");

            byte[] capabilites = Convert.FromBase64String(encodedCapabilities);
            // Each byte gives 8 bits, least significant bit first, so "AQ==" (byte 1) sets only
            // index 0.
            BitArray blah = new BitArray(capabilites);

            return blah;
        }

        /// <summary>
        /// Method the encodes the functionalBitArray into a base64 string
        /// </summary>
        /// <returns>Base64 encoded string</returns>
        public string Encode()
        {
            if ((null == this.functionBitArray) || (0 >= this.functionBitArray.Length))
                throw new InvalidOperationException("Cannot encode a capability that has not been initialized");

            // Rounds up to whole bytes. For example, 10 bits give ceiling(10/8) = 2 bytes.
            int byteCount = (int)Math.Ceiling((double)this.functionBitArray.Count / (double)bitsPerByte);
            byte[] capabilityBytes = new byte[byteCount];
            this.functionBitArray.CopyTo(capabilityBytes, 0);
            return Convert.ToBase64String(capabilityBytes);
        }

        /// <summary>
        /// Accesor property that returns the size (in bits) of the BitArray
        /// </summary>
        public int Size
        {
            get
            {
                // Reports the actual bit count, so 10 bits report a size of 10. A decoded
                // capability is always a multiple of 8.
                return this.functionBitArray.Count;
            }
        }
    }
}
