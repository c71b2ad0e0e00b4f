using System;
using System.Web.UI;

// Example host of the radar control: the control placed on the page, and under it the
// render2HTML() of a second instance, both with the values of this page's query string.
public partial class _Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SetValue(radar1);
    }

    protected string render2HTML()
    {
        Common_UserControls_flotr_radar radar = (Common_UserControls_flotr_radar)LoadControl("~/Common/UserControls/flotr/ucradar.ascx");
        SetValue(radar);
        return radar.render2HTML();
    }

    // Only the values given are set, since the Width and Height setters refuse null.
    private void SetValue(Common_UserControls_flotr_radar radar)
    {
        if (Request.QueryString["width"] != null) { radar.Width = Request.QueryString["width"]; }
        if (Request.QueryString["height"] != null) { radar.Height = Request.QueryString["height"]; }
        if (Request.QueryString["nullmsg"] != null) { radar.NullMsg = Request.QueryString["nullmsg"]; }
        if (Request.QueryString["maxvalue"] != null) { radar.MaxValue = Request.QueryString["maxvalue"]; }
        if (Request.QueryString["pointername"] != null) { radar.PointerName = Request.QueryString["pointername"]; }
        if (Request.QueryString["pointergroup"] != null) { radar.PointerGroup = Request.QueryString["pointergroup"]; }
        if (Request.QueryString["pointervalue"] != null) { radar.PointerValue = Request.QueryString["pointervalue"]; }
    }
}
