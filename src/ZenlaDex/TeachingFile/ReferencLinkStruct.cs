/*
 * Groups a reference link's author, title and url as three public string fields.
 */
namespace ZenlaDex.TeachingFile
{
    public struct ReferencLinkStruct
    {
        public string author;
        public string title;
        public string url;
    }
}
