/*
 * Exposes a session-based web service that forwards requests to one IAttachment kept per session
 * and uploads that source's files to a remote attachment service. Authenticate must succeed first,
 * because every other method calls CheckAuth. SetCallbackInfo, SetPatient and SetProperties store
 * values in session state that GetFiles later reads to configure the remote client, so they must
 * be called before it. Dates travel as yyyy-MM-dd strings in both directions.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using PelreNex.Service.Impl;
using PelreNex.Service.WebReference;

namespace PelreNex.Service
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[ToolboxItem(false)]
	public class RetrieveService : System.Web.Services.WebService
	{
		[WebMethod(EnableSession = true)]
		public bool Authenticate(string[] args) {
			IAttachment att = GetAttachment();
			bool ret = att.Authenticate(args);
			Session["Auth"] = ret;
			return ret;
		}

		[WebMethod(EnableSession = true)]
		public void SetCallbackInfo(string[] info) {
			CheckAuth();
			// Expects at least four entries, in the order endpoint, facility id, encrypted id,
			// service id. Fewer entries throw IndexOutOfRangeException.
			Session["Endpoint"] = info[0];
			Session["FacilityId"] = info[1];
			Session["EncryptedId"] = info[2];
			Session["ServiceId"] = info[3];
		}

		[WebMethod(EnableSession = true)]
		public string GetPatient() {
			CheckAuth();
			IAttachment att = GetAttachment();
			return att.GetPatient();
		}

		[WebMethod(EnableSession = true)]
		public void SetPatient(string patientId) {
			CheckAuth();
			IAttachment att = GetAttachment();
			Session["PatientId"] = patientId;
			att.SetPatient(patientId);
		}

		[WebMethod(EnableSession = true)]
		public void SetProperties(string[] props) {
			CheckAuth();
			IAttachment att = GetAttachment();
			// Only the first two entries are kept in session state, but the whole array is passed
			// on to the attachment.
			Session["Type"] = props[0];
			Session["Attribute"] = props[1];
			att.SetProperties(props);
		}

		[WebMethod(EnableSession = true)]
		public string[] GetDates(string startDate, string endDate, bool diff) {
			CheckAuth();
			IAttachment att = GetAttachment();
			// ParseExact throws FormatException unless the text matches yyyy-MM-dd exactly.
			DateTime sDate = DateTime.ParseExact(startDate, "yyyy-MM-dd", null);
			DateTime eDate = DateTime.ParseExact(endDate, "yyyy-MM-dd", null);
			DateTime[] dates = att.GetDates(sDate, eDate, diff);
			return Array.ConvertAll(dates, param => param.ToString("yyyy-MM-dd"));
		}

		[WebMethod(EnableSession = true)]
		public string GetContent(string date) {
			CheckAuth();
			IAttachment att = GetAttachment();
			DateTime d = DateTime.ParseExact(date, "yyyy-MM-dd", null);
			return att.GetContent(d);
		}

		[WebMethod(EnableSession = true)]
		public string GetFiles(string date) {
			CheckAuth();
			IAttachment att = GetAttachment();
			bool success, specified;
			bool isCreate = true;
			bool lastMessage = true;

			AttachmentService wsv = new AttachmentService();
			wsv.CookieContainer = new System.Net.CookieContainer();
			wsv.RequireMtom = true;
			string endPoint = (string)Session["Endpoint"];
			wsv.Url = endPoint;
			string facilityId = (string)Session["FacilityId"];
			string encryptedId = (string)Session["EncryptedId"];

			// A reply that omits the result (specified false) is not treated as a failure, and the
			// set calls that follow ignore their results.
			wsv.authenticate(new string[] { facilityId, encryptedId }, out success, out specified);
			if (specified && !success) {
				throw new SoapException("AttachmentServiceの認証に失敗しました。", SoapException.ClientFaultCode);
			}
			string svcId = (string)Session["ServiceId"];
			wsv.setServiceId(svcId, out success, out specified);
			string patientId = (string)Session["PatientId"];
			wsv.setPatientId(patientId, out success, out specified);
			string type = (string)Session["Type"];
			wsv.setType(type, out success, out specified);
			string attribute = (string)Session["Attribute"];
			wsv.setAttribute(attribute, out success, out specified);
			DateTime d = DateTime.ParseExact(date, "yyyy-MM-dd", null);
			// isCreate and lastMessage are always true in this method.
			wsv.setDate(d, isCreate, out success, out specified);

			Dictionary<string, string> dict = att.GetFiles(d);
			// One flag is kept per file, in dictionary enumeration order, matching the index sent
			// to store.
			bool[] flags = new bool[dict.Count];
			int i = 0;
			foreach (KeyValuePair<string, string> kvp in dict) {
				// The extension is lower-cased and loses its dot, for example "scan.PDF" gives
				// "pdf". A path without an extension aborts the whole call.
				string ext = Path.GetExtension(kvp.Key).ToLower().TrimStart('.');
				if (string.IsNullOrEmpty(ext)) {
					throw new SoapException("ファイルの拡張子がありません。", SoapException.ServerFaultCode);
				}
				wsv.setExtension(ext, out success, out specified);
				string descId = kvp.Value;
				if (string.IsNullOrEmpty(descId)) {
					// Null and empty description ids are both sent as an empty string.
					wsv.setDescriptionId("", out success, out specified);
				}
				else {
					wsv.setDescriptionId(descId, out success, out specified);
				}

				// Any read or store exception is swallowed, which leaves that file's flag false.
				try {
					byte[] raw = null;
					using (FileStream fs = new FileStream(kvp.Key, FileMode.Open, FileAccess.Read)) {
						raw = new byte[fs.Length];
						fs.Read(raw, 0, raw.Length);
					}
					wsv.store(i, lastMessage, raw, out success, out specified);
					if (specified) {
						flags[i] = success;
					}
				}
				catch (Exception) {
				}

				i++;
			}

			// With no files the flags array is empty and TrueForAll returns true, so the result is
			// Success.
			if (Array.TrueForAll(flags, param => param)) {
				return "Success";
			}

			if (Array.TrueForAll(flags, param => !param)) {
				return "Failure";
			}

			// Reached only when some files were stored and some were not.
			return "Warning";
		}

		private IAttachment GetAttachment() {
			// One IAttachment lives in session state, so its patient and properties persist across
			// calls.
			IAttachment att = (IAttachment)Session["Attachment"];
			if (att == null) {
				att = AttachmentFactory.Create();
				Session["Attachment"] = att;
			}
			return att;
		}

		private void CheckAuth() {
			// A missing entry counts as not authenticated.
			bool bAuth = (bool)(Session["Auth"] ?? false);
			if (!bAuth) {
				throw new SoapException("認証されていません。", SoapException.ClientFaultCode);
			}
		}
	}
}
