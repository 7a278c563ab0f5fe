using System;
using System.Linq;
using System.Text;

/// <summary>
/// This class contains methods used for encoding strings that may contain non-ascii characters 
/// as RFC 2047 encoded words.
/// </summary>
namespace Autodesk.Intent.Apps.Utilities
{
    public static class Rfc2047Encoder
    {


        // The maximum number of characters per encoded word.
        private const int EncodedWordMaxLength = 15;


        /// <summary>
        /// Determines whether the subject requires encoding.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns><c>true</c> if the specified s requires encoding; otherwise, <c>false</c>.</returns>
        public static bool RequiresEncoding(string s)
        {
            // Null needs no encoding, so Encode returns null unchanged.
            if (s == null)
            {
                return false;
            }

            // Compares UTF-16 code units, so any character outside ASCII forces encoding.
            return s.Any(c => c > 127);
        }

        /// <summary>
        /// Encodes the specified strings containing non-ascii characters.
        /// </summary>
        /// <param name="s">The string to encode.</param>
        /// <returns></returns>
        public static string Encode(string s)
        {
            // If no encoding is necessary, return the original string.
            if (!RequiresEncoding(s))
            {
                return s;
            }

            // Encoded words cannot be more than the maximum length.
            int requiredLines = s.Length / EncodedWordMaxLength + 1;

            // Strings that fit in a single encoded value don't require separators and should not add extra whitespace.
            if (requiredLines == 1)
            {
                return EncodeSubstring(s);
            }

            int charsConsumed = 0;
            int charsRemaining = s.Length;

            StringBuilder encoded = new StringBuilder();

            // A word shortened to keep a surrogate pair whole can leave a little over for one more
            // word.
            for (int i = 0; i < requiredLines || charsRemaining > 0; i++)
            {
                // requiredLines overcounts when the length is an exact multiple of the word size.
                // For example, 30 characters gives 3, so the third pass finds nothing left and
                // stops here rather than emitting an empty word.
                if (charsRemaining <= 0)
                {
                    break;
                }

                if (i > 0)
                {
                    // Decoders drop whitespace between adjacent encoded words, so the space
                    // separates words without adding text.
                    encoded.Append(" ");
                }

                // Each word takes up to 15 input characters, not 15 encoded characters. A
                // 20-character string gives words of 15 and 5.
                int charsInSubstring = Math.Min(EncodedWordMaxLength, charsRemaining);
                // A surrogate pair is never split between two words.
                if (charsInSubstring < charsRemaining && char.IsHighSurrogate(s[charsConsumed + charsInSubstring - 1]))
                {
                    charsInSubstring--;
                }
                string encodedSubstring = EncodeSubstring(s.Substring(charsConsumed, charsInSubstring));
                encoded.Append(encodedSubstring);

                charsConsumed += charsInSubstring;
                charsRemaining -= charsInSubstring;
            }

            return encoded.ToString();
        }



        /// <summary>
        /// Encodes the substring.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        private static string EncodeSubstring(string s)
        {
            // "B" marks Base64 of the UTF-8 bytes.
            return "=?UTF-8?B?" + Base64Encode(s) + "?=";
        }

        /// <summary>
        /// Base64s the encode.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        private static string Base64Encode(string s)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s));
        }
    }

}
