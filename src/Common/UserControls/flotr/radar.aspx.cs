/*
 * Reads the chart's width, height, maximum, item names, group names and group values from the
 * query string, then writes a page that draws them as a flotr radar chart. Page_Load fills the
 * fields, marks the response as never cached, registers the script includes and sizes the
 * container div. SetRadarScript reads those same fields and emits a script block that, on
 * dom:loaded, declares one series per group and passes them all to Flotr.draw. Numbers enter the
 * script or style only through JsNumber, and names only through JsString.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

// The page that the radar control frames; the control's own class is Common_UserControls_flotr_radar.
public partial class Common_UserControls_flotr_radar_aspx : System.Web.UI.Page
{
    private string m_KeyWidth = "";                          //圖表寬度
    private string m_KeyHeight = "";                         //圖表高度
    private string m_KeyMaxValue = "";                       //圖表刻度最大值
    private string m_KeyPointerName = "";                    //圖表項目內容
    private string m_KeyPointerGroup = "";                   //圖表色組名稱
    private string m_KeyPointerValue = "";                   //圖表色組值

    //取得參數 (the control encodes each value once, so QueryString already holds it decoded)
    private void GetRequestValue()
    {
        // A missing parameter leaves its field null; JsNumber turns null into "null".
        m_KeyWidth = Request.QueryString["width"];
        m_KeyHeight = Request.QueryString["height"];
        m_KeyMaxValue = Request.QueryString["maxvalue"];
        m_KeyPointerName = Request.QueryString["pointername"];
        m_KeyPointerGroup = Request.QueryString["pointergroup"];
        m_KeyPointerValue = Request.QueryString["pointervalue"];
    }
    //第一次進入畫面執行
    protected void Page_Load(object sender, EventArgs e)
    {
        GetRequestValue();

        // The expires meta covers browsers that read the markup, while the Cache calls below set
        // the matching response headers, so each frame load fetches fresh values.
        HtmlMeta meta = new HtmlMeta();

        meta.HttpEquiv = "expires";
        meta.Content = "0";

        Header.Controls.Add(meta);

        Response.Cache.SetNoServerCaching();
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.Cache.SetNoStore();
        Response.Cache.SetExpires(new DateTime(1900, 1, 1, 0, 0, 0, 0));

        // Prototype comes first because the generated script uses its document.observe and $, and
        // flotr comes last because it needs the canvas helpers before it.
        this.Page.ClientScript.RegisterClientScriptInclude("prototype", ProjSettings.ResoveURL("Common/Scripts/flotr/prototype.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("excanvas", ProjSettings.ResoveURL("Common/Scripts/flotr/excanvas.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("base64", ProjSettings.ResoveURL("Common/Scripts/flotr/base64.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("canvas2image", ProjSettings.ResoveURL("Common/Scripts/flotr/canvas2image.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("canvastext", ProjSettings.ResoveURL("Common/Scripts/flotr/canvastext.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("flotr", ProjSettings.ResoveURL("Common/Scripts/flotr/flotr.js", this.Page));

        // Only numeric text reaches the style, so width=wide gives "width:nullpx".
        divContainer.Attributes["style"] = "width:" + JsNumber(m_KeyWidth) + "px;height:" + JsNumber(m_KeyHeight) + "px";
    }

    protected string SetRadarScript()
    {
        System.Text.StringBuilder strScripts = new System.Text.StringBuilder(512);

        strScripts.AppendLine("<script type='text/javascript'>");
        strScripts.AppendLine("document.observe('dom:loaded', function() {");
        // Every series below is one comma-separated declarator of this single var statement, which
        // the ";" after the loop ends.
        strScripts.AppendLine("    var ");

        // Each group name becomes series sN with the values of the matching ';' group.
        for (int j = 0; j < m_KeyPointerGroup.Split(',').Length; j++)
        {
            if (j != 0) { strScripts.AppendLine(","); }

            // Series are numbered from 1, so group j is named s(j+1); the Flotr.draw list below
            // uses the same numbering.
            strScripts.AppendLine("    s" + (j + 1).ToString() + "={label:'" + JsString(m_KeyPointerGroup.Split(',')[j]) + "',data:[");

            // Group j takes the j-th ';'-separated part of the values. For example, groups "A,B"
            // with values "1,2,3;5,4" give s1 [[0,1],[1,2],[2,3]] and s2 [[0,5],[1,4]].
            string str = m_KeyPointerValue.Split(';')[j];

            for (int i = 0; i < str.Split(',').Length; i++)
            {
                if (i != 0) { strScripts.AppendLine(","); }

                // The x value is the value's index, which matches the tick index written for the
                // names below, so value i sits on the spoke named i.
                strScripts.AppendLine("[" + i.ToString() + "," + JsNumber(str.Split(',')[i]) + "]");
            }

            strScripts.AppendLine("]}");
        }

        strScripts.AppendLine("              ;");
        // ClientID is the id the div actually renders with, so $() finds it.
        strScripts.AppendLine("    var f = Flotr.draw($('" + divContainer.ClientID + "'), [");

        for (int j = 0; j < m_KeyPointerGroup.Split(',').Length; j++)
        {
            if (j != 0) { strScripts.AppendLine(","); }

            strScripts.AppendLine("s" + (j + 1).ToString());
        }

        strScripts.AppendLine("], {");
        strScripts.AppendLine("        radar: { show: true },");
        strScripts.AppendLine("        grid: { circular: true },");
        // The radial scale starts at 0; a non-numeric maxvalue becomes null here.
        strScripts.AppendLine("        yaxis: { min: 0, max: " + JsNumber(m_KeyMaxValue) + " },");
        strScripts.AppendLine("        xaxis: {ticks: [");

        for (int i = 0; i < m_KeyPointerName.Split(',').Length; i++)
        {
            if (i != 0) { strScripts.AppendLine(","); }

            // The tick label is single-quoted, so each name passes through JsString before it is
            // written.
            strScripts.AppendLine("[" + i.ToString() + ",'" + JsString(m_KeyPointerName.Split(',')[i]) + "']");
        }

        strScripts.AppendLine("] }");
        strScripts.AppendLine("    });");
        strScripts.AppendLine("});");
        strScripts.AppendLine("</script>");

        return strScripts.ToString();
    }

    private static string JsString(string s)
    {
        // Escapes quotes and backslashes, so a name cannot close the single-quoted literal it sits
        // in.
        return HttpUtility.JavaScriptStringEncode(s);
    }

    private static string JsNumber(string s)
    {
        double d;
        // The trimmed original text is returned instead of d, so a value like "12.5" keeps its '.'
        // whatever the server culture. Float allows whitespace, a sign, a decimal point and an
        // exponent but no thousands separators, so " 7 " gives "7", "1e3" gives "1e3", and "1,000"
        // or "wide" gives "null".
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? s.Trim() : "null";
    }

}
