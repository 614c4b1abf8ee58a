// Stand-in for the Philips SpeechMagic Interactive SDK (Philips.PSP.SmIa and its companions: disk cache of
// speech profiles, online profile synchronisation, document converter, phonetic transcriber), as the
// SpeechMagic 6.1 layer uses it. No recognition engine is here: a session records and plays nothing
// but keeps its state, recognizers open and close with the grammars given, documents save and load their
// files, and the speech profiles (user -> contexts) live as folders under the temp folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Philips.PSP.SmIa
{
    public enum Resolution { UNKNOWN = 0, HIGH = 1, ADVANCED = 2 }
    public enum LanguageId { UNKNOWN = 0, GERMAN = 7, ENGLISH = 9, FRENCH = 12, DUTCH = 19 }
    public enum InputChannelId { MICROPHONE = 0 }
    public enum Bandwidth { BROAD = 0 }
    public enum SessionState { NotConnected = 0, NoDictation = 1, Dictation = 2, Playback = 3, KeepingUp = 4 }
    public enum GrammarQueryType { LOADED = 0, ACTIVE = 1 }
    public enum AudioError { AudioNoSignal = 1, AudioTooQuiet = 2, AudioBadSignal = 3, AudioLowSignalQuality = 4, AudioMulitpleErrors = 5 }
    public enum AdaptationType { Acoustic = 1, AcousticLinguistic = 2 }
    public enum PhoneticTranscriptionQuality { Good = 0, Poor = 1 }

    /// <summary>A recording channel: bandwidth, device and resolution (compared by value).</summary>
    public struct SInputChannel
    {
        public Bandwidth bw;
        public InputChannelId type;
        public Resolution res;
    }

    public struct SGrammarErrorInfo
    {
        public string grammarName;
        public string grammarFile;
        public string errorMessage;
    }

    public struct SSemanticAttribute
    {
        public string name;
        public object value;
    }

    public interface ICommandManipulation
    {
    }

    public interface ISession
    {
        SessionState State { get; }
        IDocument ActiveDocument { get; set; }
        object ActiveRecognizer { get; set; }
        int SignalLevel { get; }
        int VORLevel { get; set; }
        object CreateComponent(ref Guid riid);
        void Record();
        void Stop();
        void Play();
        void FastForward();
        void FastRewind();
        void QueueNonVocalCommand(int commandIdentifier);
        void Close();
    }

    /// <summary>The Interactive session: it makes the editor, recognizers and documents, and records into the active document.</summary>
    public class SessionClass : ISession
    {
        private IDocument activeDocument;

        public SessionState State { get; private set; } = SessionState.NoDictation;
        public object ActiveRecognizer { get; set; }
        /// <summary>
        /// SignalLevel is always 0 in this stub because no audio comes in, whereas the SDK's
        /// session reports the level of the recording signal.
        /// </summary>
        public int SignalLevel { get { return 0; } }
        public int VORLevel { get; set; }

        public IDocument ActiveDocument
        {
            get { return activeDocument; }
            set { activeDocument = value; State = SessionState.NoDictation; }
        }

        /// <summary>The component of the interface asked for (by its Guid, as COM's interfaces carry one).</summary>
        public object CreateComponent(ref Guid riid)
        {
            if (riid == typeof(Editor.IEditor).GUID) return new Editor.EditorClass();
            if (riid == typeof(IDictationRecognizer).GUID) return new DictationRecognizer();
            if (riid == typeof(ISpellingRecognizer).GUID) return new SpellingRecognizer();
            if (riid == typeof(IStandardDocument).GUID) return new StandardDocumentClass();
            throw new System.Runtime.InteropServices.COMException("Class not registered");
        }

        public void Record() { if (activeDocument != null && ActiveRecognizer != null) State = SessionState.Dictation; }
        public void Stop() { State = SessionState.NoDictation; }
        public void Play() { if (activeDocument != null) State = SessionState.NoDictation; }
        public void FastForward() { }
        public void FastRewind() { }
        public void QueueNonVocalCommand(int commandIdentifier) { }
        public void Close() { activeDocument = null; ActiveRecognizer = null; State = SessionState.NotConnected; }
    }

    public interface IGrammarContainer
    {
        string[] GetGrammars(GrammarQueryType queryType);
        SGrammarErrorInfo[] ActivateGrammars(bool activate, ref string[] grammarNames);
    }

    /// <summary>The grammars a recognizer has loaded, and which of them are active.</summary>
    public class GrammarContainer : IGrammarContainer
    {
        internal readonly List<string> Loaded = new List<string>();
        internal readonly List<string> Active = new List<string>();

        public string[] GetGrammars(GrammarQueryType queryType)
        {
            return (queryType == GrammarQueryType.ACTIVE ? Active : Loaded).ToArray();
        }

        public SGrammarErrorInfo[] ActivateGrammars(bool activate, ref string[] grammarNames)
        {
            foreach (string name in grammarNames ?? new string[0])
            {
                Active.Remove(name);
                if (activate && Loaded.Contains(name)) Active.Add(name);
            }
            return new SGrammarErrorInfo[0];
        }
    }

    [System.Runtime.InteropServices.Guid("3b25eef1-811b-4028-adad-584a1408d315")]
    public interface IDictationRecognizer
    {
    }

    public class DictationRecognizer : IDictationRecognizer
    {
        public GrammarContainer GrammarContainer { get; } = new GrammarContainer();
        /// <summary>
        /// UnprocessedAudioLength is always 0 here because no audio is ever recorded, whereas the
        /// SDK's recognizer reports the audio it has not yet worked through.
        /// </summary>
        public int UnprocessedAudioLength { get { return 0; } }
        public bool IsOpen { get; private set; }

        public SGrammarErrorInfo[] Open2(string user, ref SInputChannel inputChannel, LanguageId languageId, string context, ref string[] grammars)
        {
            GrammarContainer.Loaded.Clear();
            GrammarContainer.Loaded.AddRange(grammars ?? new string[0]);
            GrammarContainer.Active.Clear();
            GrammarContainer.Active.AddRange(GrammarContainer.Loaded);
            IsOpen = true;
            return new SGrammarErrorInfo[0];
        }

        public void Close() { IsOpen = false; }
    }

    [System.Runtime.InteropServices.Guid("ee52c7a7-e0e5-446d-a485-796b3d70e0fa")]
    public interface ISpellingRecognizer
    {
    }

    public class SpellingRecognizer : ISpellingRecognizer
    {
        public bool IsOpen { get; private set; }

        public void Open2(string user, ref SInputChannel inputChannel, LanguageId languageId, ref string[] grammars) { IsOpen = true; }

        public void Close() { IsOpen = false; }
    }

    public interface IDocument
    {
        string TemporaryDocumentIdentifier { get; }
        bool Locked { get; set; }
        void Open(Editor.TextInterface.ITextDocument textDocument, string tempLocation);
        void Load(string srrFile, string wavFile);
        void Save(string srrFile, string wavFile);
        void Close();
    }

    [System.Runtime.InteropServices.Guid("f0546899-8027-44b6-8543-544231b9ae51")]
    public interface IStandardDocument : IDocument
    {
        int AudioFileLength { get; }
        void InsertAutotext(string autoTextName, string fileName, object reserved);
        void ScratchThat();
        void DeleteSelection();
    }

    /// <summary>
    /// A dictation document: its recognition result (.srr, kept as the text of its editor document) and sound
    /// (.wav, kept as the file last loaded; a new dictation has no sound).
    /// </summary>
    public class StandardDocumentClass : IStandardDocument
    {
        private Editor.TextInterface.ITextDocument text;
        private byte[] sound = new byte[0];

        public string TemporaryDocumentIdentifier { get; private set; }
        public bool Locked { get; set; }
        public int AudioFileLength { get { return sound.Length; } }

        public void Open(Editor.TextInterface.ITextDocument textDocument, string tempLocation)
        {
            text = textDocument;
            TemporaryDocumentIdentifier = Path.Combine(tempLocation ?? Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }

        public void Load(string srrFile, string wavFile)
        {
            sound = File.Exists(wavFile) ? File.ReadAllBytes(wavFile) : new byte[0];
        }

        public void Save(string srrFile, string wavFile)
        {
            File.WriteAllText(srrFile, text == null ? "" : ((Editor.TextInterface.TextDocument)text).Text);
            File.WriteAllBytes(wavFile, sound);
        }

        public void InsertAutotext(string autoTextName, string fileName, object reserved)
        {
            if (text != null && File.Exists(fileName)) ((Editor.TextInterface.TextDocument)text).InsertText(File.ReadAllText(fileName));
        }

        public void ScratchThat() { }
        public void DeleteSelection() { }
        public void Close() { text = null; }
    }
}

namespace Philips.PSP.SmIa.Editor
{
    [System.Runtime.InteropServices.Guid("e54175ad-80f1-4bed-a440-373bd8e333ed")]
    public interface IEditor
    {
        TextInterface.ITextDocument NewDocument(string name, object wordDocument, object reserved);
        void RemoveDocument(string name);
    }

    /// <summary>The editor: one text document per name, each over a Word document.</summary>
    public class EditorClass : IEditor
    {
        private readonly Dictionary<string, TextInterface.ITextDocument> documents = new Dictionary<string, TextInterface.ITextDocument>();

        public TextInterface.ITextDocument NewDocument(string name, object wordDocument, object reserved)
        {
            if (documents.ContainsKey(name)) throw new System.Runtime.InteropServices.COMException("A document with this name exists already.");
            TextInterface.ITextDocument document = new TextInterface.TextDocument(wordDocument as Microsoft.Office.Interop.Word.Document);
            documents[name] = document;
            return document;
        }

        public void RemoveDocument(string name)
        {
            if (!documents.Remove(name)) throw new System.Runtime.InteropServices.COMException("No document with this name.");
        }
    }
}

namespace Philips.PSP.SmIa.Editor.TextInterface
{
    public enum AreaType { Text = 0, JumpPoint = 1 }
    public enum Direction { Forward = 0, Backward = 1 }

    public interface IArea
    {
        int Id { get; }
        object this[string attribute] { get; set; }
    }

    public interface IJumpPointArea : IArea
    {
        void GoTo();
    }

    public interface IAreaCollection : IEnumerable
    {
        int Count { get; }
    }

    public interface ISplitInfo
    {
    }

    public interface IDeletionInfo
    {
    }

    public class VisualisationGuard
    {
        public int AutotextHighlightColor { get; set; }
    }

    public interface ITextDocument
    {
        VisualisationGuard VisualisationGuard { get; }
        void Save(string fileName, object format);
        IArea GetNextArea(AreaType type, Direction direction);
        IArea FindAreaByAttribute(string attribute, object value);
        IArea InsertArea(AreaType type, out ISplitInfo splitInfo, out IDeletionInfo deletionInfo);
        IAreaCollection GetSelection(AreaType type);
        void DeleteArea(int id, bool deleteContent);
    }

    /// <summary>
    /// The text of a dictation shown in a Word document; jump points (fill-in fields) are areas at positions
    /// of that document, reached in order by GetNextArea and by name through their attributes.
    /// </summary>
    public class TextDocument : ITextDocument
    {
        private readonly Microsoft.Office.Interop.Word.Document word;
        private readonly List<JumpPointArea> areas = new List<JumpPointArea>();
        private int current = -1, nextId = 1;

        internal TextDocument(Microsoft.Office.Interop.Word.Document wordDocument)
        {
            word = wordDocument;
        }

        public VisualisationGuard VisualisationGuard { get; } = new VisualisationGuard();

        internal string Text { get { return word == null ? "" : word.Content.Text; } }

        internal void InsertText(string text)
        {
            if (word != null) word.Application.Selection.TypeText(text);
        }

        public void Save(string fileName, object format)
        {
            object name = fileName, missing = Type.Missing;
            if (word != null) word.SaveAs2000(ref name, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
        }

        public IArea GetNextArea(AreaType type, Direction direction)
        {
            if (areas.Count == 0) return null;
            current = direction == Direction.Forward ? Math.Min(current + 1, areas.Count - 1) : Math.Max(current - 1, 0);
            return areas[current];
        }

        public IArea FindAreaByAttribute(string attribute, object value)
        {
            return areas.FirstOrDefault(a => Equals(a[attribute], value));
        }

        public IArea InsertArea(AreaType type, out ISplitInfo splitInfo, out IDeletionInfo deletionInfo)
        {
            splitInfo = null;
            deletionInfo = null;
            JumpPointArea area = new JumpPointArea(this, nextId++, word == null ? 0 : word.Application.Selection.Start);
            areas.Add(area);
            return area;
        }

        public IAreaCollection GetSelection(AreaType type)
        {
            return new AreaCollection(areas.ToList());
        }

        public void DeleteArea(int id, bool deleteContent)
        {
            areas.RemoveAll(a => a.Id == id);
        }

        internal void GoTo(int position)
        {
            if (word == null) return;
            object start = position, end = position;
            word.Range(ref start, ref end).Select();
        }
    }

    internal class JumpPointArea : IJumpPointArea
    {
        private readonly TextDocument document;
        private readonly int position;
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        internal JumpPointArea(TextDocument owner, int id, int at)
        {
            document = owner;
            Id = id;
            position = at;
        }

        public int Id { get; private set; }

        public object this[string attribute]
        {
            get { object value; return attributes.TryGetValue(attribute, out value) ? value : null; }
            set { attributes[attribute] = value; }
        }

        public void GoTo() { document.GoTo(position); }
    }

    internal class AreaCollection : IAreaCollection
    {
        private readonly List<JumpPointArea> items;
        internal AreaCollection(List<JumpPointArea> areas) { items = areas; }
        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}

namespace Philips.PSP.SmIaCore
{
    using Philips.PSP.SmIa;

    public interface IPhoneticTranscriber
    {
        void OpenWithConText(LanguageId languageId, string context);
        string[] Transcribe(string spokenLike, out PhoneticTranscriptionQuality quality);
    }

    /// <summary>Without a pronunciation lexicon the only transcription of a word is the word itself.</summary>
    public class PhoneticTranscriberClass : IPhoneticTranscriber
    {
        public void OpenWithConText(LanguageId languageId, string context) { }

        public string[] Transcribe(string spokenLike, out PhoneticTranscriptionQuality quality)
        {
            quality = PhoneticTranscriptionQuality.Poor;
            return new[] { spokenLike };
        }
    }
}

namespace Philips.PSP.SmIaDataSynchronization
{
    internal static class NamespaceAnchor { }
}

namespace Philips.PSP.SmIaDiskCacheManager
{
    using Philips.PSP.SmIa;

    public interface IDiskCacheManager
    {
        string[] QueryConTexts(string user, LanguageId languageId);
        LanguageId QueryConTextLanguage(string context);
        SInputChannel[] QueryInputChannels(string user, LanguageId languageId);
        LanguageId[] QueryAllLanguages();
        string[] QueryAllUsers();
        void DeleteUserConTextData(string user, string context);
        void DeleteLanguageCompletely(LanguageId languageId, out string[] movedSoundFiles, out string[] movedUgiContexts);
        void DeleteUserCompletely(string user, out string[] movedUgiContexts, out SInputChannel[] inputChannelAlignmentNeeded);
    }

    public interface DiskCacheManager : IDiskCacheManager
    {
    }

    /// <summary>
    /// The speech profiles on this workstation: a folder per user holding a folder per context (the
    /// context's language in a file "language" inside it), under the temp folder.
    /// </summary>
    public class DiskCacheManagerClass : DiskCacheManager
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "SpeechMagicStandIn", "Profiles");

        public string[] QueryConTexts(string user, LanguageId languageId)
        {
            string folder = Path.Combine(Root, user ?? "");
            if (!Directory.Exists(folder)) return new string[0];
            return Directory.GetDirectories(folder).Select(Path.GetFileName)
                .Where(c => languageId == LanguageId.UNKNOWN || QueryConTextLanguage(c) == languageId).ToArray();
        }

        public LanguageId QueryConTextLanguage(string context)
        {
            foreach (string user in QueryAllUsers())
            {
                string file = Path.Combine(Root, user, context ?? "", "language");
                LanguageId languageId;
                if (File.Exists(file) && Enum.TryParse(File.ReadAllText(file).Trim(), out languageId)) return languageId;
            }
            return LanguageId.UNKNOWN;
        }

        public SInputChannel[] QueryInputChannels(string user, LanguageId languageId)
        {
            // Every user and language gets the same single broadband microphone channel in this
            // stub, since neither argument is read, whereas the SDK answers from the channels held
            // in the user's speech profiles.
            return new[] { new SInputChannel { bw = Bandwidth.BROAD, type = InputChannelId.MICROPHONE, res = Resolution.HIGH } };
        }

        public LanguageId[] QueryAllLanguages()
        {
            return QueryAllUsers().SelectMany(u => QueryConTexts(u, LanguageId.UNKNOWN)).Select(QueryConTextLanguage).Distinct().ToArray();
        }

        public string[] QueryAllUsers()
        {
            return Directory.Exists(Root) ? Directory.GetDirectories(Root).Select(Path.GetFileName).ToArray() : new string[0];
        }

        public void DeleteUserConTextData(string user, string context)
        {
            string folder = Path.Combine(Root, user ?? "", context ?? "");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        public void DeleteLanguageCompletely(LanguageId languageId, out string[] movedSoundFiles, out string[] movedUgiContexts)
        {
            foreach (string user in QueryAllUsers())
                foreach (string context in QueryConTexts(user, languageId)) DeleteUserConTextData(user, context);
            movedSoundFiles = new string[0];
            movedUgiContexts = new string[0];
        }

        public void DeleteUserCompletely(string user, out string[] movedUgiContexts, out SInputChannel[] inputChannelAlignmentNeeded)
        {
            string folder = Path.Combine(Root, user ?? "");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            movedUgiContexts = new string[0];
            inputChannelAlignmentNeeded = new SInputChannel[0];
        }
    }
}

namespace Philips.PSP.SmIaDocumentConverter
{
    using Philips.PSP.SmIa.Editor.TextInterface;

    public interface DocumentConverter
    {
        void ExportText(ITextDocument textDocument);
    }

    /// <summary>Exports the recognized text; the text already is in the Word document, so nothing is left to do.</summary>
    public class DocumentConverterClass : DocumentConverter
    {
        public void ExportText(ITextDocument textDocument) { }
    }
}

namespace Philips.PSP.SmIaOnlineSyncServer
{
    using Philips.PSP.SmIa;
    using Philips.PSP.SmIaDiskCacheManager;

    public interface IOnlineSyncServer
    {
        void Open();
        string[] QueryConTexts(string user, LanguageId languageId);
        LanguageId QueryConTextLanguage(string context);
    }

    /// <summary>The speech profile server: here the profiles of this workstation answer for it.</summary>
    public class OnlineSyncServer : IOnlineSyncServer
    {
        private readonly DiskCacheManagerClass profiles = new DiskCacheManagerClass();

        public void Open() { }
        public string[] QueryConTexts(string user, LanguageId languageId) { return profiles.QueryConTexts(user, languageId); }
        public LanguageId QueryConTextLanguage(string context) { return profiles.QueryConTextLanguage(context); }
    }
}

namespace Philips.PSP.SmIaOnlineSyncClient
{
    using Philips.PSP.SmIa;
    using Philips.PSP.SmIaOnlineSyncServer;

    public enum SyncDataType { Acoustic = 0, Linguistic = 1 }

    public struct SSyncInfo
    {
        public int statusFlags;
        public SyncDataType dataType;
    }

    /// <summary>The HL7 context observer of the Medcom integration: the context id synchronisation is done for.</summary>
    public abstract class AbstractMedcomHandler
    {
        public static readonly Hl7Observer hl7Observer = new Hl7Observer();
    }

    public class Hl7Observer
    {
        public int CurrentContextId { get; set; }
    }

    /// <summary>
    /// Keeps the workstation's speech profiles in step with the profile server. With the server answering
    /// from this workstation's own profiles everything is always up to date (status flag 1).
    /// </summary>
    public class OnlineSyncClient
    {
        private IOnlineSyncServer server;
        private readonly Dictionary<string, AdaptationType> adaptationData = new Dictionary<string, AdaptationType>();

        public void Open() { }

        public void Connect(IOnlineSyncServer syncServer) { server = syncServer; }

        public SSyncInfo[] GetSyncInfo(int contextId, string user, ref SInputChannel inputChannel, LanguageId languageId, string context, int reserved)
        {
            return new[] { new SSyncInfo { statusFlags = 1, dataType = SyncDataType.Acoustic }, new SSyncInfo { statusFlags = 1, dataType = SyncDataType.Linguistic } };
        }

        public void Synchronize(int contextId, string user, ref SInputChannel inputChannel, LanguageId languageId, string context, int reserved)
        {
            if (server == null) throw new System.Runtime.InteropServices.COMException("Not connected to the profile server.");
        }

        public void RegisterAdaptationData(string dictationName, AdaptationType type, string srrFile, string wavFile, string wordFile, object reserved)
        {
            adaptationData[dictationName] = type;
        }

        public void SynchronizeAdaptationData(string dictationName, int reserved)
        {
            adaptationData.Remove(dictationName);
        }

        public void DeleteAdaptationData(string dictationName)
        {
            adaptationData.Remove(dictationName);
        }
    }
}
