using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace CsvUserImport.ResourceObjects
{
    /// <summary>
    /// Parses switches given as -name, --name or /name, followed either by a space and a value or
    /// by = or : and a value inside the same argument.
    /// </summary>
    public class Arguments
    {
        // Variabeln
        private StringDictionary Parameters;

        
        // Konstruktor
        public Arguments(string[] Args)
        {
            Parameters = new StringDictionary();
            // Splitting into at most 3 parts keeps any later = or : as part of the value, so
            // /param3:"Test-:-work" keeps its inner characters.
            Regex Spliter = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase | RegexOptions.Compiled);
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
                // possible enclosed value (=,:); an argument without
                // a leading -,/ or -- is a value and is not split
                Parts = Txt.StartsWith('-') || Txt.StartsWith('/') ? Spliter.Split(Txt, 3) : new string[] { Txt };
                switch (Parts.Length)
                {
                    // Found a value (for the last parameter 
                    // found (space separator))
                    case 1:
                        if (Parameter != null)
                        {
                            // The first occurrence of a parameter wins; later values for the same
                            // name are dropped.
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
                        // The value may come in the next argument, so the name is held until a
                        // value or another switch arrives.
                        Parameter = Parts[1];
                        break;

                    // Parameter with enclosed value
                    case 3:
                        // The last parameter is still waiting. 
                        // With no value, set it to true.
                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter)) Parameters.Add(Parameter, "true");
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
                // A trailing switch with no value is stored as the string "true".
                if (!Parameters.ContainsKey(Parameter))
                    Parameters.Add(Parameter, "true");
            }
        }

        // Indexer name of parameter
        public string this[string Param]
        {
            get
            {
                return (Parameters[Param]);
            }
        }

        // Indexer name of parameter
        public string this[string Param, bool onlyValues]
        {
            get
            {
                // With onlyValues, a bare switch stored as "true" reads as null, so it cannot be
                // mistaken for a real value. A literal value "true" is also returned as null.
                if (!onlyValues)
                    return (this[Param]);
                else
                {
                    string tmp = Parameters[Param];
                    if (tmp == "true")
                        return null;
                    else return tmp;
                }

            }
        }
    }
}
