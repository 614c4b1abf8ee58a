/*
 * Immutable pairing of a link id with the patient identifiers grouped under it; the sequence is
 * stored as passed, without validation.
 */
using System.Collections.Generic;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
    public class LinkedPatientGroup
    {
        public LinkedPatientGroup(int linkId, IEnumerable<PatientIdentifier> patientIdentifiers)
        {
            LinkId = linkId;
            PatientIdentifiers = patientIdentifiers;
        }

        public int LinkId { get; private set; }
        public IEnumerable<PatientIdentifier> PatientIdentifiers { get; private set; }
    }
}
