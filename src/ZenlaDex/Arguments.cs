using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace ZenlaDex
{
  /// <summary>
  /// Class to parse the command line used.
  /// </summary>
  public class Arguments
  {
    // Variables
    private StringDictionary Parameters;

    /// <summary>
    /// Initializes a new instance of the <see cref="Arguments"/> class.
    /// </summary>
    /// <param name="Args">The args.</param>
    public Arguments(string[] Args)
    {
      // StringDictionary keys are case-insensitive, so -Name and -name are the same switch.
      Parameters = new StringDictionary();
      // Splits off a leading -, -- or / and the first '=', or the first ':' of a switch name, so a
      // value such as "C:\x" given after a space stays whole. With at most 3 parts, "/k=a=b" gives
      // "", "k" and "a=b". Parts[1] is the name because Parts[0] is the empty text before the
      // prefix.
      Regex Spliter = new Regex(@"^-{1,2}|^/|=|(?<=^(?:-{1,2}|/)[^=:]*):", RegexOptions.IgnoreCase | RegexOptions.Compiled);
      // Strips one optional quote at each end; the two quotes need not match.
      Regex Remover = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
      string Parameter = null;
      string[] Parts;

      // Valid parameters forms:
      // {-,/,--}param{ ,=,:}((",')value(",'))
      // Examples: 
      // -param1 value1 --param2 /param3:"Test-:-work" 
      //   /param4=happy -param5 '--=nice=--'
      foreach (string Txt in Args)
      {
        // Look for new parameters (-,/ or --) and a
        // possible enclosed value (=,:)
        Parts = Spliter.Split(Txt, 3);

        switch (Parts.Length)
        {
          // Found a value (for the last parameter 
          // found (space separator))
          case 1:
            // Example: "-out" followed by "x.txt" sets out to x.txt.
            if (Parameter != null)
            {
              // The first value given for a name wins; later ones are dropped.
              if (!Parameters.ContainsKey(Parameter))
              {
                Parts[0] =
                    Remover.Replace(Parts[0], "$1");
                Parameters.Add(Parameter, Parts[0]);
              }
              Parameter = null;
            }
            // else Error: no parameter waiting for a value (skipped)
            break;

          // Found just a parameter
          case 2:
            // The last parameter is still waiting. 
            // With no value, set it to true.
            if (Parameter != null)
            {
              if (!Parameters.ContainsKey(Parameter))
                Parameters.Add(Parameter, "true");
            }
            Parameter = Parts[1];
            break;

          // Parameter with enclosed value
          case 3:
            // The last parameter is still waiting. 
            // With no value, set it to true.
            if (Parameter != null)
            {
              if (!Parameters.ContainsKey(Parameter))
                Parameters.Add(Parameter, "true");
            }

            Parameter = Parts[1];

            // Remove possible enclosing characters (",')
            if (!Parameters.ContainsKey(Parameter))
            {
              Parts[2] = Remover.Replace(Parts[2], "$1");
              Parameters.Add(Parameter, Parts[2]);
            }

            Parameter = null;
            break;
        }
      }
      // In case a parameter is still waiting
      if (Parameter != null)
      {
        if (!Parameters.ContainsKey(Parameter))
          Parameters.Add(Parameter, "true");
      }
    }

    /// <summary>
    /// Gets the <see cref="System.String"/> with the specified param.
    /// </summary>
    public string this[string Param]
    {
      get
      {
        // Returns null for a switch that was not given.
        return (Parameters[Param]);
      }
    }
  }
}
