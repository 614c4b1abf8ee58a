/*
 * Turns a stored study-comments string into a sorted array of Comment objects. Deserialize returns
 * null for null or empty input. Text that starts with an XML declaration or an ArrayOfComment
 * element is parsed by a shared XmlSerializer. If that parse fails, the failure is logged and the
 * whole string becomes one plain-text comment instead. Whichever path built the array, comments
 * without an Id get their 1-based position as one, and the array is then sorted in place by the
 * shared date comparer.
 */
using System;
using System.IO;
using ZenlaDex.Xml;
using System.Reflection;
using log4net;

namespace ZenlaDex.Clinical.Data
{
    public class CommentDeserializer : ICommentDeserializer
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created once and shared by every instance; it reads a root array of Comment elements.
        /// </summary>
        private static readonly System.Xml.Serialization.XmlSerializer serializer = SerializerFactory.Create(typeof (Comment[]));
        private static readonly CommentDateComparer comparer = new CommentDateComparer();
        public Comment[] Deserialize(string studyCommentsString)
        {
            if (stringIsEmpty(studyCommentsString))
            {
                return null;
            }
            Comment[] comments = null;
            bool deserializationIsSuccessfull = false;
            // Detection only checks the string's prefix, so whitespace before the XML sends the
            // string down the plain-text path.
            if (looksLikeXml(studyCommentsString) || looksLikeAdvancedCommentXmlStructure(studyCommentsString))
            {
                try
                {
                    comments = readCommentsFromXml(studyCommentsString);
                    deserializationIsSuccessfull = true;
                }
                catch (Exception e)
                {
                    log.Error("Deserialize: : Study comments looks like XML, but we were unable to process them.  Just returning all study comments as text", e);
                }
            }
            if (!deserializationIsSuccessfull)
            {
                comments = deserializeBasicComments(studyCommentsString);
            }
            if (comments != null)
            {
                // Ids are assigned before sorting, so each generated number reflects the comment's
                // position in the input, not in the sorted result.
                addIdsToComments(comments);
                sortComments(comments);
            }
            return comments;
        }

        private static Comment[] readCommentsFromXml(String studyCommentsString)
        {
            using (TextReader reader = new StringReader(studyCommentsString))
            {
                Comment[] comments = (Comment[]) serializer.Deserialize(reader);
                log.Debug("readCommentsFromXml: Successfully deserialized " + comments.Length + " study comments from xml");

                return comments;
            }
        }

        private static void addIdsToComments(Comment[] comments)
        {
            // The counter advances for every comment, including ones that already have an Id, so a
            // missing Id always equals its 1-based index; e.g. Ids null, "7", null become "1",
            // "7", "3".
            int idValue = 1;
            foreach (Comment comment in comments)
            {
                if (comment.Id == null)
                {
                    comment.Id = idValue.ToString();
                }
                idValue++;
            }
        }

        private bool stringIsEmpty(string studyCommentsString)
        {
            return studyCommentsString == null || 0 >= studyCommentsString.Length;
        }

        private Comment[] deserializeBasicComments(string studyCommentsString)
        {
            log.Debug("deserializeBasicComments: : Constructing study comments from non-xml");
            Comment comment = new Comment();
            comment.ChangeDateSpecified = false;
            comment.Text = studyCommentsString;
            Comment[] comments = new Comment[]
                                 {
                                     comment
                                 };
            return comments;
        }

        private bool looksLikeXml(string studyCommentsString)
        {
            return studyCommentsString.StartsWith("<?xml");
        }

        private bool looksLikeAdvancedCommentXmlStructure(string studyCommentsString)
        {
            return studyCommentsString.StartsWith("<ArrayOfComment ");
        }

        private void sortComments(Comment[] comments)
        {
            Array.Sort(comments, comparer);
        }
    }
}
