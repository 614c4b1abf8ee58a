/*
 * Builds the author display string for embedded reporting from a person's single-byte name. The
 * layout is chosen by the current document format, which is read from the shared reporting
 * context. The class keeps no state of its own. Any failure while reading the name is logged and
 * yields an empty string.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using log4net;
using System;
using System.Reflection;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    internal class AuthorNameBuilder
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AuthorNameBuilder));

        /// <summary>
        /// build a formatted (kind, order of last, first name) from a person
        /// </summary>
        public string GetFormattedAuthorName(PersonInfoType author)
        {
            // Stays empty if an exception is thrown before any case assigns it, so callers get an
            // empty string on failure.
            string authorName = string.Empty;
            try
            {

                // The format is read from the singleton context on each call, so the same author
                // can come out differently after the format changes.
                switch (EmbeddedReportingContext.Instance.EmbeddedReportingModel.TextDocFormat)
                {
                    case DocFormatEnum.RISDefaultOne:
                        authorName = string.Format("{0}, {1}", author.Name.SingleByteName.LastName, author.Name.SingleByteName.FirstName);
                        break;

                    case DocFormatEnum.RISDefaultTwo:
                        authorName = string.Format("{0}, {1}", author.Name.SingleByteName.FirstName, author.Name.SingleByteName.LastName);
                        break;

                    case DocFormatEnum.RISDefaultThree:
                        // A prefix, when present, replaces the first name: prefix "Dr" and last
                        // name "Smith" give "Dr, Smith", while no prefix gives just "Smith".
                        if (!string.IsNullOrEmpty(author.Name.SingleByteName.Prefix))
                        {
                            authorName = string.Format("{0}, {1}", author.Name.SingleByteName.Prefix, author.Name.SingleByteName.LastName);
                        }
                        else
                        {
                            authorName = author.Name.SingleByteName.LastName;
                        }
                        break;

                    case DocFormatEnum.RISDefaultFour:
                        if (!string.IsNullOrEmpty(author.Name.SingleByteName.Prefix))
                        {
                            authorName = string.Format("{0}, {1}", author.Name.SingleByteName.LastName, author.Name.SingleByteName.Prefix);
                        }
                        else
                        {
                            authorName = author.Name.SingleByteName.LastName;
                        }
                        break;

                    // Unlike formats three and four, a present prefix is returned alone, without
                    // the last name.
                    case DocFormatEnum.RISDefaultFive:
                        if (!string.IsNullOrEmpty(author.Name.SingleByteName.Prefix))
                        {
                            authorName = author.Name.SingleByteName.Prefix;
                        }
                        else
                        {
                            authorName = string.Format("{0} {1}", author.Name.SingleByteName.LastName, author.Name.SingleByteName.FirstName);
                        }
                        break;

                    case DocFormatEnum.RISDefaultSeven:
                        authorName = string.Format("{0} {1}", author.Name.SingleByteName.FirstName, author.Name.SingleByteName.LastName);
                        break;

                    // Any other format value falls back to last name then first name, separated by
                    // a space with no comma.
                    default:
                        authorName = string.Format("{0} {1}", author.Name.SingleByteName.LastName, author.Name.SingleByteName.FirstName);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A null author, name or single-byte name throws during formatting and is caught
                // here, so callers never see the exception.
                log.Error(MethodBase.GetCurrentMethod().Name, ex);
            }
            return authorName;
        }
    }
}
