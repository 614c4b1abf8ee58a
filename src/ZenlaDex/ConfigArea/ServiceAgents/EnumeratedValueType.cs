/*
 * Describes one kind of enumerated study attribute as an attribute class, an attribute name and a
 * label key in the same LR_ form used with LR.GetString. The constructor is private, so Modality
 * and Specialty are the only ways to get an instance. Each read of those properties builds a new
 * object.
 */
namespace ZenlaDex.ConfigArea.ServiceAgents
{
    public class EnumeratedValueType
    {
        public string AttributeClass { get; private set; }

        public string AttributeName { get; private set; }

        public string AnyLabel { get; private set; }

        private EnumeratedValueType()
        {
        }

        public static EnumeratedValueType Modality
        {
            // Each get returns a fresh instance, and Equals is not overridden, so two reads of
            // Modality are not reference-equal.
            get { return new EnumeratedValueType { AttributeClass = "study", AttributeName = "modality", AnyLabel = "LR_ANY_MODALITY" }; }
        }

        public static EnumeratedValueType Specialty
        {
            get { return new EnumeratedValueType { AttributeClass = "study", AttributeName = "specialty", AnyLabel = "LR_ANY_SPECIALTY" }; }
        }
    }
}
