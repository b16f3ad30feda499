/*
 * Exercises the RetrieveService SOAP endpoint with hand-built envelopes, and calls the
 * AttachmentService proxy directly. Call posts every request with one cookie container, so the
 * server session lasts across calls within a test; xUnit makes a new instance per test, so each
 * test begins unauthenticated. Prepare runs the sequence GetFiles needs: Authenticate,
 * SetCallbackInfo, SetPatient, SetProperties, then GetFiles. Faults are read as text rather than
 * thrown, so a test can assert on the fault message.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Linq;
using PelreNex.Service.WebReference;
using Xunit;

namespace PelreNex.Tests
{
	public class RetrieveServiceTests
	{
		static readonly string _root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080");
		static readonly XNamespace _ns = "http://tempuri.org/";
		/// <summary>
		/// Per instance, so it carries the session cookie Authenticate sets.
		/// </summary>
		readonly CookieContainer _cookies = new CookieContainer();

		string Call(string method, params object[] args) {
			XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
			// Each argument becomes a child of the method element, so callers pass ready-named
			// XElements.
			XElement envelope = new XElement(soap + "Envelope", new XElement(soap + "Body", new XElement(_ns + method, args)));
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(_root + "/RetrieveService.asmx");
			req.Method = "POST";
			req.ContentType = "text/xml; charset=utf-8";
			req.Headers["SOAPAction"] = "\"http://tempuri.org/" + method + "\"";
			req.CookieContainer = _cookies;
			using (StreamWriter w = new StreamWriter(req.GetRequestStream())) {
				w.Write(envelope);
			}
			WebResponse res;
			// An error status, such as a fault's HTTP 500, throws WebException; its Response still
			// carries the fault body.
			try {
				res = req.GetResponse();
			}
			catch (WebException e) {
				res = e.Response;
			}
			using (res) {
				// Root.Value joins all text under the envelope, so a single result comes back
				// bare, an empty result as "", and a fault as its code and message run together.
				return XDocument.Load(res.GetResponseStream()).Root.Value;
			}
		}

		/// <summary>
		/// Builds a string-array parameter; Strings("args", "user") gives args holding one string
		/// element "user".
		/// </summary>
		static XElement Strings(string name, params string[] values) {
			return new XElement(_ns + name, Array.ConvertAll(values, v => new XElement(_ns + "string", v)));
		}

		string Prepare(string encryptedId) {
			Assert.Equal("true", Call("Authenticate", Strings("args", "user")));
			string endpoint = _root + "/stubs/AttachmentService.asmx";
			// The two GetFiles tests differ only in the third item, so it decides whether the
			// callback's authentication succeeds.
			Assert.Equal("", Call("SetCallbackInfo", Strings("info", endpoint, "F0001", encryptedId, "S01")));
			Assert.Equal("", Call("SetPatient", new XElement(_ns + "patientId", "P01")));
			Assert.Equal("", Call("SetProperties", Strings("props", "type", "attribute")));
			return Call("GetFiles", new XElement(_ns + "date", "2026-01-02"));
		}

		[Fact]
		public void AuthenticateOpensTheSession() {
			// No Authenticate yet in this instance's session, so GetPatient faults.
			Assert.Contains("認証されていません。", Call("GetPatient"));
			Assert.Equal("true", Call("Authenticate", Strings("args", "user")));
			Assert.Equal("", Call("GetPatient"));
		}

		[Fact]
		public void GetPatientReadsBackSetPatient() {
			Call("Authenticate", Strings("args", "user"));
			Call("SetPatient", new XElement(_ns + "patientId", "P01"));
			Assert.Equal("P01", Call("GetPatient"));
		}

		[Fact]
		public void GetDatesAnswersTheAdapterDates() {
			Call("Authenticate", Strings("args", "user"));
			string dates = Call("GetDates", new XElement(_ns + "startDate", "2026-01-01"), new XElement(_ns + "endDate", "2026-12-31"), new XElement(_ns + "diff", "false"));
			// Expects today's date however wide the requested range.
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), dates);
		}

		[Fact]
		public void GetContentAnswersTheAdapterContent() {
			Call("Authenticate", Strings("args", "user"));
			Assert.Equal("", Call("GetContent", new XElement(_ns + "date", "2026-01-02")));
		}

		[Fact]
		public void GetFilesPushesToTheCallback() {
			Assert.Equal("Success", Prepare("E0001"));
		}

		[Fact]
		public void GetFilesFaultsWhenTheCallbackRefuses() {
			Assert.Contains("AttachmentServiceの認証に失敗しました。", Prepare("wrong"));
		}

		[Fact]
		public void ProxyStoreDeliversTheBytes() {
			AttachmentService wsv = new AttachmentService();
			wsv.Url = _root + "/stubs/AttachmentService.asmx";
			wsv.CookieContainer = new CookieContainer();
			bool success, specified;
			// The proxy gets its own cookie container so its calls share one session.
			wsv.authenticate(new string[] { "F0001", "E0001" }, out success, out specified);
			wsv.setPatientId("P02", out success, out specified);
			wsv.setDate(new DateTime(2026, 1, 2), true, out success, out specified);
			wsv.setExtension("bin", out success, out specified);
			byte[] data = { 0, 1, 2, 254, 255 };
			wsv.store(3, true, data, out success, out specified);
			Assert.True(success && specified);
			// Patient P02, date 2026-01-02 and store's first argument 3 give P02_20260102_3.bin.
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/files/P02_20260102_3.bin");
			Assert.Equal(data, File.ReadAllBytes(file));
		}
	}
}
