<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<%@ Register TagPrefix="uc" TagName="radar" Src="~/Common/UserControls/flotr/ucradar.ascx" %>
<%@ Reference Control="~/Common/UserControls/flotr/ucradar.ascx" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>radar</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:radar id="radar1" runat="server" />
        <div><%= render2HTML() %></div>
    </form>
</body>
</html>
