/*
 * Splits text into lowercase word tokens and then filters them for indexing. Tokenize keeps runs
 * of letters and digits together. Space, tab and newline end a token and are dropped, while every
 * other character becomes a token of its own. FilterTokens then removes tokens without any ASCII
 * letter or digit, stopwords, and tokens that are too short.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Jalrivio.BackBone.Search
{
    public class TextProcessor
    {
        // tokenize given string.
        public static string[] Tokenize(string input)
        {
            List<string> tokens = new List<string>();
            string currentToken = "";
            // For example, "Rock'n roll" yields "rock", "'", "n", "roll". A '\r' is not treated as
            // a space, so it becomes a token of its own.
            foreach (char c in input)
            {
                if (char.IsLetterOrDigit(c))
                {
                    // number or letter - add to current token.
                    currentToken += c;
                }
                else
                {
                    switch (c)
                    {
                        // spaces - add current token to tokens list 
                        // don't save the character.
                        case ' ': case '\t': case '\n':
                            {
                                if (currentToken != "") tokens.Add(currentToken.ToLower());
                                currentToken = "";
                            }
                            break;

                        // non-spaces - add current token to tokens list 
                        // and save the character in a different token.
                        default:
                            {
                                if (currentToken != "") tokens.Add(currentToken.ToLower());
                                tokens.Add(c.ToString());
                                currentToken = "";
                            }
                            break;
                    }
                }
            }
            // add last (pending) token.
            if (currentToken != "") tokens.Add(currentToken.ToLower());

            return tokens.ToArray();
        }

        public static string[] FilterTokens(string[] tokens, string[] stopwords, int minlength)
        {
            List<string> output = new List<string>();
            List<string> sw = new List<string>();
            if (stopwords != null) sw.AddRange(stopwords);
            // The pattern is not anchored, so a token passes if it contains at least one ASCII
            // letter or digit anywhere.
            Regex br = new Regex("[a-zA-Z0-9]");
            foreach (string s in tokens)
            {
                if (!br.IsMatch(s)) continue;
                // The token is lowercased before the lookup, so stopwords only match if they are
                // given in lowercase.
                if (sw.Contains(s.ToLower())) continue;
                // Length is counted in UTF-16 characters, and the tokens that pass keep their
                // case.
                if (s.Length < minlength) continue;
                output.Add(s);
            }
            return output.ToArray();
        }
    }
}
