/*
 * Serves a page for a pie chart built from query-string values. Page_Load copies the URL-decoded
 * parameters into fields, turns off caching, appends the jqPlot stylesheet link to the header,
 * registers jQuery, jqPlot, its pie renderer and excanvas, and sizes divContainer. SetPieScript
 * and SetValue read the same fields afterwards. SetPieScript emits a script block that calls
 * Flotr.draw with one single-point series per value, and SetValue returns the name/value pairs as
 * array literals. Request text passes through JsString or JsNumber before it reaches any output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class Common_UserControls_flotr_pie : System.Web.UI.Page
{
    private string m_KeyWidth = "";                          //圖表寬度
    private string m_KeyHeight = "";                         //圖表高度    
    /// <summary>
    /// Comma-separated slice names, matched by position to the values.
    /// </summary>
    private string m_KeyPointerName = "";                    //圖表項目內容
    private string m_KeyPointerGroup = "";                   //圖表色組名稱
    /// <summary>
    /// Comma-separated, one number per slice; there is no ';' grouping here.
    /// </summary>
    private string m_KeyPointerValue = "";                   //圖表色組值

    //取得參數    
    private void GetRequestValue()
    {
        m_KeyWidth = Server.UrlDecode(Request.QueryString["width"]);
        m_KeyHeight = Server.UrlDecode(Request.QueryString["height"]);
        m_KeyPointerName = Server.UrlDecode(Request.QueryString["pointername"]);
        m_KeyPointerGroup = Server.UrlDecode(Request.QueryString["pointergroup"]);
        m_KeyPointerValue = Server.UrlDecode(Request.QueryString["pointervalue"]);
    }
    //第一次進入畫面執行
    protected void Page_Load(object sender, EventArgs e)
    {
        GetRequestValue();

        HtmlMeta meta = new HtmlMeta();

        meta.HttpEquiv = "expires";
        meta.Content = "0";

        Header.Controls.Add(meta);

        // With the expires meta tag, these settings and a past expiry date keep caches from
        // reusing the page, so changed parameters give a fresh chart.
        Response.Cache.SetNoServerCaching();
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.Cache.SetNoStore();
        Response.Cache.SetExpires(new DateTime(1900, 1, 1, 0, 0, 0, 0));        

        HtmlLink cssLink = new HtmlLink();
        cssLink.Attributes.Add("type", "text/css");
        cssLink.Attributes.Add("rel", "stylesheet");
        cssLink.Attributes.Add("href", "~/Common/Scripts/jqPlot/jqplot.css");
        
        // Inserting at index Count appends the link after every control already in the header,
        // including the expires meta tag.
        this.Page.Header.Controls.AddAt(this.Page.Header.Controls.Count, cssLink);

        this.Page.ClientScript.RegisterClientScriptInclude("jquery", ProjSettings.ResoveURL("Common/Scripts/jquery-1.7.1.min.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("jquery.jqplot", ProjSettings.ResoveURL("Common/Scripts/jqPlot/jquery.jqplot.min.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("jqplot.pieRenderer", ProjSettings.ResoveURL("Common/Scripts/jqPlot/jqplot.pieRenderer.min.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("excanvas", ProjSettings.ResoveURL("Common/Scripts/jqPlot/excanvas.min.js", this.Page));

        // A non-numeric width or height becomes null in the style.
        divContainer.Attributes["style"] = "width:" + JsNumber(m_KeyWidth) + "px;height:" + JsNumber(m_KeyHeight) + "px;margin-top:10px";
    }

    /// <summary>
    /// Example: pointervalue '3,5' and pointername 'A,B' give d1=[[0,3]] and d2=[[0,5]], drawn as
    /// {data:d1, label:'A'},{data:d2, label:'B'}, so the pie has one series and one label per
    /// value.
    /// </summary>
    protected string SetPieScript()
    {

        System.Text.StringBuilder strScripts = new System.Text.StringBuilder(512);

        strScripts.AppendLine("<script type='text/javascript'>");
        strScripts.AppendLine("/* Wait till dom's finished loading*/");
        strScripts.AppendLine("document.observe('dom:loaded', function() {");
        strScripts.AppendLine("    /* Fill series s1 ... sn*/");
        strScripts.AppendLine("    var ");

        // The loop count comes from pointervalue, so pointername must hold at least as many comma
        // items.
        for (int j = 0; j < m_KeyPointerValue.Split(',').Length; j++)
        {
            strScripts.AppendLine("    d" + (j + 1).ToString() + "=[");
            strScripts.AppendLine("          [0," + JsNumber(m_KeyPointerValue.Split(',')[j]) + "]");
            strScripts.AppendLine("     ];");
        }

        strScripts.AppendLine("    /* Draw the graph*/");
        strScripts.AppendLine("    var f = Flotr.draw($('" + divContainer.ClientID + "'), [");

        for (int j = 0; j < m_KeyPointerValue.Split(',').Length; j++)
        {
            strScripts.AppendLine("{data:d" + (j + 1).ToString() +", label: '" + JsString(m_KeyPointerName.Split(',')[j]) + "'}");

            // The comma goes after every series but the last, so the array ends without a trailing
            // comma.
            if (j != m_KeyPointerValue.Split(',').Length - 1)
            {
                strScripts.AppendLine(",");
            }
        }

        strScripts.AppendLine("], {");
        strScripts.AppendLine("        HtmlText: false,");
        strScripts.AppendLine("        grid: { verticalLines: false,horizontalLines: false,outlineWidth:0 },");
        strScripts.AppendLine("        yaxis: { showLabels: false },");
        strScripts.AppendLine("        xaxis: { showLabels: false },");
        strScripts.AppendLine("        pie: { show: true,explode: 0,sizeRatio:0.7 },");
        strScripts.AppendLine("        legend: { position: 'nw' ,backgroundColor: '#D2E8FF',labelBoxMargin:10,margin: 1,backgroundOpacity: 0.5}");
        strScripts.AppendLine("    });");
        strScripts.AppendLine("});");
        strScripts.AppendLine("</script>");

        return strScripts.ToString();
    }

    /// <summary>
    /// Joins one ['name',value] literal per value with commas and no enclosing brackets; names A,B
    /// with values 3,5 give ['A',3],['B',5].
    /// </summary>
    protected string SetValue()
    {
        List<string> lStr = new List<string>();

        for (int i = 0; i < m_KeyPointerValue.Split(',').Length; i++)
        {
            lStr.Add("['" + JsString(m_KeyPointerName.Split(',')[i]) + "'," + JsNumber(m_KeyPointerValue.Split(',')[i]) + "]");
        }

        return string.Join(",", lStr.ToArray());
    }

    private static string JsString(string s)
    {
        return HttpUtility.JavaScriptStringEncode(s);
    }

    /// <summary>
    /// Trimmed input when it parses as an invariant-culture float, otherwise the literal null, also
    /// for null input.
    /// </summary>
    private static string JsNumber(string s)
    {
        double d;
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? s.Trim() : "null";
    }

}
