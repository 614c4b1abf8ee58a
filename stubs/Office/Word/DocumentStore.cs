// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word): the text of one document or header/footer story,
// its bookmarks and fields as positions in that text, kept in step when text is inserted or removed. Word's
// own Range/Bookmark/Field objects of the stand-in read and write through it. A document's main story ends in a
// paragraph mark, as in Word: text put after it or taking it is followed by a new one.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    internal class TextStore
    {
        internal readonly StringBuilder Text = new StringBuilder();
        internal readonly List<Bookmark> Bookmarks = new List<Bookmark>();
        internal readonly List<Field> Fields = new List<Field>();
        private readonly bool finalMark;

        internal TextStore(bool keepsFinalMark = false)
        {
            finalMark = keepsFinalMark;
            KeepFinalMark();
        }

        /// <summary>A story that keeps a final paragraph mark gets one where its text does not end in one.</summary>
        internal void KeepFinalMark()
        {
            if (finalMark && (Text.Length == 0 || Text[Text.Length - 1] != '\r')) Text.Append('\r');
        }

        internal string Get(int start, int end)
        {
            start = Clamp(start); end = Clamp(end);
            return end > start ? Text.ToString(start, end - start) : "";
        }

        internal int Clamp(int position)
        {
            return Math.Max(0, Math.Min(position, Text.Length));
        }

        /// <summary>Replaces [start,end) by text and moves every bookmark, field and range after it.</summary>
        internal void Replace(int start, int end, string text)
        {
            start = Clamp(start); end = Math.Max(start, Clamp(end));
            text = text ?? "";
            // A field inside the replaced text (but not the field whose own result is replaced) is gone.
            Fields.RemoveAll(f => end > start && f.start >= start && f.end <= end && !(f.start == start && f.end == end));
            Text.Remove(start, end - start);
            Text.Insert(start, text);
            KeepFinalMark();
            foreach (Bookmark b in Bookmarks) { b.start = Shift(b.start, start, end, text.Length); b.end = Math.Max(b.start, Shift(b.end, start, end, text.Length)); }
            foreach (Field f in Fields) { f.start = Shift(f.start, start, end, text.Length); f.end = Shift(f.end, start, end, text.Length); }
        }

        /// <summary>
        /// Where a position goes when [start,end) becomes newLength characters: before the change it stays,
        /// at or after the end it moves by the change in length, inside it stays within the new text.
        /// </summary>
        private static int Shift(int position, int start, int end, int newLength)
        {
            if (position < start) return position;
            if (position >= end) return position + newLength - (end - start);
            return Math.Min(position, start + newLength);
        }
    }
}
