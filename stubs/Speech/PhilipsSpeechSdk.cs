// SKELETON
namespace Philips.PSP.SmIa
{
    public partial interface ISession { }
    public partial class SessionClass : ISession { }
    public partial class DictationRecognizer { }
    public partial class SpellingRecognizer { }
    public partial interface IStandardDocument { }
    public enum Resolution { UNKNOWN = 0, HIGH = 1, ADVANCED = 2 }
    public enum LanguageId { UNKNOWN = 0 }
    public partial struct SInputChannel { }
    public enum InputChannelId { MICROPHONE = 0 }
    public enum Bandwidth { BROAD = 0 }
    public partial struct SSemanticAttribute { }
    public enum SessionState { NotConnected = 0, NoDictation = 1, Dictation = 2, Playback = 3, KeepingUp = 4 }
    public partial interface ICommandManipulation { }
    public enum GrammarQueryType { LOADED = 0, ACTIVE = 1 }
    public enum AudioError { AudioNoSignal = 1, AudioTooQuiet = 2, AudioBadSignal = 3, AudioLowSignalQuality = 4, AudioMulitpleErrors = 5 }
    public enum AdaptationType { Acoustic = 1, AcousticLinguistic = 2 }
}
namespace Philips.PSP.SmIa.Editor
{
    public partial interface IEditor { }
}
namespace Philips.PSP.SmIa.Editor.TextInterface
{
    public partial interface ITextDocument { }
    public partial interface IArea { }
    public partial interface IAreaCollection { }
    public partial interface IDeletionInfo { }
    public partial interface IJumpPointArea : IArea { }
    public partial interface ISplitInfo { }
    public enum AreaType { Text = 0, JumpPoint = 1 }
    public enum Direction { Forward = 0, Backward = 1 }
}
namespace Philips.PSP.SmIaCore { public partial class PhoneticTranscriberClass { } }
namespace Philips.PSP.SmIaDataSynchronization { internal static class NamespaceAnchor { } }
namespace Philips.PSP.SmIaDiskCacheManager { public partial class DiskCacheManagerClass { } }
namespace Philips.PSP.SmIaDocumentConverter { public partial class DocumentConverterClass { } }
namespace Philips.PSP.SmIaOnlineSyncClient { public partial class OnlineSyncClient { } }
namespace Philips.PSP.SmIaOnlineSyncServer
{
    public partial interface IOnlineSyncServer { }
    public partial class OnlineSyncServer : IOnlineSyncServer { }
}
