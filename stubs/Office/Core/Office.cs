// Stand-in for the Office shared library (Microsoft.Office.Core) as the reporting code uses it with Word:
// the command bars (menus and toolbars, kept as named bars with controls that can be enabled, hidden or reset)
// and a document's custom properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class _CommandBars : IEnumerable
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();

        internal _CommandBars()
        {
            // Only these three bars exist at the start, where Word has many more built-in command
            // bars.
            foreach (string name in new[] { "Menu Bar", "Standard", "Formatting" }) bars.Add(new CommandBar(name));
        }

        public int Count { get { return bars.Count; } }

        public CommandBar this[object Index]
        {
            // An int index is 1-based. A name that no bar has makes a new empty bar, adds it and
            // returns it, unlike Office, which raises an error for an unknown bar name.
            get { return Index is int ? bars[(int)Index - 1] : bars.FirstOrDefault(b => b.Name == Index as string) ?? Added(Index as string); }
        }

        private CommandBar Added(string name)
        {
            CommandBar bar = new CommandBar(name);
            bars.Add(bar);
            return bar;
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
        {
            return FindControl(Type, Id, Tag, Visible, System.Type.Missing);
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            return bars.Select(b => b.FindControl(Type, Id, Tag, Visible, Recursive)).FirstOrDefault(c => c != null);
        }

        public IEnumerator GetEnumerator() { return bars.ToList().GetEnumerator(); }
    }

    public class CommandBars : _CommandBars
    {
    }

    public class CommandBar
    {
        internal CommandBar(string name)
        {
            Name = name;
            Controls = new CommandBarControls(this);
            Enabled = true;
            Visible = true;
        }

        public string Name { get; private set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public CommandBarControls Controls { get; private set; }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            // Only Id and Type are matched, and a missing one matches anything. Tag, Visible and
            // Recursive are ignored, unlike Office, which also filters on them.
            return Controls.Items.FirstOrDefault(c => (!(Id is int) || c.Id == (int)Id) && (!(Type is MsoControlType) || c.Type == (MsoControlType)Type));
        }

        public void Reset()
        {
            Enabled = true;
            Visible = true;
            foreach (CommandBarControl c in Controls.Items) { c.Enabled = true; c.Visible = true; }
        }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly CommandBar owner;
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();

        internal CommandBarControls(CommandBar bar) { owner = bar; }

        public int Count { get { return Items.Count; } }

        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            // Parameter, Before and Temporary are ignored, so the control is always appended at
            // the end, unlike Office, which inserts it before the given position.
            CommandBarControl control = new CommandBarControl(owner) { Type = Type is MsoControlType ? (MsoControlType)Type : MsoControlType.msoControlButton, Id = Id is int ? (int)Id : 1 };
            Items.Add(control);
            return control;
        }

        public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }
    }

    public class CommandBarControl
    {
        internal CommandBarControl(CommandBar bar) { Parent = bar; Enabled = true; Visible = true; }
        public int Id { get; internal set; }
        public MsoControlType Type { get; internal set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public string Caption { get; set; } = "";
        public string TooltipText { get; set; } = "";
        public CommandBar Parent { get; private set; }
        public void Reset() { Enabled = true; Visible = true; }
    }

    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(CommandBar bar) : base(bar) { }
    }

    /// <summary>A document's custom properties (DocumentProperties of CustomDocumentProperties).</summary>
    public class DocumentProperties : IEnumerable
    {
        internal readonly List<DocumentProperty> Items = new List<DocumentProperty>();

        public int Count { get { return Items.Count; } }

        public DocumentProperty this[object Index]
        {
            get
            {
                DocumentProperty p = Index is int ? Items[(int)Index - 1] : Items.FirstOrDefault(x => string.Equals(x.Name, Index as string, StringComparison.OrdinalIgnoreCase));
                if (p == null) throw new ArgumentException("Value does not fall within the expected range.");
                return p;
            }
        }

        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource)
        {
            Items.RemoveAll(x => string.Equals(x.Name, Name, StringComparison.OrdinalIgnoreCase));
            DocumentProperty p = new DocumentProperty(this) { Name = Name, Type = Type is MsoDocProperties ? (MsoDocProperties)Type : MsoDocProperties.msoPropertyTypeString, Value = Value };
            Items.Add(p);
            return p;
        }

        public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }
    }

    public class DocumentProperty
    {
        private readonly DocumentProperties owner;
        internal DocumentProperty(DocumentProperties properties) { owner = properties; }
        public string Name { get; internal set; }
        public MsoDocProperties Type { get; internal set; }
        public object Value { get; set; }
        public void Delete() { owner.Items.Remove(this); }
    }
}
