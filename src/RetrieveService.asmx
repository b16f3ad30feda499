<%@ WebService Language="C#" Class="PelreNex.Service.RetrieveService" %>
