/*
 * Builds display strings for a key image note. It produces a caption listing the note's owners, a
 * tooltip body and a plain comma-joined list of owners. The tooltip body holds the document title,
 * its first modifier, a last-updated stamp and a shortened description. getToolTipTitle caps the
 * caption length, and halves that cap when any owner name is not in Unicode normalization form KD.
 * getToolTip passes the description through the private getTruncatedToolTipDescription. The class
 * holds no per-instance state, so one instance can serve every note.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class KINUtilities
    {
        /// <summary>
        /// A description longer than the sum of these two (800 characters) is cut near 700, at a
        /// space found in the 100 characters starting at index 700.
        /// </summary>
        private const int PREFERRED_TOOLTIP_LENGTH = 700;
        private const int TOOLTIP_LENGTH_VARIANCE = 100;
        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.KINUtilities");

        //Method returns the tooltip caption to be displayed as part of the key image obejct tooltip
        public string getToolTipTitle(KeyImageNote kin)
        {
            if (kin == null)
            {
                return "";
            }

            // Character budget for the caption; it becomes 46 once a name fails the form KD check
            // below.
            int max = 92;
            if (kin.KeyObjectOwners.Count > 0)
            {
                foreach (KeyObjectOwner observer in kin.KeyObjectOwners)
                {
                    // The first name not already in form KD halves the budget; the break stops
                    // later names from halving it again.
                    if (!observer.User.IsNormalized(NormalizationForm.FormKD))
                    {
                        //observer name is unicode. Change max to adjusbt accordingly
                        max /= 2;
                        break;
                    }
                }

            }

            
            
            StringBuilder titleBuilder = new StringBuilder();
            if (kin.KeyObjectOwners.Count > 0)
            {
                for (int i = 0; i < kin.KeyObjectOwners.Count; i++)
                {
                    // A name is appended only while the current length plus that name stays under
                    // max, and the ", " separator is not counted. Example: with max 92, a builder
                    // at 80 characters and a 15-character name gives 95, so " ..." is appended and
                    // the loop stops. If the first name alone reaches max, the caption is just "
                    // ...".
                    if (titleBuilder.Length + kin.KeyObjectOwners[i].User.Length < max)
                    {
                        if (i > 0)
                        {
                            titleBuilder.Append(", ");
                        }
                        titleBuilder.Append(kin.KeyObjectOwners[i].User);                        
                    }
                    else
                    {
                        titleBuilder.Append(" ...");
                        break;
                    }
                }
            }

            return titleBuilder.ToString();
        }


        //Method returns the key image event tooltip to be displayed (as sub item) as part of the key image obejct tooltip
        public string getToolTip(KeyImageNote kin)
        {
            if (kin == null)
            {
                return "";
            }

            StringBuilder tooltip = new StringBuilder();                      

            // Uses the localised string when the coding id carries an LR constant, otherwise its
            // raw code meaning.
            tooltip.Append(kin.DocTitle.CodingId.LRConstant != "" ? LR.GetString(kin.DocTitle.CodingId.LRConstant) : kin.DocTitle.CodingId.CodeMeaning);

            CodingId eventModifier = null;

            // Only the first selected modifier is shown; any others are ignored.
            if (kin.DocTitle.SelectedModifiers != null
                && kin.DocTitle.SelectedModifiers.Count() > 0)
            {
                eventModifier = kin.DocTitle.SelectedModifiers[0];
            }

            // Let's add modifier
            if (eventModifier != null)
            {
                // The " - " separator is added only when the title part produced text.
                if (!string.IsNullOrEmpty(tooltip.ToString()))
                {
                    tooltip.Append(" - ");
                }

                tooltip.Append(eventModifier.LRConstant != "" ? LR.GetString(eventModifier.LRConstant) : eventModifier.CodeMeaning);
            }        

           

            //Parse the od observation_datetime and create a string in the format yyyyMMddHHmmss
            // Last Updated
            if (string.IsNullOrEmpty(kin.ObservationDateTime))
            {
                log.Debug("KINUtilities::getToolTip: observation_datetime is null or empty, not adding last updated date to tooltip.");
            }
            else
            {
                try
                {
                    // The first 8 characters go to the date formatter and the rest to the time
                    // formatter. A value shorter than 8 characters makes Substring throw, which
                    // the catch below absorbs.
                    string lastUpdatedDay = ZenlaDex.Framework.Utilities.FormatDate(kin.ObservationDateTime.Substring(0, 8));

                    string lastUpdatedTime = ZenlaDex.Framework.Utilities.FormatTime(kin.ObservationDateTime.Substring(8));

                    tooltip.Append("\n");
                    tooltip.Append(LR.GetString("LR_LAST_UPDATED"));
                    tooltip.Append(" - ");
                    tooltip.Append(lastUpdatedDay);
                    tooltip.Append(" ");
                    tooltip.Append(lastUpdatedTime);
                }
                catch (Exception ex)
                {
                    // A parse failure only logs at debug level. The tooltip keeps its title and
                    // modifier and still gets the description.
                    log.Debug("KINUtilities::getToolTip: Error parsing observation_datetime, not adding last updated date to tooltip. Error is: " + ex);
                }
            }

            // Description
            if (!string.IsNullOrEmpty(kin.Description))
            {
                // A blank line separates the description from the header lines.
                tooltip.Append("\n\n");
                tooltip.Append(getTruncatedToolTipDescription(kin.Description));
            }

            return tooltip.ToString();

        }

        /// <summary>
        /// Replaces extra text with "..."
        /// </summary>
        /// <returns>
        /// The truncated description.
        /// </returns>
        private static string getTruncatedToolTipDescription(string description)
        {
            string truncatedDescription = description;
            
            // A description not in form KD that is over 350 characters is cut at exactly 350 plus
            // " ...", with no search for a space. Example: a 500-character description of that
            // kind yields 350 characters plus " ...".
            if (!description.IsNormalized(NormalizationForm.FormKD)
                && description.Length > 350 )
            {
                //We might be dealing with 2 byte characters
                truncatedDescription = description.Substring(0, 350) + " ...";
            }
            else if (description.Length > (PREFERRED_TOOLTIP_LENGTH + TOOLTIP_LENGTH_VARIANCE))
            {
                // string is long.. largest tooltip length should be 800 chars
                // look for space in the variance zone... maybe description is word and
                // we should not cut it off.
                int nextSpace = description.IndexOf(" ", PREFERRED_TOOLTIP_LENGTH, TOOLTIP_LENGTH_VARIANCE);

                // IndexOf returns -1 when no space lies in indexes 700 to 799. Example: a
                // 900-character description with a space at 742 becomes its first 742 characters
                // plus " ...".
                if (nextSpace > PREFERRED_TOOLTIP_LENGTH)
                {
                    // new space found within tolerance.
                    truncatedDescription = description.Substring(0, nextSpace) + " ...";
                }
                else
                {
                    // no space found within tolerance.
                    truncatedDescription = description.Substring(0, PREFERRED_TOOLTIP_LENGTH) + " ...";
                }
            }
            return truncatedDescription;
        }


        /// <summary>
        /// Joins every owner's user name with ", " and applies no length cap. A null list returns
        /// null, and an empty list returns an empty string.
        /// </summary>
        public string getObserversForDisplay(List<KeyObjectOwner> kinObservers)
        {
            if (kinObservers == null)
            {
                return null;
            }

            StringBuilder observerBuilder = new StringBuilder();
            for (int i = 0; i < kinObservers.Count; i++)
            {
                if (i > 0)
                {
                    observerBuilder.Append(", ");
                }
                observerBuilder.Append(kinObservers[i].User);
            }

            return observerBuilder.ToString();
        } 
    }
}
