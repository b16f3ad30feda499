// Stand-in for WSE 3.0 (Microsoft.Web.Services3), which no registry serves: only the
// RequireMtom property that the proxy sets; messages go as plain SOAP with the bytes inline.
namespace Microsoft.Web.Services3
{
	public class WebServicesClientProtocol : System.Web.Services.Protocols.SoapHttpClientProtocol
	{
		public bool RequireMtom { get; set; }
	}
}
