<%@ Page Language="C#" AutoEventWireup="false" Inherits="RALTAFEN.Pages._PinLun" %>
<html>
<head><title>发表评论</title></head>
<body>
<form method="post" action="Pinlun.aspx">
<h2>发表评论</h2>
<textarea name="Content" rows="5" cols="60"></textarea>
<input type="submit" value="提交" />
</form>
</body>
</html>
