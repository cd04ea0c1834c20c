/*
 * Base of the JSON node model. Every member has a harmless default (no children, empty value), and
 * JSONClass, JSONArray, JSONData and JSONLazyCreator override what applies to them. The As
 * properties read and write Value as invariant-culture text. Parse builds a node tree from JSON
 * text and throws on malformed input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        /// <summary>
        /// The base returns null, so indexing twice into a node type that keeps this default throws
        /// a NullReferenceException.
        /// </summary>
        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// JSONArray replaces this with its own range check.
        /// </summary>
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        /// <summary>
        /// Unlike the other two overloads, this returns the node it was given rather than null.
        /// </summary>
        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        /// <summary>
        /// All the As properties go through Value, so on a node keeping this default they read 0,
        /// 0, 0 and false and drop their writes.
        /// </summary>
        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Indented form; nodes that do not override it print as ToString().
        /// </summary>
        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        /// <summary>
        /// Text that is not a whole number reads as 0.
        /// </summary>
        public virtual int AsInt
        {
            get
            {
                int v;
                // Integer style allows surrounding whitespace and a sign but no point or exponent:
                // "42" gives 42, while "4.2", "1e3" and an overflowing "9999999999" give 0.
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual float AsFloat
        {
            get
            {
                float v;
                // Float style takes a sign, a decimal point and an exponent, so "1e3" reads 1000.
                if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0f;
            }
            // Invariant text stores 1.5f as "1.5" whatever the locale.
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual double AsDouble
        {
            get
            {
                double v;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0.0;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Reads "true" or "false" in any case; anything else reads as false.
        /// </summary>
        public virtual bool AsBool
        {
            get
            {
                bool v;
                if (bool.TryParse(Value, out v))
                    return v;
                return false;
            }
            // Always writes lower case, which JSON true and false need.
            set { Value = value ? "true" : "false"; }
        }

        /// <summary>
        /// Escapes text for a JSON string literal, without the quotes. Other control characters
        /// become \uXXXX, and null gives "".
        /// </summary>
        public static string Escape(string aText)
        {
            if (aText == null)
                return "";

            StringBuilder sb = new StringBuilder(aText.Length);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Objects become JSONClass, arrays JSONArray, and strings, numbers, true and false become
        /// JSONData holding their text (a number keeps its text as written). null becomes a JSONData
        /// holding "null". Anything malformed, including text after the value, throws an Exception
        /// that gives the position.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
                throw new Exception("JSON parse error: text is null");

            // pos is one cursor passed by reference through every helper, and each helper leaves
            // it just past what it consumed.
            int pos = 0;
            JSONNode result = ParseValue(aJSON, ref pos);
            SkipWhitespace(aJSON, ref pos);
            // Trailing whitespace is allowed and nothing else: "[1] " parses, while "1 2" throws
            // at position 2.
            if (pos < aJSON.Length)
                throw ParseError(aJSON, pos, "unexpected text after the value");
            return result;
        }

        private static Exception ParseError(string aJSON, int pos, string message)
        {
            // Positions count chars from 0; at the end, the message names the end of text instead
            // of a char.
            if (pos >= aJSON.Length)
                return new Exception("JSON parse error at " + pos + ": " + message + " (end of text)");
            return new Exception("JSON parse error at " + pos + ": " + message + " (found '" + aJSON[pos] + "')");
        }

        private static void SkipWhitespace(string aJSON, ref int pos)
        {
            // Only space, tab, newline and carriage return are skipped, so a form feed between
            // tokens fails as an unexpected char.
            while (pos < aJSON.Length && (aJSON[pos] == ' ' || aJSON[pos] == '\t' || aJSON[pos] == '\n' || aJSON[pos] == '\r'))
                pos++;
        }

        private static JSONNode ParseValue(string aJSON, ref int pos)
        {
            SkipWhitespace(aJSON, ref pos);
            // Empty or all-whitespace text fails here.
            if (pos >= aJSON.Length)
                throw ParseError(aJSON, pos, "value expected");

            char c = aJSON[pos];
            if (c == '{')
                return ParseObject(aJSON, ref pos);
            if (c == '[')
                return ParseArray(aJSON, ref pos);
            if (c == '"')
                return new JSONData(ParseString(aJSON, ref pos));
            // A leading '+' or '.' starts no number and falls through to value expected.
            if (c == '-' || (c >= '0' && c <= '9'))
                return new JSONData(ParseNumber(aJSON, ref pos));
            // Words match case-sensitively with no check of what follows: "True" fails, while
            // "truex" reads true and the x then fails in the caller.
            if (ParseWord(aJSON, ref pos, "true"))
                return new JSONData("true");
            if (ParseWord(aJSON, ref pos, "false"))
                return new JSONData("false");
            if (ParseWord(aJSON, ref pos, "null"))
                return new JSONData("null");
            throw ParseError(aJSON, pos, "value expected");
        }

        private static bool ParseWord(string aJSON, ref int pos, string word)
        {
            // CompareOrdinal compares at most word.Length chars, and shorter remaining text
            // compares unequal, so "tru" at the end returns false instead of throwing.
            if (string.CompareOrdinal(aJSON, pos, word, 0, word.Length) != 0)
                return false;
            pos += word.Length;
            return true;
        }

        private static JSONNode ParseObject(string aJSON, ref int pos)
        {
            JSONClass obj = new JSONClass();
            // The caller has already seen '{' at pos.
            pos++; // '{'
            SkipWhitespace(aJSON, ref pos);
            // Only a brace right after '{' gives an empty object; "{,}" fails as key string
            // expected.
            if (pos < aJSON.Length && aJSON[pos] == '}')
            {
                pos++;
                return obj;
            }

            while (true)
            {
                SkipWhitespace(aJSON, ref pos);
                // A trailing comma, as in {"a":1,}, fails here on the '}'.
                if (pos >= aJSON.Length || aJSON[pos] != '"')
                    throw ParseError(aJSON, pos, "key string expected");
                string key = ParseString(aJSON, ref pos);

                SkipWhitespace(aJSON, ref pos);
                if (pos >= aJSON.Length || aJSON[pos] != ':')
                    throw ParseError(aJSON, pos, "':' expected");
                pos++;

                // The indexer keeps an empty key as it is; a repeated key keeps the last value.
                obj[key] = ParseValue(aJSON, ref pos);

                SkipWhitespace(aJSON, ref pos);
                if (pos >= aJSON.Length)
                    throw ParseError(aJSON, pos, "',' or '}' expected");
                if (aJSON[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (aJSON[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                throw ParseError(aJSON, pos, "',' or '}' expected");
            }
        }

        private static JSONNode ParseArray(string aJSON, ref int pos)
        {
            JSONArray arr = new JSONArray();
            pos++; // '['
            SkipWhitespace(aJSON, ref pos);
            // "[]" is empty, while "[1,]" fails in ParseValue with value expected on the ']'.
            if (pos < aJSON.Length && aJSON[pos] == ']')
            {
                pos++;
                return arr;
            }

            while (true)
            {
                // JSONArray.Add ignores the null key and appends, keeping source order.
                arr.Add(null, ParseValue(aJSON, ref pos));

                SkipWhitespace(aJSON, ref pos);
                if (pos >= aJSON.Length)
                    throw ParseError(aJSON, pos, "',' or ']' expected");
                if (aJSON[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (aJSON[pos] == ']')
                {
                    pos++;
                    return arr;
                }
                throw ParseError(aJSON, pos, "',' or ']' expected");
            }
        }

        /// <summary>
        /// Starts on the opening quote and ends past the closing one. Raw control characters
        /// inside the string are an error, as in JSON.
        /// </summary>
        private static string ParseString(string aJSON, ref int pos)
        {
            StringBuilder sb = new StringBuilder();
            pos++; // '"'
            while (true)
            {
                if (pos >= aJSON.Length)
                    throw ParseError(aJSON, pos, "unterminated string");

                // pos moves past each char as it is read, so errors about that char report pos -
                // 1.
                char c = aJSON[pos++];
                if (c == '"')
                    return sb.ToString();
                // A raw newline or tab between quotes throws; it must be written as \n or \t.
                if (c < ' ')
                    throw ParseError(aJSON, pos - 1, "control character in string");
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }

                if (pos >= aJSON.Length)
                    throw ParseError(aJSON, pos, "unterminated string");
                char e = aJSON[pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > aJSON.Length
                            || !int.TryParse(aJSON.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            throw ParseError(aJSON, pos, "four hex digits expected after \\u");
                        sb.Append((char)code);
                        pos += 4;
                        break;
                    default:
                        // Any other char after a backslash, such as x, throws at that char.
                        throw ParseError(aJSON, pos - 1, "unknown escape");
                }
            }
        }

        /// <summary>
        /// Checks the JSON number form (-, integer part without leading zeros, optional fraction
        /// and exponent) and returns the text unchanged.
        /// </summary>
        private static string ParseNumber(string aJSON, ref int pos)
        {
            int start = pos;
            // ParseValue has checked that pos holds '-' or a digit.
            if (aJSON[pos] == '-')
                pos++;

            // A leading 0 stands alone: in "012" the number ends after the 0 and the 1 then fails
            // in the caller; a lone "-" throws digit expected.
            if (pos < aJSON.Length && aJSON[pos] == '0')
                pos++;
            else if (!SkipDigits(aJSON, ref pos))
                throw ParseError(aJSON, pos, "digit expected");

            // A point needs at least one digit after it, so "1." and "1.e5" throw.
            if (pos < aJSON.Length && aJSON[pos] == '.')
            {
                pos++;
                if (!SkipDigits(aJSON, ref pos))
                    throw ParseError(aJSON, pos, "digit expected after '.'");
            }

            // The exponent takes e or E and an optional sign, then requires digits: "1e" and "1e+"
            // throw.
            if (pos < aJSON.Length && (aJSON[pos] == 'e' || aJSON[pos] == 'E'))
            {
                pos++;
                if (pos < aJSON.Length && (aJSON[pos] == '+' || aJSON[pos] == '-'))
                    pos++;
                if (!SkipDigits(aJSON, ref pos))
                    throw ParseError(aJSON, pos, "digit expected in exponent");
            }

            // The text is returned as written, for example "-1.5E+3", and is converted only later
            // by AsInt, AsFloat or AsDouble.
            return aJSON.Substring(start, pos - start);
        }

        private static bool SkipDigits(string aJSON, ref int pos)
        {
            int start = pos;
            while (pos < aJSON.Length && aJSON[pos] >= '0' && aJSON[pos] <= '9')
                pos++;
            // True when at least one digit was consumed.
            return pos > start;
        }
    }
}
