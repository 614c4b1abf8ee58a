// Stand-in for the COM Word-document converter (QUADRATMSDOCCONVERTERLib.MSDocConverter, a native COM server that
// turns a .doc file into RTF). That converter is not here: a file that is already RTF comes back as it is; any
// other file makes ConvertFile2Rtf throw NotSupportedException (DocToRtfConverter logs it and passes it on).
using System;
using System.IO;
using System.Text;

namespace QUADRATMSDOCCONVERTERLib
{
    public interface MSDocConverter
    {
        string ConvertFile2Rtf(string filePath);
    }

    public class MSDocConverterClass : MSDocConverter
    {
        public string ConvertFile2Rtf(string filePath)
        {
            string content = File.ReadAllText(filePath, Encoding.Default);
            if (content.StartsWith(@"{\rtf", StringComparison.Ordinal))
                return content;
            throw new NotSupportedException("The .doc converter is not available here");
        }
    }
}
