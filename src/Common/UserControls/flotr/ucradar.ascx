<%@ Control Language="C#" AutoEventWireup="true" CodeFile="ucradar.ascx.cs" Inherits="Common_UserControls_flotr_radar" %>
<iframe id="radarFrame" runat="server" scrolling="no" frameborder="0" marginheight="0" marginwidth="0" class="chart" allowtransparency="true"></iframe>
<span id="spanErr" runat="server"></span>
