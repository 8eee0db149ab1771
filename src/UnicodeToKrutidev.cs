using System.Collections.Generic;
using System.Text;

/// <summary>
/// Converts Devanagari Unicode text to the legacy encoding of the Kruti Dev 010 display font.
/// Two reorderings come first (the font draws glyphs left to right): a reph (र् before a
/// consonant) moves after its syllable and its matras, where the font draws it as "Z"; the short
/// i matra moves before its consonant cluster. Then the text is mapped by the table, longest match
/// first.
/// </summary>
public class UnicodeToKrutidev
{
    const char Halant = '\u094D';
    const char Nukta = '\u093C';
    const char IMatra = '\u093F';
    const char Ra = '\u0930';
    // Stands for a moved reph until the table turns it into "Z".
    const char Reph = '\uE000';

    static readonly string[] pairs =
    {
        // conjuncts and special forms
        "क्ष्", "{", "क्ष", "{k", "त्र्", "=", "त्र", "=k", "ज्ञ", "K", "श्र", "J",
        "त्त्", "Ù", "त्त", "Ùk", "द्द", "í", "द्ध", ")", "द्य", "|", "द्व", "}",
        "क्र", "Ø", "फ्र", "Ý", "द्र", "æ", "प्र", "ç", "्र", "z", "रु", "#", "रू", ":",
        // vowels
        "अ", "v", "आ", "vk", "इ", "b", "ई", "bZ", "उ", "m", "ऊ", "Å", "ऋ", "_",
        "ए", ",", "ऐ", ",s", "ओ", "vks", "औ", "vkS", "ऑ", "v‚",
        // consonants: full form, then half form (consonant + halant) where the font has one
        "क", "d", "क्", "D", "ख", "[k", "ख्", "[", "ग", "x", "ग्", "X", "घ", "?k", "घ्", "?",
        "ङ", "³", "च", "p", "च्", "P", "छ", "N", "ज", "t", "ज्", "T", "झ", ">", "झ्", "÷", "ञ", "¥",
        "ट", "V", "ठ", "B", "ड", "M", "ढ", "<", "ण", ".k", "ण्", ".",
        "त", "r", "त्", "R", "थ", "Fk", "थ्", "F", "द", "n", "ध", "/k", "ध्", "/", "न", "u", "न्", "U",
        "प", "i", "प्", "I", "फ", "Q", "फ्", "¶", "ब", "c", "ब्", "C", "भ", "Hk", "भ्", "H",
        "म", "e", "म्", "E", "य", ";", "य्", "¸", "र", "j", "ल", "y", "ल्", "Y", "ळ", "G",
        "व", "o", "व्", "O", "श", "'k", "श्", "'", "ष", "\"k", "ष्", "\"", "स", "l", "स्", "L",
        "ह", "g", "ह्", "º",
        // matras and signs
        "ा", "k", "ि", "f", "ी", "h", "ु", "q", "ू", "w", "ृ", "`", "े", "s", "ै", "S",
        "ो", "ks", "ौ", "kS", "ॅ", "W", "ॉ", "‚", "ं", "a", "ँ", "¡", "ः", "%",
        "्", "~", "़", "+", "ऽ", "·", "\uE000", "Z",
        // digits and punctuation (the font uses the ASCII slots for letters)
        "०", "å", "१", "ƒ", "२", "„", "३", "…", "४", "†", "५", "‡", "६", "ˆ", "७", "‰", "८", "Š", "९", "‹",
        "।", "A", "॥", "AA", "?", "\\", "-", "&", ",", "]", ".", "-", "(", "¼", ")", "½",
    };

    static Dictionary<string, string> table;

    public static string UnicodeToKrutiDev(string text)
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                table[pairs[i]] = pairs[i + 1];
            }
        }
        List<char> chars = Decompose(text);
        MoveReph(chars);
        MoveIMatra(chars);
        return Map(chars);
    }

    static bool IsConsonant(char c)
    {
        return c >= '\u0915' && c <= '\u0939';
    }

    static bool IsMatraOrSign(char c)
    {
        return (c >= '\u093E' && c <= '\u094C') || (c >= '\u0901' && c <= '\u0903') || c == Nukta;
    }

    /// <summary>
    /// Precomposed nukta letters become letter + nukta; a nukta goes after a following halant so
    /// the half form is found (ज़् gives "T+").
    /// </summary>
    static List<char> Decompose(string text)
    {
        const string nuktaBases = "\u0915\u0916\u0917\u091C\u0921\u0922\u092B\u092F";
        List<char> chars = new List<char>();
        foreach (char c in text)
        {
            if (c >= '\u0958' && c <= '\u095F')
            {
                chars.Add(nuktaBases[c - '\u0958']);
                chars.Add(Nukta);
            }
            else
            {
                chars.Add(c);
            }
        }
        for (int i = 0; i + 1 < chars.Count; i++)
        {
            if (chars[i] == Nukta && chars[i + 1] == Halant)
            {
                chars[i] = Halant;
                chars[i + 1] = Nukta;
            }
        }
        return chars;
    }

    /// <summary>
    /// र् before a consonant goes after that consonant's cluster and matras as a reph mark.
    /// </summary>
    static void MoveReph(List<char> chars)
    {
        for (int i = 0; i + 2 < chars.Count; i++)
        {
            if (chars[i] != Ra || chars[i + 1] != Halant || !IsConsonant(chars[i + 2]))
            {
                continue;
            }
            int end = i + 3;
            while (end < chars.Count)
            {
                if (chars[end] == Nukta)
                {
                    end++;
                }
                else if (chars[end] == Halant && end + 1 < chars.Count && IsConsonant(chars[end + 1]))
                {
                    end += 2;
                }
                else
                {
                    break;
                }
            }
            while (end < chars.Count && IsMatraOrSign(chars[end]))
            {
                end++;
            }
            chars.RemoveRange(i, 2);
            chars.Insert(end - 2, Reph);
            i = end - 2;
        }
    }

    /// <summary>
    /// ि goes before its consonant and every consonant joined to it by a halant.
    /// </summary>
    static void MoveIMatra(List<char> chars)
    {
        for (int i = 1; i < chars.Count; i++)
        {
            if (chars[i] != IMatra)
            {
                continue;
            }
            int start = i - 1;
            if (chars[start] == Nukta && start > 0)
            {
                start--;
            }
            if (!IsConsonant(chars[start]))
            {
                continue;
            }
            while (start >= 2)
            {
                int j = start - 1;
                if (chars[j] == Nukta)
                {
                    j--;
                }
                if (j >= 1 && chars[j] == Halant && IsConsonant(chars[j - 1]))
                {
                    start = j - 1;
                }
                else
                {
                    break;
                }
            }
            chars.RemoveAt(i);
            chars.Insert(start, IMatra);
        }
    }

    static string Map(List<char> chars)
    {
        string text = new string(chars.ToArray());
        StringBuilder result = new StringBuilder();
        int i = 0;
        while (i < text.Length)
        {
            int length = System.Math.Min(4, text.Length - i);
            string value = null;
            for (; length > 0; length--)
            {
                string key = text.Substring(i, length);
                // A half form before र is the full form plus the rakar sign (ग्र gives "xz").
                bool beforeRakar = length == 2 && key[1] == Halant && i + 2 < text.Length && text[i + 2] == Ra;
                if (!beforeRakar && table.TryGetValue(key, out value))
                {
                    break;
                }
                value = null;
            }
            if (value == null)
            {
                result.Append(text[i]);
                i++;
            }
            else
            {
                result.Append(value);
                i += length;
            }
        }
        return result.ToString();
    }
}
