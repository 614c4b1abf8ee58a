/*
 * Pairs a carrier type with a destination address for display. The type is held as a
 * DictionaryEntry whose key supplies TypeCode and whose value supplies TypeName.
 */
using System.Collections;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Summary description for Carrier.
    /// </summary>
    public class Carrier
    {
        private DictionaryEntry entry;
        private string desadrr;
        public Carrier(DictionaryEntry carrierType, string destinationAddress)
        {
			entry = carrierType;
			desadrr = destinationAddress;
        }

        public override string ToString()
        {
            // With an address the text reads "TypeName: DestinationAddress", and with an empty
            // address only the type name is shown.
            if ( DestinationAddress.Length > 0 )
            {
                return TypeName + ": " + DestinationAddress;
            }

            return TypeName;
        }
        public string TypeCode
        {
            get
            {
                return entry.Key.ToString();
            }
        }
        public string TypeName
        {
            get
            {
                return entry.Value.ToString();
            }
        }
        public string DestinationAddress
        {
            get
            {
                return desadrr;
            }
        }
    }

}
