using System;
using System.IO;
using System.Text;
using ZenlaDex.DocConverter;

// Hands a document (base64, as the report services send it) to the converter and prints the RTF it returns.
class Program
{
    static void Main(string[] args)
    {
        byte[] doc = args.Length > 0 ? File.ReadAllBytes(args[0]) : Encoding.ASCII.GetBytes(@"{\rtf1\ansi Findings: no acute abnormality.\par}");
        string rtf = new DocToRtfConverter().ConvertDocToRtf(Convert.ToBase64String(doc), Path.GetTempPath());
        Console.WriteLine("RTF ({0} chars): {1}", rtf.Length, rtf);
    }
}
