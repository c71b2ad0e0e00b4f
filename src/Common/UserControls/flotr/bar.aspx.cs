/*
 * Serves a page that draws a stacked bar chart in the browser from query-string values. Page_Load
 * copies the six URL-decoded parameters into fields, turns off caching, registers the prototype
 * and Flotr script files and sizes divContainer. SetBarScript then reads the same fields to emit a
 * script block that builds one series per group and passes them all to Flotr.draw. Request text
 * reaches the generated script and style only through JsString, for labels, and JsNumber, for
 * numbers.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class Common_UserControls_flotr_bar : System.Web.UI.Page
{
    private string m_KeyWidth = "";                          //圖表寬度
    private string m_KeyHeight = "";                         //圖表高度
    private string m_KeyMaxValue = "";                       //圖表刻度最大值
    /// <summary>
    /// Comma-separated; item i becomes the x-axis tick label at x = i.
    /// </summary>
    private string m_KeyPointerName = "";                    //圖表項目內容
    private string m_KeyPointerGroup = "";                   //圖表色組名稱
    /// <summary>
    /// Groups separated by ';', each a comma list of y values; group j feeds series j, and its
    /// value at position i sits at x = i.
    /// </summary>
    private string m_KeyPointerValue = "";                   //圖表色組值

    //取得參數    
    private void GetRequestValue()
    {
        m_KeyWidth = Server.UrlDecode(Request.QueryString["width"]);
        m_KeyHeight = Server.UrlDecode(Request.QueryString["height"]);
        m_KeyMaxValue = Server.UrlDecode(Request.QueryString["maxvalue"]);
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

        // With the expires meta tag, these settings and an expiry date in the past stop server and
        // browser caches from reusing the page, so each request is rendered anew.
        Response.Cache.SetNoServerCaching();
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.Cache.SetNoStore();
        Response.Cache.SetExpires(new DateTime(1900, 1, 1, 0, 0, 0, 0));

        // The generated script relies on prototype's document.observe and $ helpers, so prototype
        // is registered first.
        this.Page.ClientScript.RegisterClientScriptInclude("prototype", ProjSettings.ResoveURL("Common/Scripts/flotr/prototype.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("excanvas", ProjSettings.ResoveURL("Common/Scripts/flotr/excanvas.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("base64", ProjSettings.ResoveURL("Common/Scripts/flotr/base64.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("canvas2image", ProjSettings.ResoveURL("Common/Scripts/flotr/canvas2image.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("canvastext", ProjSettings.ResoveURL("Common/Scripts/flotr/canvastext.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("flotr", ProjSettings.ResoveURL("Common/Scripts/flotr/flotr.js", this.Page));
        // Width and height go into the style only as numbers; any other text becomes null, which the
        // browser ignores.
        divContainer.Attributes["style"] = "width:" + JsNumber(m_KeyWidth) + "px;height:" + JsNumber(m_KeyHeight) + "px";
    }

    /// <summary>
    /// Example: pointergroup 'A,B' and pointervalue '1,2;3,4' give
    /// s1={label:'A',data:[[0,1],[1,2]]} and s2 with [[0,3],[1,4]], stacked at x 0 and 1.
    /// </summary>
    protected string SetBarScript()
    {

        System.Text.StringBuilder strScripts = new System.Text.StringBuilder(512);

        strScripts.AppendLine("<script type='text/javascript'>");
        strScripts.AppendLine("/* Wait till dom's finished loading*/");
        strScripts.AppendLine("document.observe('dom:loaded', function() {");
        strScripts.AppendLine("    /* Fill series s1 ... sn*/");
        // Every series is declared in this one var statement, with ',' written between series and
        // ';' after the loop.
        strScripts.AppendLine("    var ");

        for (int j = 0; j < m_KeyPointerGroup.Split(',').Length; j++)
        {
            if (j != 0) { strScripts.AppendLine(","); }

            strScripts.AppendLine("    s" + (j + 1).ToString() + "={label:'" + JsString(m_KeyPointerGroup.Split(',')[j]) + "',data:[");

            // Group j of pointervalue goes with label j, so pointervalue needs at least as many
            // ';' groups as pointergroup has labels.
            string str = m_KeyPointerValue.Split(';')[j];

            for (int i = 0; i < str.Split(',').Length; i++)
            {
                if (i != 0) { strScripts.AppendLine(","); }

                strScripts.AppendLine("[" + i.ToString() + "," + JsNumber(str.Split(',')[i]) + "]");
            }

            strScripts.AppendLine("]}");
        }

        strScripts.AppendLine("              ;");
        strScripts.AppendLine("    /* Draw the graph*/");
        // ClientID is the id ASP.NET renders for divContainer, which can differ from its server
        // ID.
        strScripts.AppendLine("    var f = Flotr.draw($('" + divContainer.ClientID + "'), [");

        for (int j = 0; j < m_KeyPointerGroup.Split(',').Length; j++)
        {
            if (j != 0) { strScripts.AppendLine(","); }

            strScripts.AppendLine("s" + (j + 1).ToString());
        }

        strScripts.AppendLine("], {");
        strScripts.AppendLine("        HtmlText: false,");
        strScripts.AppendLine("        grid: { labelMargin: 9,verticalLines: false },");
        strScripts.AppendLine("        bars: { show: true,barWidth: 0.5,stacked: true },");
        strScripts.AppendLine("        legend: { position: 'se',backgroundColor: '#D2E8FF',labelBoxMargin:10,margin: 10,backgroundOpacity: 0.5 },");
        // A maxvalue that does not parse becomes null here.
        strScripts.AppendLine("        yaxis: {tickDecimals:0, min: 0, max: " + JsNumber(m_KeyMaxValue) + " },");
        strScripts.AppendLine("        xaxis: {labelsAngle:45,ticks: [");

        // Thins tick labels only from 20 names up: 25 names give 2, so every second name is shown;
        // fewer than 20 give 0 or 1, and every name is shown.
        int intJump = m_KeyPointerName.Split(',').Length / 10;                 //間隔數量


        for (int i = 0; i < m_KeyPointerName.Split(',').Length; i++)
        {
            if (i != 0) { strScripts.AppendLine(","); }

            if (intJump != 0)
            {
                // Hidden labels keep their tick with an empty string, so positions still run from
                // 0 to n-1.
                strScripts.AppendLine("[" + i.ToString() + ",'" + ((i % intJump == 0) ? JsString(m_KeyPointerName.Split(',')[i]) : "") + "']");

            }
            else
            {
                strScripts.AppendLine("[" + i.ToString() + ",'" + JsString(m_KeyPointerName.Split(',')[i]) + "']");
            }

        }

        strScripts.AppendLine("] }");
        strScripts.AppendLine("    });");
        strScripts.AppendLine("});");
        strScripts.AppendLine("</script>");

        return strScripts.ToString();
    }

    private static string JsString(string s)
    {
        return HttpUtility.JavaScriptStringEncode(s);
    }

    /// <summary>
    /// Returns the trimmed input when it parses as an invariant-culture float (' 2.5 ' gives '2.5',
    /// exponents allowed), and the JavaScript literal null otherwise, including for null input.
    /// </summary>
    private static string JsNumber(string s)
    {
        double d;
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? s.Trim() : "null";
    }

}
