/*
 * Represents one patient as a branch in the disc tree. Its UID joins the global id, local id and
 * name. Each new patient takes its Ref from a static counter, while clones keep the original Ref.
 * The display label picks the first non-empty value from a fallback chain of identifiers. Ordering
 * is passed on to a PatientIdentifier built from the two ids.
 */
#region Using Directives

using ZenlaDex.LanguageResources;

#endregion

namespace ZenlaDex.CDDlg
{
    public class PatientNode : Node
    {
        private readonly string patientId;
        private readonly string patientName;
        private readonly string globalPatientId;
        private readonly ZenlaDex.Framework.PatientIdentifier patientIdentifier;
        /// <summary>
        /// This counter is shared by every PatientNode. The public constructor takes the current
        /// value and then increments it, so the first patient gets Ref 1000 and the second 1001.
        /// </summary>
        private static long patientRef = 1000;

        public PatientNode(string globalPatientId, string patientId, string patientName) :
            this(globalPatientId, patientId, patientName, patientRef++)
        {
        }

        /// <summary>
        /// Lets a clone reuse an existing Ref without touching the counter. The UID for ("G1",
        /// "P2", "Smith") is "G1|P2|Smith".
        /// </summary>
        private PatientNode(string globalPatientId, string patientId, string patientName, long patientRef) :
            base(patientRef, globalPatientId + "|" + patientId + "|" + patientName, "patient")
        {
            children = new System.Collections.ArrayList();
            this.patientName = patientName;
            this.patientId = patientId;
            this.globalPatientId = globalPatientId;
            this.patientIdentifier = new ZenlaDex.Framework.PatientIdentifier(globalPatientId, patientId);
        }

        /// <summary>
        /// The global id is used only when NodeUtil.UseGPI() is true and it is non-empty. Otherwise
        /// the label falls back to the patient id, then to the name.
        /// </summary>
        public override string ToString()
        {
            string idValue = "";
            if (NodeUtil.UseGPI())
            {
                idValue = globalPatientId;
            }

            if (string.IsNullOrEmpty(idValue))
            {
                idValue = patientId;
            }

            if (string.IsNullOrEmpty(idValue))
            {
                idValue = patientName;
            }

            return string.Format("{0} {1}", LR.GetString("LR_PATIENT"), idValue);
        }

        protected override Node CloneShallow()
        {
            // Keeping Ref matters because RootNode.SortMaximizeSpace finds patients again by
            // matching Ref values.
            return new PatientNode(globalPatientId, patientId, patientName, Ref);
        }

        protected override int CompareTo(Node x)
        {
            // Any non-patient node makes this patient sort after it.
            if (x is PatientNode == false)
                return 1;
            PatientNode other = (PatientNode) x;
            return patientIdentifier.CompareTo(other.patientIdentifier);
        }

        public override System.Xml.XmlNode ToXml(System.Xml.XmlNode parent)
        {
            System.Xml.XmlNode node = base.ToXml(parent);
            AddAttributes(node, new[] {"global-patient-id", "patient-id", "patient-name"},
                          new string[] {globalPatientId, patientId, patientName});
            return node;
        }
    }
}
