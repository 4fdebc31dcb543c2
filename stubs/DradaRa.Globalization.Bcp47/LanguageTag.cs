// Stand-in for the maker's LanguageTag package, which no registry serves: only the members that
// the library calls, parsing well-formed BCP 47 tags and giving them in canonical case.
using System;
using System.Linq;

namespace DradaRa.Globalization.Bcp47
{
    /// <summary>
    /// A well-formed BCP 47 language tag such as en, en-US, zh-Hant-TW or sr-Latn-RS.
    /// </summary>
    public struct LanguageTag
    {
        private readonly string _tag;

        private LanguageTag(string tag)
        {
            _tag = tag;
        }

        /// <summary>
        /// Returns the tag in canonical case, or null when the text is no well-formed tag: a
        /// language subtag of 2-3 or 5-8 letters, then subtags of 1-8 letters or digits.
        /// </summary>
        public static LanguageTag? TryParse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            var subtags = text.Split('-');
            var language = subtags[0];
            if (language.Length < 2 || language.Length > 8 || language.Length == 4 || !language.All(isAsciiLetter))
            {
                return null;
            }

            if (subtags.Skip(1).Any(s => s.Length < 1 || s.Length > 8 || !s.All(c => isAsciiLetter(c) || (c >= '0' && c <= '9'))))
            {
                return null;
            }

            // Script and region case applies only before the first singleton (an extension or
            // private use part); everything else is lower case.
            var canonical = subtags.Select(s => s.ToLowerInvariant()).ToArray();
            for (var i = 1; i < canonical.Length && canonical[i].Length > 1; i++)
            {
                if (canonical[i].Length == 4 && canonical[i].All(isAsciiLetter))
                {
                    canonical[i] = char.ToUpperInvariant(canonical[i][0]) + canonical[i].Substring(1);
                }
                else if (canonical[i].Length == 2 && canonical[i].All(isAsciiLetter))
                {
                    canonical[i] = canonical[i].ToUpperInvariant();
                }
            }

            return new LanguageTag(string.Join("-", canonical));
        }

        public override string ToString()
        {
            return _tag ?? string.Empty;
        }

        private static bool isAsciiLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }
}
