/*
 * Describes one work list entry: its type, open action, ordinal, workflow source, patient and
 * study ids, flags and a loose attribute dictionary.
 */
using System.Collections;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
    public interface IWorkListItem
    {
        WorkListTypes WorkListItemType { get; set; }

        WorkListItemOpenActions WorkListItemOpenAction { get; set; }

        int Ordinal { get; set; }

        /// <summary>
        /// IsDisplayable, like IsATeachingFile and Attributes, is read-only.
        /// </summary>
        bool IsDisplayable { get; }

        WorkflowSources WorkflowSource { get; set; }

        bool IsCurrentItem { get; set; }

        bool IsATeachingFile { get; }

        IDictionary Attributes { get; }

        PatientIdentifier PatientId { get; set; }

        GlobalStudyId GlobalStudyId { get; set; }

      }
}
