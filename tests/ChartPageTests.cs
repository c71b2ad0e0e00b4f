/*
 * Checks the chart pages over HTTP against the running site. Markup checks use Site.Flat, so the
 * expected strings carry no spaces. Further tests confirm that the bar and pie pages draw in
 * headless Chromium, that every script and stylesheet each page links answers 200, that a
 * non-numeric width becomes null in the style, that long bar name lists get thinned labels, and
 * that non-numeric values and quotes are made safe.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

public class ChartPageTests
{
    /// <summary>
    /// Base queries; each test appends the chart parameters after them.
    /// </summary>
    const string Bar = "Common/UserControls/flotr/bar.aspx?width=400&height=300";
    const string Pie = "Common/UserControls/flotr/pie.aspx?width=400&height=300";

    [Fact]
    public void BarWritesOneSeriesPerGroupWithTicksAndMax()
    {
        var page = Site.Flat(Bar + "&maxvalue=100&pointername=Jan,Feb,Mar&pointergroup=A,B&pointervalue=10,20,30;5,6,7");
        Assert.Contains("s1={label:'A',data:[[0,10],[1,20],[2,30]]}", page);
        Assert.Contains("s2={label:'B',data:[[0,5],[1,6],[2,7]]}", page);
        Assert.Contains("Flotr.draw($('divContainer'),[s1,s2],", page);
        Assert.Contains("max:100}", page);
        Assert.Contains("ticks:[[0,'Jan'],[1,'Feb'],[2,'Mar']]", page);
    }

    [Fact]
    public void PieWritesOneNameValuePairPerValue()
    {
        var page = Site.Flat(Pie + "&pointername=Tea,Coffee,Water&pointervalue=30,50,20");
        Assert.Contains("$.jqplot('divContainer',[[['Tea',30],['Coffee',50],['Water',20]]]", page);
    }

    [Theory]
    [InlineData(Bar + "&maxvalue=100&pointername=Jan,Feb,Mar&pointergroup=A,B&pointervalue=10,20,30;5,6,7")]
    [InlineData(Pie + "&pointername=Tea,Coffee,Water&pointervalue=30,50,20")]
    public void PageDrawsItsChartInTheBrowser(string path)
    {
        Assert.True(Site.Draws(path));
    }

    [Theory]
    [InlineData(Bar + "&maxvalue=10&pointername=a&pointergroup=g&pointervalue=1")]
    [InlineData(Pie + "&pointername=a&pointervalue=1")]
    [InlineData("Common/UserControls/flotr/radar.aspx?width=400&height=300&maxvalue=10&pointername=a&pointergroup=g&pointervalue=1")]
    public void EveryScriptAndStylesheetIsServed(string path)
    {
        var page = new Uri(Site.Root, path);
        // Collects the src and href of every script and link tag. Each link is then resolved
        // against the page URL, so relative paths resolve as a browser would resolve them.
        var links = Regex.Matches(Site.Get(path), "<(?:script|link)[^>]*(?:src|href)=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
        Assert.NotEmpty(links);
        Assert.All(links, link => Assert.Equal(200, Site.Status(new Uri(page, link))));
    }

    [Theory]
    [InlineData("bar.aspx?maxvalue=10&pointergroup=g&pointervalue=1", "")]
    [InlineData("pie.aspx?pointervalue=1", ";margin-top:10px")]
    [InlineData("radar.aspx?maxvalue=10&pointergroup=g&pointervalue=1", "")]
    public void WidthAndHeightGoIntoTheStyleOnlyAsNumbers(string path, string rest)
    {
        var page = Site.Get("Common/UserControls/flotr/" + path + "&pointername=a&width=wide&height=300");
        // "wide" fails to parse and becomes null, while 300 stays; the pie page writes its extra
        // margin after the height.
        Assert.Contains("style=\"width:nullpx;height:300px" + rest + "\"", page);
    }

    [Fact]
    public void BarLabelsEveryJumpthNameFromTenNamesOn()
    {
        var names = string.Join(",", Enumerable.Range(0, 25).Select(i => "n" + i));
        var page = Site.Flat(Bar + "&maxvalue=10&pointergroup=g&pointervalue=1&pointername=" + names);
        // With 25 names, even indexes keep their names and odd ones get an empty label, so index
        // 24 still reads n24.
        Assert.Contains("ticks:[[0,'n0'],[1,''],[2,'n2'],[3,''],", page);
        Assert.Contains("[23,''],[24,'n24']]", page);
    }

    [Theory]
    [InlineData(Bar + "&maxvalue=x&pointergroup=It%27s&pointervalue=x&pointername=It%27s", "[0,null]")]
    [InlineData(Pie + "&pointervalue=x&pointername=It%27s", "['It\\u0027s',null]")]
    public void ValuesThatAreNotNumbersBecomeNullAndQuotesAreEscaped(string path, string expected)
    {
        var page = Site.Flat(path);
        Assert.Contains(expected, page);
        Assert.Contains("It\\u0027s", page);
        Assert.DoesNotContain("It's", page);
    }
}
