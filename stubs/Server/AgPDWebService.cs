namespace BelroDex.ProxyServer { public class AgPDWebService { } }
