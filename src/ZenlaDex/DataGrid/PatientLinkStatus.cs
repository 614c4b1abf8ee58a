namespace ZenlaDex.DataGrid
{
    /// <summary>
    /// The patient link id a study row carries: -1 while unknown, 0 when the patient is in no link,
    /// else the link (1 to 11), each shown in its own colour in the link column.
    /// </summary>
    public enum PatientLinkStatus
    {
        Undefined = -1,
        NoLinks = 0,
        PatientLinkID1 = 1,
        PatientLinkID2 = 2,
        PatientLinkID3 = 3,
        PatientLinkID4 = 4,
        PatientLinkID5 = 5,
        PatientLinkID6 = 6,
        PatientLinkID7 = 7,
        PatientLinkID8 = 8,
        PatientLinkID9 = 9,
        PatientLinkID10 = 10,
        PatientLinkID11 = 11
    }
}
