using System;
using ZenlaDex.Licensing.DistributedLMServer.Core;

// Picks the text of one culture out of a localizable licence description.
class Program
{
    static void Main(string[] args)
    {
        string text = args.Length > 0 ? args[0] : "en-US,en-GB:Image viewer licence^de-DE:Bildbetrachter-Lizenz";
        string culture = args.Length > 1 ? args[1] : "de-DE";
        Console.WriteLine("{0}: {1}", culture, LicenseLocalizer.Localize(text, culture));
    }
}
