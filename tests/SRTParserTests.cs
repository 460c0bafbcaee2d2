/*
 * Checks that the SRT parser reads each block's index, time range and text, and returns the block
 * covering a given second.
 */
using Xunit;

public class SRTParserTests
{
    [Fact]
    public void BlocksAreReadByIndexTimeAndTextAndHandedOutByTime()
    {
        var parser = new SRTParser(
            "\r\n7\r\n00:00:01,250 --> 00:00:03,000\r\nOne\r\ntwo\r\n\r\n" +
            "8\nnot a time\n00:01:02,500 --> 00:01:04,000\nLater\n\n" +
            "9\n00:01:10,000 --> 00:01:12,000\nLast");

        Assert.Same(SubtitleBlock.Blank, parser.GetForTime(0.5f));
        var first = parser.GetForTime(1.25f);
        // Text lines join with no separator, and Length is To minus From: 3.0 - 1.25 = 1.75.
        Assert.Equal((7, 1.25, 3.0, 1.75, "Onetwo"), (first.Index, first.From, first.To, first.Length, first.Text));

        var second = parser.GetForTime(63);
        // The stray line before the time line is skipped, and 00:01:02,500 becomes 62.5 seconds.
        Assert.Equal((8, 62.5, "Later"), (second.Index, second.From, second.Text));
        Assert.Same(SubtitleBlock.Blank, parser.GetForTime(65));
        Assert.Equal("Last", parser.GetForTime(71).Text);
        // After the last block ends at 72 seconds, lookups return null instead of Blank.
        Assert.Null(parser.GetForTime(80));
        Assert.Null(parser.GetForTime(81));
    }
}
