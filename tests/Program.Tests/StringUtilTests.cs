/*
 * Tests StringUtil's clean-up of Korean article text: trimming, removing img tags and emoticons,
 * shortening to MAX_ARTICLE_LENGTH and rejoining lines broken inside a sentence.
 */
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The clean-up rules that every article text from the servers goes through
    /// (Article, SearchGroupType).
    /// </summary>
    public class StringUtilTests
    {
        [Fact]
        public void TrimAndRemoveRules_KeepTheText()
        {
            // Ideographic spaces, no-break spaces and tabs are trimmed from each line. The line
            // break between the lines stays, and the trailing one is removed.
            Assert.Equal("제목\r\n본문", StringUtil.StringTrimEx(" \u3000제목\u00A0 \r\n  본문 \t\n"));
            Assert.Equal("", StringUtil.StringTrimEx(null));
            Assert.Equal("앞뒤끝<b>굵게</b>", StringUtil.RemoveHtmlImgTag("앞<IMG src=\"a.jpg\">뒤<img\nsrc='b'/>끝<b>굵게</b>"));
            // Only marks with two or more underscores are removed, so ^_^ stays.
            Assert.Equal("웃음과 긴 웃음 그리고 ^_^", StringUtil.RemoveSmileMark("웃음^__^과 긴 웃음^__________^ 그리고 ^_^"));
        }

        [Fact]
        public void LongArticleShorten_CutsOnlyLongTextsAndNeverInsideATag()
        {
            Assert.Equal("짧은 글", StringUtil.LongArticleShorten("짧은 글"));

            // The span starts three characters before the limit, so a cut at the limit would fall
            // inside it. Instead, the whole tag and everything after it are dropped.
            string text = new string('가', StringUtil.MAX_ARTICLE_LENGTH - 3) + "<span>끝</span>";
            string result = StringUtil.LongArticleShorten(text);
            Assert.Equal(new string('가', StringUtil.MAX_ARTICLE_LENGTH - 3), result);
        }

        [Theory]
        [InlineData("첫 문장이\r\n둘로 나뉘었다.\r\n다음 문장.", "첫 문장이 둘로 나뉘었다.\n다음 문장.")]
        [InlineData("문단 하나.\n\n\n문단\n둘.", "문단 하나.\n\n문단 둘.")]
        [InlineData("\"인용문\"\n(사진)\n기자", "\"인용문\"\n(사진)\n기자")]
        public void LineArrange_JoinsLinesInsideSentences(string text, string expected)
        {
            Assert.Equal(expected, StringUtil.LineArrange(text));
        }
    }
}
