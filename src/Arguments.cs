/*
 * Parses command-line tokens into a lookup of switch names to values. A switch is written as
 * -name, --name or /name, and its value comes either as the next token or joined to it with = or
 * :. A switch name is held as pending until a value or another switch arrives. A switch left
 * without a value is stored as "true", only the first occurrence of each name is kept, and lookups
 * of absent names yield null.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

namespace GetWeatherChangeSplash
{
    class Arguments
    {
        private StringDictionary Parameters;
        public Arguments(string[] Args)
        {
            Parameters = new StringDictionary();
            // The split limit of 3 keeps any later separators inside the value: "/s:C:\img.png"
            // gives "", "s" and "C:\img.png", while "-i" alone gives "" and "i".
            Regex Spliter = new Regex(@"^-{1,2}|^/|=|:",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // Strips one optional quote at each end, so "'abc'" becomes abc.
            Regex Remover = new Regex(@"^['""]?(.*?)['""]?$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            string Parameter = null;
            string[] Parts;

            foreach (string Element in Args)
            {
                Parts = Element.StartsWith("-") || Element.StartsWith("/")
                    ? Spliter.Split(Element, 3) : new string[] { Element };

                switch (Parts.Length)
                {
                    // A token that is not a switch counts as a value only when a switch is
                    // pending; otherwise it is dropped.
                    case 1:

                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter))
                            {
                                Parts[0] =
                                    Remover.Replace(Parts[0], "$1");
                                
                                Parameters.Add(Parameter, Parts[0]);
                            }
                            Parameter = null;
                        }
                        break;

                    // A bare switch: any switch still pending got no value, so it becomes "true"
                    // before this one starts waiting for its own value.
                    case 2:

                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter))
                                Parameters.Add(Parameter, "true");
                        }

                        Parameter = Parts[1];
                        break;

                    // Switch and value in one token, so the value is stored at once and nothing
                    // stays pending.
                    case 3:

                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter))
                                Parameters.Add(Parameter, "true");
                        }

                        Parameter = Parts[1];

                        if (!Parameters.ContainsKey(Parameter))
                        {
                            Parts[2] = Remover.Replace(Parts[2], "$1");
                            Parameters.Add(Parameter, Parts[2]);
                        }

                        Parameter = null;
                        break;
                }
            }

            // A switch given as the last token gets "true".
            if (Parameter != null)
            {
                if (!Parameters.ContainsKey(Parameter))
                    Parameters.Add(Parameter, "true");
            }
        }


        /// <summary>
        /// StringDictionary keys compare without case, so "-L" and "-l" answer the same lookup.
        /// </summary>
        public string this[string Param]
        {
            get
            {
                return (Parameters[Param]);
            }
        }

    }
}
