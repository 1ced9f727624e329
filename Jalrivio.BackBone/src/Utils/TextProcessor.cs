/*
 * Splits a query-like string into tokens. Each of % = ; > < | is a token of its own, text in
 * double quotes becomes one token with \\ and \" unescaped, and the other runs of text are
 * trimmed. Empty tokens are removed, and this includes an empty quoted string. EscapeString
 * produces the quoted form that Tokenize reads back.
 */
using System;
using System.Collections.Generic;

namespace Jalrivio.BackBone.Utils
{
    public static class TextProcessor
    {
        // reads to the end of string "..." 
        // handles escapes  "\"
        private static string ReadEscapedString(string s, int pos, out int endpos)
        {
            string escapedString = "";
            bool special = false;
            while (pos < s.Length)
            {
                if (s[pos] == '\\' && special)
                {
                    escapedString += "\\";
                    special = false;
                }
                else if (s[pos] == '"' && special)
                {
                    escapedString += "\"";
                    special = false;
                }
                else if (special)
                {
                    // Only \\ and \" are accepted, so \n, for example, throws.
                    throw new Exception("Invalid escaped character: \"" + s[pos] + "\" in " + s);
                }
                // end of text string
                else if (s[pos] == '"')
                {
                    break;
                }
                // special character escape begin
                else if (s[pos] == '\\' && !special)
                {
                    special = true;
                }
                else
                {
                    escapedString += s[pos];
                }
                pos++;
            }
            // Reached when the string ends before any unescaped closing quote.
            if (pos >= s.Length)
                throw new Exception("unclosed escape string: " + s);

            endpos = pos;
            return escapedString;
        }

        public static string[] Tokenize(string s)
        {
            List<string> tokens = new List<string>();
            string currentToken = "";
            List<char> special = new List<char>(new char[] { '%', '=', ';', '"', '>', '<', '|' });
            // For example, name = "Bob \"B\"" ; year>2000 yields name, =, Bob "B", ;, year, >,
            // 2000.
            for (int i = 0; i < s.Length; i++)
            {
                if (special.Contains(s[i]))
                {
                    // begin escape string; text pending before the quote is a token of its own
                    if (s[i] == '\"')
                    {
                        if (currentToken != "")
                            tokens.Add(currentToken);
                        currentToken = "";
                        // The out argument moves i to the closing quote, and the loop's i++ then
                        // steps past it.
                        tokens.Add(ReadEscapedString(s, i + 1, out i));
                    }
                    else
                    {
                        // token ended
                        if (currentToken != "")
                            tokens.Add(currentToken);
                        tokens.Add(s[i].ToString());
                        currentToken = "";
                    }
                }
                else
                    currentToken += s[i];
            }
            if (currentToken != "")
                tokens.Add(currentToken);

            // trim
            for (int i = 0; i < tokens.Count; i++)
            {
                // Trimming applies to quoted tokens too, so " a " becomes a.
                tokens[i] = tokens[i].Trim();
            }
            // remove empty
            tokens.RemoveAll(delegate(string t) { return t == ""; });
            return tokens.ToArray();
        }

        public static string EscapeString(this string s)
        {
            // Backslashes are doubled before the quotes are escaped, so the backslashes added for
            // the quotes are not doubled again. For example, a"b\ becomes "a\"b\\".
            s = s.Replace(@"\", @"\\");
            s = s.Replace("\"", @"\""");
            return '"' + s + '"';
        }
    }
}
