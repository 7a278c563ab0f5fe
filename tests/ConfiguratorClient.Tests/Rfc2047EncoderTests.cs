using System;
using System.Linq;
using System.Text;
using Autodesk.Intent.Apps.Utilities;
using Xunit;

namespace ConfiguratorClient.Tests
{
    public class Rfc2047EncoderTests
    {
        [Theory]
        [InlineData(null, 0)]
        [InlineData("Plain name.iam", 0)]
        [InlineData("Größe", 1)]
        [InlineData("Größe Größe Größ", 2)]                // 16 characters
        [InlineData("ÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄÄ", 2)] // 30 characters: no empty third word
        public void EncodesNonAsciiTextAsWordsOfFifteenCharacters(string text, int words)
        {
            string encoded = Rfc2047Encoder.Encode(text);

            if (words == 0)
            {
                Assert.Equal(text, encoded);
                return;
            }
            string[] parts = encoded.Split(' ');
            Assert.Equal(words, parts.Length);
            Assert.All(parts, p => Assert.Matches(@"^=\?UTF-8\?B\?[A-Za-z0-9+/=]+\?=$", p));
            string decoded = string.Concat(parts.Select(p => Encoding.UTF8.GetString(Convert.FromBase64String(p.Substring(10, p.Length - 12)))));
            Assert.Equal(text, decoded);
        }
    }
}
