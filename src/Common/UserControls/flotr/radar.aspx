<%@ Page Language="C#" AutoEventWireup="true" CodeFile="radar.aspx.cs" Inherits="Common_UserControls_flotr_radar_aspx" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>radar</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divContainer" runat="server"></div>
        <%= SetRadarScript() %>
    </form>
</body>
</html>
