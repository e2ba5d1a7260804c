// Stand-in for the ArabicSupport asset's ArabicFixer, written from Unicode's Arabic Presentation
// Forms-B: gives each letter its contextual form, joins lam and alef, and reverses the text so that
// a left-to-right label shows it right to left.
using System.Linq;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        /// <summary>
        /// Joining type of U+0621..U+064A: U joins to neither side, R only to the letter before it,
        /// D to both, space for the code points that are not letters. Forms-B lists each letter's
        /// forms in that order (1, 2 or 4 of them: isolated, final, initial, medial) from U+FE80.
        /// </summary>
        const string JoiningTypes = "URRRRDRDRDDDDDRRRRDDDDDDDD      DDDDDDDRRD";
        const string Alefs = "\u0622\u0623\u0625\u0627";

        static char Type(char letter)
        {
            return letter >= '\u0621' && letter <= '\u064A' ? JoiningTypes[letter - 0x621] : ' ';
        }

        static int IsolatedForm(char letter)
        {
            return 0xFE80 + JoiningTypes.Take(letter - 0x621).Sum(type => type == 'D' ? 4 : type == 'R' ? 2 : type == 'U' ? 1 : 0);
        }

        public static string Fix(string text)
        {
            if (!text.Any(letter => Type(letter) != ' '))
            {
                return text;
            }
            var _shaped = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char _letter = text[i];
                bool _joinsBefore = i > 0 && Type(text[i - 1]) == 'D' && "RD".Contains(Type(_letter));
                if (_letter == '\u0644' && i + 1 < text.Length && Alefs.Contains(text[i + 1]))
                {
                    _shaped.Append((char)(0xFEF5 + 2 * Alefs.IndexOf(text[++i]) + (_joinsBefore ? 1 : 0)));
                    continue;
                }
                bool _joinsAfter = Type(_letter) == 'D' && i + 1 < text.Length && "RD".Contains(Type(text[i + 1]));
                if (Type(_letter) == ' ')
                {
                    _shaped.Append(_letter);
                }
                else
                {
                    _shaped.Append((char)(IsolatedForm(_letter) + (_joinsAfter ? (_joinsBefore ? 3 : 2) : (_joinsBefore ? 1 : 0))));
                }
            }
            return new string(_shaped.ToString().Reverse().ToArray());
        }
    }
}
