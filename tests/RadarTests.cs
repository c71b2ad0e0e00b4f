/*
 * Checks the radar control as Default.aspx hosts it: the iframe it writes, the same frame from
 * render2HTML, drawing in the browser, and a message shown in place of the frame for bad input.
 */
using System.Text.RegularExpressions;

public class RadarTests
{
    const string Example = "Default.aspx?width=400&height=300&maxvalue=100&pointername=a,b,c,d,e&pointergroup=A,B&pointervalue=1,2,300,4,5;5,4,3,2,1";
    /// <summary>
    /// The expected frame URL has percent-encoded commas and semicolons, and 300 is lowered to the
    /// maximum of 100.
    /// </summary>
    const string Src = "Common/UserControls/flotr/radar.aspx?width=400&height=300&maxvalue=100&pointername=a%2cb%2cc%2cd%2ce&pointergroup=A%2cB&pointervalue=1%2c2%2c100%2c4%2c5%3b5%2c4%2c3%2c2%2c1";

    [Fact]
    public void ControlFramesRadarPageWithClampedValues()
    {
        var frame = Regex.Match(Site.Get(Example), "<iframe id=\"radar1_radarFrame\"[^>]*>").Value;
        // Inside the tag's attribute, & appears as &amp;.
        Assert.Contains("src=\"" + Src.Replace("&", "&amp;") + "\"", frame);
        // Each frame dimension is 10 px more than the requested chart size: 400 gives 410 and 300
        // gives 310.
        Assert.Contains("width=\"410px\"", frame);
        Assert.Contains("height=\"310px\"", frame);
    }

    [Fact]
    public void Render2HtmlWritesTheSameFrame()
    {
        Assert.Contains("<iframe src='" + Src + "' style='padding:4px;width:410px;height:310px;'", Site.Get(Example));
    }

    [Fact]
    public void RadarPageDrawsInTheBrowser()
    {
        Assert.True(Site.Draws(Src));
    }

    [Theory]
    [InlineData("maxvalue=&pointername=a&pointergroup=A&pointervalue=1", "指標最大值不得為空")]
    [InlineData("maxvalue=10&pointername=a,&pointergroup=A&pointervalue=1,2", "第2個指標名稱不得為空")]
    [InlineData("maxvalue=10&pointername=a,b&pointergroup=A&pointervalue=1,x", "第1組第2個值須為數值")]
    [InlineData("maxvalue=10&pointername=a&pointergroup=A,B&pointervalue=1", "值組名稱數量與值組群組數量不合")]
    public void BadValuesShowTheirMessageAndNoFrame(string query, string message)
    {
        var page = Site.Get("Default.aspx?" + query);
        Assert.Contains("<span id=\"radar1_spanErr\">" + message, page);
        Assert.Contains("<span>" + message, page);
        Assert.DoesNotContain("<iframe", page);
    }

    [Fact]
    public void NullMsgReplacesTheMessages()
    {
        // A nullmsg replaces the built-in message, wrapped in line breaks.
        var page = Site.Get("Default.aspx?maxvalue=&nullmsg=No+data&pointername=a&pointergroup=A&pointervalue=1");
        Assert.Contains("<span id=\"radar1_spanErr\"><br/>No data<br/><br/></span>", page);
        Assert.Contains("<span><br/>No data<br/><br/></span>", page);
        Assert.DoesNotContain("不得為空", page);
    }
}
