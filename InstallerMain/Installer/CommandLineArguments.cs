using System.Collections.Generic;
using System.Text;

namespace ZenlaDex.PACS.Client.Installer
{
    /// <summary>
    /// The named arguments of a command line: "-name value" gives value, a "-name" (or "--name")
    /// followed by another name or by nothing gives "true". Double quotes group a value with
    /// spaces; backslashes are kept as they are, so "C:\Client\" stays a folder. Words before the
    /// first name (the program itself) are skipped.
    /// </summary>
    public class CommandLineArguments
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public CommandLineArguments(string commandLine)
        {
            string name = null;
            foreach (string word in Split(commandLine))
            {
                if (word.Length > 1 && word[0] == '-')
                {
                    name = word.TrimStart('-');
                    parameters[name] = "true";
                }
                else if (name != null)
                {
                    parameters[name] = word;
                    name = null;
                }
            }
        }

        /// <summary>
        /// The value of the named argument, or null when the command line doesn't have it.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return parameters.TryGetValue(name, out value) ? value : null;
            }
        }

        private static IEnumerable<string> Split(string commandLine)
        {
            var word = new StringBuilder();
            bool quoted = false;
            bool inWord = false;
            foreach (char c in commandLine)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    inWord = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (inWord)
                    {
                        yield return word.ToString();
                    }
                    word.Length = 0;
                    inWord = false;
                }
                else
                {
                    word.Append(c);
                    inWord = true;
                }
            }
            if (inWord)
            {
                yield return word.ToString();
            }
        }
    }
}
