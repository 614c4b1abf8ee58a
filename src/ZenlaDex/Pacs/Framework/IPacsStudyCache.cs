using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Represents the PACS studies cached at the current WS.
    /// </summary>
    public interface IPacsStudyCache
    {
        /// <summary>
        /// Reads a PACS study from the cache given its GlobalStudyId.
        /// The PACS study contains only the attributes of the STUDY level.
        /// </summary>
        /// <param name="gsid">GlobalStudyId of the PACS study to retrieve</param>
        /// <returns>PacsStudy</returns>
        PacsStudy GetPacsStudy(GlobalStudyId gsid);

        /// <summary>
        /// Reads all the PACS studies from the cache for the set of GlobalStudyIds.
        /// The PACS study contains only the attributes of the STUDY level.
        /// </summary>
        /// <param name="gsids">Array of GlobalSutdyIds of the PACS studies to retrieve</param>
        /// <returns>List of PacsStudy</returns>
        List<PacsStudy> GetPacsStudies(GlobalStudyId[] gsids);

        /// <summary>
        /// Reads a PACS study from the cache given its GlobalStudyId.
        /// The PACS study contains only the attributes of the STUDY level and the attributes passed in the array of dicom tags.
        /// </summary>
        /// <param name="gsid">GlobalStudyId of the PACS study to retrieve</param>
        /// <param name="additionalAttributes">Array of dicom tags School of Dicom Tags Extenders for series and images level attributes.</param>
        /// <returns>PacsStudy</returns>
        PacsStudy GetPacsStudy(GlobalStudyId gsid, string[] additionalAttributes);

        /// <summary>
        /// Reads the set of PACS studies from the cache given their GlobalStudyId.
        /// </summary>
        /// <param name="gsid">GlobalStudyId of the PACS studies to retrieve</param>
        /// <param name="additionalAttributes">Array of dicom tags School of Dicom Tags Extenders for series and images level attributes.</param>
        /// <returns>List of PacsStudy</returns>
        List<PacsStudy> GetPacsStudies(GlobalStudyId[] gsid, string[] additionalAttributes);

        /// <summary>
        /// Reads the PACS study from the cache. If the PACS study is with its attributes added to the cache
        /// with the given constraint and the attributes passed are whithin the cache
        /// </summary>
        /// <param name="constraint">Impax data dictionary constraint DSL</param>
        /// <param name="additionalAttributes">Array of dicom tags School of Dicom Tags Extenders for series and images level attributes.</param>
        /// <returns>List of PacsStudy</returns>
        List<PacsStudy> GetPacsStudies(string constraint, string[] additionalAttributes);

        /// <summary>
        /// Returns the set of studies from the cache for the set of GSIDs passed as a parameter. Only
        /// attributes at these levels are queried.
        /// </summary>
        /// <param name="gsids"></param>
        /// <param name="additionalAttributes"></param>
        List<PacsStudy> GetPacsStudies(List<GlobalStudyId> gsids, string[] additionalAttributes);

        /// <summary>
        /// Reads all the PACS studies from the cache for the set of GlobalStudyIds. Studies with a VIP flag are
        /// also queried from the database if not in the cache. The PACS study contains only the attributes of the STUDY level.
        /// </summary>
        /// <param name="gsids">Array of GlobalSutdyIds of the PACS studies to retrieve</param>
        /// <param name="additionalAttributes">Study level attributes to query for the studies</param>
        /// <returns>List of PacsStudy</returns>
        List<PacsStudy> GetPacsStudiesWithVIP(GlobalStudyId[] gsids, string[] additionalAttributes);

        /// <summary>
        /// Updates the cached PACS study with its updated attributes from the client.
        /// Client attributes not found on the cache are ignored, the attributes with dicom tags found in PacsStudy are added to the cache PacsStudy.
        /// However, if the PacsStudy was not in the cache, it is not added.
        /// </summary>
        /// <param name="study">PacsStudy to update in the cache</param>
        void UpdatePacsStudy(PacsStudy study);

        /// <summary>
        /// Updates the set of cached PACS study with their updated attributes from the clients.
        /// Client attributes not found on the cache are ignored, the attributes with dicom tags found in PacsStudy are added to the cache PacsStudy.
        /// However, if the any PacsStudy was not in the cache, it is not added.
        /// </summary>
        /// <param name="studies">PacsStudy collection to update in the cache</param>
        void UpdatePacsStudies(List<PacsStudy> studies);

        /// <summary>
        /// Returns true if the cache contains the PACS study given its GlobalStudyId.
        /// </summary>
        /// <param name="gsid">GlobalStudyId of the PACS study</param>
        bool Contains(GlobalStudyId gsid);
    }
}
