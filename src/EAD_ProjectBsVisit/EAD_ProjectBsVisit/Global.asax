<%@ Application Codebehind="Global.asax.cs" Inherits="EAD_ProjectBsVisit.MvcApplication" Language="C#" %>
