/*
 * Event named Dictate that carries one or more PacsStudy items for dictation.
 */
using System.Collections.Generic;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public class DictationEventArgs : ApplicationEventArgs
    {
        public List<PacsStudy> Items { get; private set; }

        public DictationEventArgs(PacsStudy item)
            : base("Dictate")
        {
            Items =  new List<PacsStudy>() {item};
        }

        public DictationEventArgs(List<PacsStudy> items) : base("Dictate")
        {
            // The caller's list is kept by reference, so later changes the caller makes to it show
            // through Items.
            Items = items;
        }
    }
}
