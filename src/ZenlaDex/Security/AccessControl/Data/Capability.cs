/*
 * Holds a set of capability flags as a bit array padded to whole bytes, with bitwise combining,
 * equality and a Base64 string form. Constructors take a bit array, another instance, a size with
 * a fill value, or an encoded string, and each one sets the cached isEmpty flag. Methods that
 * change the bits call AssertWritable first, then either rescan the bits or derive the new flag
 * from the operands. Encode and the string constructor convert between the bits and Base64 through
 * a byte array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.Security.AccessControl.Data
{
    public class Capability
    {
        private static readonly int bitsPerByte = 8;
        /// <summary>
        /// Every constructor assigns this, so it is never null after construction even though the
        /// equality code checks for null.
        /// </summary>
        private BitArray capabilities;

        /// <summary>
        /// Cached result of whether no bit is set, so IsEmpty does not have to scan the bits on
        /// each call.
        /// </summary>
        private bool isEmpty = true;

        /// <summary>
        /// Protected, so subclasses can change it after construction.
        /// </summary>
        protected bool ReadOnly;

        public bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
        }

        public bool IsReadOnly
        {
            get { return ReadOnly; }
        }

        public int Count
        {
            get { return capabilities.Count; }
        }

        public int Length
        {
            get { return capabilities.Length; }
        }

        public Capability(Capability c) : this(c, false)
        {
            
        }

        public Capability(Capability c, bool readOnly) : this(c.capabilities, readOnly)
        {
            
        }

        public Capability(BitArray capabilityBitArray) : this(capabilityBitArray, false)
        {
            
        }
        /// <summary>
        /// A null array gives an empty zero-length capability; otherwise the bits are copied into a
        /// new BitArray, so later changes to the caller's array do not reach this instance.
        /// </summary>
        public Capability(BitArray capabilityBitArray, bool readOnly)
        {
            ReadOnly = readOnly;

            if (capabilityBitArray == null)
            {
                this.capabilities = new BitArray(0);
            }
            else
            {
                this.capabilities = new BitArray(capabilityBitArray);
                // Pads with false bits to the next multiple of 8, so Encode turns the bits into
                // whole bytes.
                capabilities.Length = this.roundUpToByte(capabilityBitArray.Length);
                UpdateIsEmptyFlag();
            }
        }

        public Capability(int numberOfItems, bool defaultValue, bool readOnly)
        {
            ReadOnly = readOnly;

            // The size is rounded up to a byte boundary, and every bit, including the padding,
            // takes defaultValue.
            this.capabilities = new BitArray(this.roundUpToByte(numberOfItems), defaultValue);
            this.isEmpty = (!defaultValue);
        }

        /// <summary>
        /// Unlike the other constructors, this one makes the instance read-only by default.
        /// </summary>
        public Capability(string encodedCapability) :this(encodedCapability, true)
        {
        
        }

        public Capability(string encodedCapability, bool readOnly)
        {
            this.capabilities = this.Decode(encodedCapability);
            this.ReadOnly = readOnly;

            this.UpdateIsEmptyFlag();
        }

        /// <summary>
        /// An index at or beyond Count reads as false instead of throwing, unlike Get.
        /// </summary>
        public bool this[int index]
        {
            get
            {
                if (index >= this.capabilities.Count)
                    return (false);

                return this.capabilities[index];
            }
        }

        private void AssertWritable()
        {
            if (this.ReadOnly)
            {
                throw new InvalidOperationException("Cannot modify Capability when it is ReadOnly");
            }
        }

        private int roundUpToByte(int size)
        {
            // For example, 13 gives 13 + ((8 - 5) % 8) = 16, while 16 gives 16 + (8 % 8) = 16, so
            // exact multiples and 0 stay unchanged.
            return (size + ((bitsPerByte - size % bitsPerByte) % bitsPerByte));
        }

        private void UpdateIsEmptyFlag()
        {
            // Stops at the first set bit and clears the flag; only a full scan with no set bit
            // marks it empty.
            foreach (var c in capabilities)
            {
                if ((bool)c)
                {
                    this.isEmpty = (false);
                    return;
                }
            }

            this.isEmpty = (true);
        }


        public static bool operator !=(Capability a, Capability b)
        {
            return !(a == b);  
        }

        public static bool operator ==(Capability a, Capability b)
        {
            if (ReferenceEquals(a, null))
            {
                if (!ReferenceEquals(b, null)) return false;

                return true;
            }
            else
            {
                // a is non-null here, so this reaches Equals, which returns false for a null b.
                return a.Equals(b);
            }
        }

        public override bool Equals(Object obj)
        {
            // If parameter is null or of another type return false.
            if (obj == null || obj.GetType() != this.GetType())
            {
                return false;
            }

            // An optimization for cloned Capabilities.
            if (object.ReferenceEquals(this, obj)) return true;

            // Two capabilities are equal only if they have the same length and every bit matches,
            // padding bits included.
            return this.CompareCapabilities((Capability)obj);
        }

        public override int GetHashCode()
        {
            if (capabilities == null) return 0;
            // Starts from the length, so all-false arrays of different sizes usually hash
            // differently, which matches Equals also comparing length.
            int hash = capabilities.Length;
            for (int i = 0; i < capabilities.Count; i++)
                hash = unchecked(hash * 31 + (capabilities[i] ? 1 : 0));
            return hash;
        }


        private bool CompareCapabilities(Capability c)
        {
            //Both capabilities are null
            if (capabilities == null && c.capabilities == null)
            {
                return true;
            }
            //One of the capabilities is null
            if ((capabilities == null) || (c.capabilities == null))
            {

                return false;
            }
            else
            {
                //First compare length
                if (this.Length != c.Length)
                {

                    return false;
                }

                //Now compare entire array
                int size = Math.Min(this.capabilities.Count, c.capabilities.Count);
                for (int i = 0; i < size; i++)
                {

                    if (capabilities[i] != c.capabilities[i])
                    {

                        return false;
                    }
                }
            }

            return true;
        }

        public void And(Capability and)
        {
            this.AssertWritable();

            // BitArray.And requires both arrays to have the same Length. A bit can be cleared, so
            // the flag is recomputed with a full scan.
            this.capabilities.And(and.capabilities);
            this.UpdateIsEmptyFlag();
        }

        public void Or(Capability or)
        {
            this.AssertWritable();

            this.capabilities.Or(or.capabilities);
            // The result is empty only if both operands were empty, so no rescan is needed.
            this.isEmpty &= or.isEmpty;
        }

        public void Set(int index)
        {
            this.AssertWritable();

            this.capabilities.Set(index, true);
            this.isEmpty = (false);
        }

        public void SetAll(bool value)
        {
            this.AssertWritable();

            this.capabilities.SetAll(value);
            this.isEmpty = (!value);
        }

        public bool Get(int index)
        {
            return this.capabilities.Get(index);
        }

        public string Encode()
        {
            if (this.capabilities == null || 0 >= this.capabilities.Length)
            {
                // A zero-length capability cannot be encoded, even though Decode accepts an empty
                // string.
                throw new NullReferenceException("Cannot encode a Capability class that has not been initialized");
            }
            int byteLength;
            // For example, 16 bits give 2 bytes, and CopyTo packs bit 0 into the lowest bit of the
            // first byte.
            byteLength = (int)Math.Ceiling((double)this.capabilities.Count / bitsPerByte);
            byte[] myBytes = new byte[byteLength];
            this.capabilities.CopyTo(myBytes, 0);
            return (Convert.ToBase64String(myBytes));
        }

        protected BitArray Decode(string encodedCapabilities)
        {
            if (encodedCapabilities == null || 0 >= encodedCapabilities.Length)
            {
                return new BitArray(0);
            }

            byte[] inBytes = Convert.FromBase64String(encodedCapabilities);

            // Each decoded byte becomes 8 bits, so the length is already a whole number of bytes.
            return new BitArray(inBytes);
        }

        public void Concatenate(Capability c)
        {
            this.AssertWritable();

            // The combined length is the sum of both counts, and the loops below copy this
            // instance's bits first, then c's.
            BitArray newArray = new BitArray(this.Count + c.Count, false);

            int i;
            for (i = 0; i < this.capabilities.Count; i++)
            {
                newArray[i] = this.capabilities[i];
            }

            int swap = 0;
            for (int j = this.capabilities.Count; j < this.capabilities.Count + c.Count; j++)
            {
                // Reads c through the indexer, which uses c's own bounds.
                newArray[j] = c[swap++];
            }

            this.capabilities = newArray;
            // The flag stays empty only when neither part has a set bit.
            this.isEmpty &= c.isEmpty;
        }


    }
}
