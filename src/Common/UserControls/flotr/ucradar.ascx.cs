/*
 * Embeds a radar chart as an iframe pointing at radar.aspx, or shows error text in its place. The
 * host sets the write-only properties, and then Page_Load or render2HTML calls validate. validate
 * appends an HTML message to _sError for each bad input and rewrites _sPointerValue with values
 * capped at MaxValue. With no errors, both methods build the iframe address from the same
 * URL-encoded parameters and make the frame 10px larger than the chart. Otherwise NullMsg, if set,
 * replaces the collected messages.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Common_UserControls_flotr_radar : System.Web.UI.UserControl
{
    private string _sWidth = "400";
    private string _sHeight = "200";
    private string _sNullMsg = "";
    private string _sMaxValue = "";
    private string _sPointerName = "";
    private string _sPointerGroup = "";
    private string _sPointerValue = "";
    /// <summary>
    /// validate only appends to this or replaces it on an exception, and nothing here clears it, so
    /// messages from an earlier validate call carry into later checks.
    /// </summary>
    private string _sError = "";

    public string Width
    {
        // 'px' in any case is stripped, so '300PX' is stored as '300'.
        set { _sWidth = value.ToLower().Replace("px", ""); }
    }

    public string Height
    {
        set { _sHeight = value.ToLower().Replace("px", ""); }
    }

    public string NullMsg
    {
        set { _sNullMsg = value; }
    }

    public string MaxValue
    {
        set { _sMaxValue = value; }
    }

    public string PointerName
    {
        set { _sPointerName = value; }
    }

    public string PointerGroup
    {
        set { _sPointerGroup = value; }
    }

    public string PointerValue
    {
        set { _sPointerValue = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        validate();

        if (_sError == "")
        {
            spanErr.Visible = false;

            // validate does not check Width or Height, so they must be whole numbers within Int16
            // range here; the default 400 by 200 gives a 410px by 210px frame.
            radarFrame.Attributes["width"] = (Convert.ToInt16(_sWidth) + 10).ToString() + "px";
            radarFrame.Attributes["height"] = (Convert.ToInt16(_sHeight) + 10).ToString() + "px";
            radarFrame.Attributes["style"] = "padding:4px";
            // _sPointerValue here is the capped, trimmed text that validate wrote back.
            radarFrame.Attributes["src"] = this.ResolveClientUrl("~/Common/UserControls/flotr/radar.aspx"
                + "?width=" + Server.UrlEncode(_sWidth)
                + "&height=" + Server.UrlEncode(_sHeight)
                + "&maxvalue=" + Server.UrlEncode(_sMaxValue)
                + "&pointername=" + Server.UrlEncode(_sPointerName)
                + "&pointergroup=" + Server.UrlEncode(_sPointerGroup)
                + "&pointervalue=" + Server.UrlEncode(_sPointerValue));

        }
        else
        {
            radarFrame.Visible = false;

            // A non-empty NullMsg takes precedence over the detailed messages; both are written as
            // raw HTML.
            if (_sNullMsg != "")
            {
                spanErr.InnerHtml = "<br/>" + _sNullMsg + "<br/><br/>";
            }
            else
            {
                spanErr.InnerHtml = _sError;
            }
        }
    }

    /// <summary>
    /// Returns the same iframe or error markup as a string and, on error, also hides radarFrame.
    /// Calling it after Page_Load runs validate again, so the capped values are checked again and
    /// any messages are added to those already in _sError.
    /// </summary>
    public string render2HTML()
    {
        string strHTML = "";

        validate();
        if (_sError == "")
        {
            strHTML = "<iframe src='" +
                       this.ResolveClientUrl("~/Common/UserControls/flotr/radar.aspx"
                    + "?width=" + Server.UrlEncode(_sWidth)
                    + "&height=" + Server.UrlEncode(_sHeight)
                    + "&maxvalue=" + Server.UrlEncode(_sMaxValue)
                    + "&pointername=" + Server.UrlEncode(_sPointerName)
                    + "&pointergroup=" + Server.UrlEncode(_sPointerGroup)
                    + "&pointervalue=" + Server.UrlEncode(_sPointerValue))
                   + "' style='padding:4px;width:" + (Convert.ToInt16(_sWidth) + 10).ToString() + "px;height:" + (Convert.ToInt16(_sHeight) + 10).ToString()
                   + "px;' id='radarFrame' name='radarFrame' scrolling='no' frameborder='0' marginheight='0' marginwidth='0' class='chart' allowtransparency='true' ></iframe>";

        }
        else
        {
            radarFrame.Visible = false;
            if (_sNullMsg != "")
            {
                strHTML = "<span><br/>" + _sNullMsg + "<br/><br/></span>";
            }
            else
            {
                strHTML = "<span>" + _sError + "</span>";
            }
        }

        return strHTML;

    }

    //檢查參數，產生錯誤訊息
    private void validate()
    {
        // Any exception, such as a property set to null reaching Trim or Split, replaces all
        // collected messages with the exception's message.
        try
        {
            int intValue;

            if (_sMaxValue.Trim() != "")
            {
                if (!Int32.TryParse(_sMaxValue.Trim(), out intValue))
                {
                    _sError += "指標最大值須為數值<br/>";
                }
            }
            else
            {
                _sError += "指標最大值不得為空<br/>";
            }
            // An empty PointerName still splits into one empty item, so it yields the message for
            // name 1.
            for (int j = 0; j < _sPointerName.Split(',').Length; j++)
            {
                if (_sPointerName.Split(',')[j].Trim() == "")
                {
                    _sError += "第" + Convert.ToString(j + 1) + "個指標名稱不得為空<br/>";
                }
            }

            // The comma-separated group names must match the ';'-separated value groups in count
            // before either is checked item by item.
            if (_sPointerGroup.Split(',').Length == _sPointerValue.Split(';').Length)
            {
                for (int i = 0; i < _sPointerGroup.Split(',').Length; i++)
                {
                    if (_sPointerGroup.Split(',')[i].Trim() == "")
                    {
                        _sError += "第" + Convert.ToString(i + 1) + "個值組名稱不得為空<br/>";
                    }
                    if (_sPointerValue.Split(';')[i].Trim() == "")
                    {
                        _sError += "第" + Convert.ToString(i + 1) + "組值組群組內容不得為空<br/>";
                    }
                }
            }
            else
            {
                _sError += "值組名稱數量與值組群組數量不合<br/>";
            }

            string stPointerValue = "";

            for (int i = 0; i < _sPointerValue.Split(';').Length; i++)
            {
                string st = _sPointerValue.Split(';')[i].Trim();
                string stValue = "";

                // Each group must hold exactly one value per pointer name, otherwise it adds no
                // values to the rewritten text.
                if (_sPointerName.Split(',').Length == st.Split(',').Length)
                {
                    for (int j = 0; j < st.Split(',').Length; j++)
                    {
                        // A blank value also fails to parse, so it gets the 'must be numeric'
                        // message below as well.
                        if (st.Split(',')[j].Trim() == "")
                        {
                            _sError += "第" + (i + 1).ToString() +
                                "組值組群組第" + (j + 1).ToString() + "個值不得為空<br/>";
                        }

                        // A value is kept only when both it and MaxValue parse as Int32, so an
                        // invalid MaxValue marks every value as non-numeric.
                        if (Int32.TryParse(st.Split(',')[j].Trim(), out intValue) &&
                           Int32.TryParse(_sMaxValue.Trim(), out intValue))
                        {
                            if (stValue != "")
                            {
                                stValue += ",";
                            }

                            // With MaxValue '100', the group '120, 80' is rewritten as '100,80'.
                            if (Convert.ToInt32(st.Split(',')[j].Trim()) >= Convert.ToInt32(_sMaxValue))
                            {
                                stValue += _sMaxValue;
                            }
                            else
                            {
                                stValue += st.Split(',')[j].Trim();
                            }
                        }
                        else
                        {
                            _sError += "第" + (i + 1).ToString() +
                                "組第" + (j + 1).ToString() + "個值須為數值<br/>";
                        }
                    }
                }
                else
                {
                    _sError += "指標名稱數量與第" + (i + 1).ToString() + "值組群組內容數量不合<br/>";
                }

                if (stPointerValue != "")
                {
                    stPointerValue += ";";
                }

                stPointerValue += stValue;
            }

            // This is written back even when errors were found; the iframe is built only when
            // _sError stays empty.
            _sPointerValue = stPointerValue;
        }
        catch (Exception ex)
        {
            _sError = ex.Message;
        }
    }
}
