/*
 * Turns a path under the site root into a client URL.
 */
using System;
using System.Web.UI;

public static class ProjSettings
{
    //取得網站根目錄下路徑的用戶端網址
    public static string ResoveURL(string strPath, Page page)
    {
        return page.ResolveClientUrl("~/" + strPath);
    }
}
