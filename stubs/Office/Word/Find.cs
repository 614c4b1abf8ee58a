// Stand-in for Microsoft Word's Find and Replacement (Microsoft.Office.Interop.Word.Find): finds text in a range
// (case, whole word and wrap honoured; wildcards and formats not) and replaces one or all occurrences.
using System;

namespace Microsoft.Office.Interop.Word
{
    public class Find
    {
        private readonly Range range;

        internal Find(Range searchRange)
        {
            range = searchRange;
            Replacement = new Replacement();
            Forward = true;
            Wrap = WdFindWrap.wdFindStop;
        }

        public string Text { get; set; } = "";
        public Replacement Replacement { get; private set; }
        public bool Forward { get; set; }
        public WdFindWrap Wrap { get; set; }
        public bool Format { get; set; }
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool MatchWildcards { get; set; }
        public bool Found { get; private set; }

        /// <summary>
        /// Does nothing in this stub, unlike Word, which clears any formatting set as search
        /// criteria.
        /// </summary>
        public void ClearFormatting() { }

        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike,
            ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace,
            ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
        {
            // Only FindText, MatchCase, MatchWholeWord, Wrap, ReplaceWith and Replace are read
            // here, and the search always runs forward and literally, whereas Word also honours
            // Forward, MatchWildcards, Format and the other options.
            string what = FindText as string ?? Text;
            bool matchCase = MatchCase is bool ? (bool)MatchCase : this.MatchCase;
            bool wholeWord = MatchWholeWord is bool ? (bool)MatchWholeWord : this.MatchWholeWord;
            WdReplace replace = Replace is WdReplace ? (WdReplace)Replace : Replace is int ? (WdReplace)(int)Replace : WdReplace.wdReplaceNone;
            string with = ReplaceWith as string ?? Replacement.Text;
            Found = false;
            if (string.IsNullOrEmpty(what)) return false;
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int from = range.Start, limit = range.End;
            bool wholeStory = range.Start == range.End;
            if (wholeStory) { from = range.Start; limit = range.store.Text.Length; }
            while (true)
            {
                string text = range.store.Text.ToString();
                int at = IndexOf(text, what, from, limit, comparison, wholeWord);
                if (at < 0 && wholeStory && (WdFindWrap)(Wrap is WdFindWrap ? Wrap : this.Wrap) == WdFindWrap.wdFindContinue && from > 0)
                    at = IndexOf(text, what, 0, limit, comparison, wholeWord);
                if (at < 0) return Found;
                Found = true;
                if (replace == WdReplace.wdReplaceNone)
                {
                    range.SetRange(at, at + what.Length);
                    return true;
                }
                range.store.Replace(at, at + what.Length, with);
                range.doc.Saved = false;
                limit += (with ?? "").Length - what.Length;
                from = at + (with ?? "").Length;
                if (replace == WdReplace.wdReplaceOne) return true;
            }
        }

        private static int IndexOf(string text, string what, int from, int limit, StringComparison comparison, bool wholeWord)
        {
            while (from <= limit - what.Length)
            {
                int at = text.IndexOf(what, from, comparison);
                if (at < 0 || at + what.Length > limit) return -1;
                bool startsWord = at == 0 || !char.IsLetterOrDigit(text[at - 1]);
                bool endsWord = at + what.Length == text.Length || !char.IsLetterOrDigit(text[at + what.Length]);
                if (!wholeWord || (startsWord && endsWord)) return at;
                from = at + 1;
            }
            return -1;
        }
    }

    public class Replacement
    {
        public string Text { get; set; } = "";
        /// <summary>
        /// Does nothing in this stub, unlike Word, which clears the replacement formatting.
        /// </summary>
        public void ClearFormatting() { }
    }
}
