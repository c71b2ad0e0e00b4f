<%@ Page Language="C#" AutoEventWireup="true" CodeFile="bar.aspx.cs" Inherits="Common_UserControls_flotr_bar" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>bar</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divContainer" runat="server"></div>
        <%= SetBarScript() %>
    </form>
</body>
</html>
