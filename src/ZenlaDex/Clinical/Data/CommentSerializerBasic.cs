/*
 * Renders comments as plain text through a caller-supplied template, whose tokens are listed
 * below. The constructor replaces every %N with CRLF once. Serialize then formats each comment and
 * joins the results with CRLF. A comment with a change date or a non-blank author fills the
 * template, and any other comment is emitted as its bare text. A private comment gets a tab and a
 * %PRIVATE% marker appended to its text in both cases.
 */
using System;

namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// CommentSerializer with a basic XML structure.
    /// </summary>
    /// <example>
    /// <item><value>%D</value><description>the comment date</description></item>
    /// <item><value>%U</value><description>the comment author</description></item>
    /// <item><value>%R</value><description>the comment author role</description></item>
    /// <item><value>%C</value><description>the comment text</description></item>
    /// <item><value>%N</value><description>the new-line character</description></item>
    /// </example>
    public class CommentSerializerBasic : ICommentSerializer
    {
        private readonly string format;

        private const string desiredEndOfLine = "\r\n";

        private const string dateToken = "%D";
        private const string authorToken = "%U";
        private const string authorRoleToken = "%R";
        private const string commentTextToken = "%C";
        private const string endOfLineToken = "%N";

        public CommentSerializerBasic(string commentFormat)
        {
            format = commentFormat;
            // replace endOfLine tokens with proper endOfLine
            format = format.Replace(endOfLineToken, desiredEndOfLine);
        }

        public string Serialize(Comment[] comments)
        {
            string[] composedComments = new String[comments.Length];

            for (int i = 0; i < comments.Length; i++)
            {
                composedComments[i] = SerializeComment(comments[i]);
            }

            // No separator is added after the last comment, and an empty input array yields an
            // empty string.
            return string.Join(desiredEndOfLine, composedComments);
        }

        private string SerializeComment(Comment comment)
        {
            // Collapsing CRLF to LF first and then expanding every LF gives uniform CRLF endings
            // without doubling existing ones; e.g. "a\r\nb\nc" becomes "a\r\nb\r\nc".
            string commentText = comment.Text.Replace(desiredEndOfLine, "\n");
            commentText = commentText.Replace("\n", desiredEndOfLine);

            if (commentHasRichContent(comment))
            {
                string output = format;
                output = output.Replace(dateToken, serializeDate(comment));
                output = output.Replace(authorToken, comment.Author);
                output = output.Replace(authorRoleToken, comment.AuthorRole);
                if (comment.IsPrivate)
                {
                    commentText += "\t%PRIVATE%";
                }
                // The text is substituted last, so %D, %U or %R occurring inside the comment text
                // stay as written.
                return output.Replace(commentTextToken, commentText);
            }
            if (comment.IsPrivate)
            {
                commentText += "\t%PRIVATE%";
            }
            return commentText;
        }

        private static bool commentHasRichContent(Comment comment)
        {
            return comment.ChangeDateSpecified
                   || (comment.Author != null && !(comment.Author.Trim() == ""));
        }

        private static string serializeDate(Comment comment)
        {
            if (comment.ChangeDateSpecified)
            {
                // The "g" format is the current culture's short date pattern followed by its short
                // time pattern.
                return comment.ChangeDate.ToString("g");
            }
            return "";
        }
    }
}
