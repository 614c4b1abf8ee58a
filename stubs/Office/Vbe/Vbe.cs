// Stand-in for the VBA project model of Office (Microsoft.Vbe.Interop) as the reporting component uses it on
// Word documents and templates: modules (VBComponents) with their code lines, exported to and imported from
// files, and the project's references. Code is kept as text; nothing runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Vbe.Interop
{
    public enum vbext_ProcKind { vbext_pk_Proc = 0, vbext_pk_Let = 1, vbext_pk_Set = 2, vbext_pk_Get = 3 }

    public class VBProject
    {
        public VBProject()
        {
            VBComponents = new VBComponents();
            References = new References();
        }

        public VBComponents VBComponents { get; private set; }
        public References References { get; private set; }
    }

    public class VBComponents : IEnumerable
    {
        private readonly List<VBComponent> items = new List<VBComponent>();

        public int Count { get { return items.Count; } }

        public VBComponent Item(object Index)
        {
            VBComponent found = Index is int ? items.ElementAtOrDefault((int)Index - 1) : items.FirstOrDefault(c => string.Equals(c.Name, Index as string, StringComparison.OrdinalIgnoreCase));
            if (found == null) throw new IndexOutOfRangeException("Subscript out of range");
            return found;
        }

        public void Remove(VBComponent VBComponent) { items.Remove(VBComponent); }

        /// <summary>Adds the module exported to a file (first line "Attribute VB_Name = "name"", then its code).</summary>
        public VBComponent Import(string FileName)
        {
            string[] lines = File.ReadAllLines(FileName);
            string name = Path.GetFileNameWithoutExtension(FileName);
            if (lines.Length > 0 && lines[0].StartsWith("Attribute VB_Name = ")) name = lines[0].Substring(20).Trim('"');
            VBComponent component = new VBComponent { Name = name };
            // Only the VB_Name line is dropped, and any other Attribute lines of the file stay in
            // the code, unlike the VBA editor, which keeps module attributes out of the visible
            // code on import.
            component.CodeModule.AddFromString(string.Join(Environment.NewLine, lines.Where(l => !l.StartsWith("Attribute VB_Name = "))));
            items.Add(component);
            return component;
        }

        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class VBComponent
    {
        public VBComponent() { CodeModule = new CodeModule(); }

        public string Name { get; set; } = "";
        public CodeModule CodeModule { get; private set; }

        public void Export(string FileName)
        {
            File.WriteAllText(FileName, "Attribute VB_Name = \"" + Name + "\"" + Environment.NewLine + string.Join(Environment.NewLine, CodeModule.Lines));
        }
    }

    /// <summary>The code of a module as lines (1-based); declarations are the lines before the first procedure.</summary>
    public class CodeModule
    {
        internal readonly List<string> Lines = new List<string>();

        public int CountOfLines { get { return Lines.Count; } }

        public int CountOfDeclarationLines
        {
            get
            {
                int first = Lines.FindIndex(l => ProcName(l) != null);
                return first < 0 ? Lines.Count : first;
            }
        }

        public void AddFromString(string String)
        {
            Lines.AddRange((String ?? "").Replace("\r\n", "\n").Split('\n'));
        }

        public string get_Lines(int StartLine, int Count)
        {
            return string.Join(Environment.NewLine, Lines.Skip(StartLine - 1).Take(Count));
        }

        /// <summary>The name of the procedure the line belongs to.</summary>
        public string get_ProcOfLine(int Line, out vbext_ProcKind ProcKind)
        {
            // The kind is always given as a plain procedure. ProcName below also does not see
            // Property procedures, unlike the VBA editor, which gives Let, Set or Get for the
            // lines of a property procedure.
            ProcKind = vbext_ProcKind.vbext_pk_Proc;
            for (int i = Math.Min(Line, Lines.Count) - 1; i >= 0; i--)
            {
                string name = ProcName(Lines[i]);
                if (name != null) return name;
            }
            return null;
        }

        private static string ProcName(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ', '(' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            if (i < words.Length && (words[i] == "Public" || words[i] == "Private" || words[i] == "Friend")) i++;
            if (i < words.Length && words[i] == "Static") i++;
            if (i + 1 < words.Length && (words[i] == "Sub" || words[i] == "Function")) return words[i + 1];
            return null;
        }
    }

    public class References : IEnumerable
    {
        private readonly List<Reference> items = new List<Reference>();
        public int Count { get { return items.Count; } }
        public void Remove(Reference Reference) { items.Remove(Reference); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class Reference
    {
        public string Name { get; internal set; } = "";
        public string FullPath { get; internal set; } = "";
        public bool IsBroken { get; internal set; }
    }
}
