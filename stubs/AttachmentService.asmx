<%@ WebService Language="C#" Class="AttachmentService" %>
// Stand-in for the facility's AttachmentService, a SOAP server that can't be had here: it checks
// the facility id and encrypted id against Web.config, keeps the session's values and writes each stored file to files/.
using System;
using System.Configuration;
using System.IO;
using System.Web.Services;
using System.Xml.Serialization;

[WebService(Namespace = "http://tempuri.org/")]
public class AttachmentService : WebService
{
	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool authenticate([XmlElement("args")] string[] args) {
		bool ok = args.Length == 2 && args[0] == ConfigurationManager.AppSettings["FacilityId"] && args[1] == ConfigurationManager.AppSettings["EncryptedId"];
		Session["auth"] = ok;
		return ok;
	}

	bool Keep(string key, object value) {
		if (!(bool)(Session["auth"] ?? false)) {
			return false;
		}
		Session[key] = value;
		return true;
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool setServiceId(string serviceId) {
		return Keep("serviceId", serviceId);
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool setPatientId(string patientId) {
		return Keep("patientId", patientId);
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool setType(string type) {
		return Keep("type", type);
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool setAttribute(string attribute) {
		return Keep("attribute", attribute);
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool setExtension(string extension) {
		return Keep("extension", extension);
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool setDescriptionId(string descriptionId) {
		return Keep("descriptionId", descriptionId);
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool setDate(DateTime date, bool isCreate) {
		return Keep("date", date);
	}

	[WebMethod(EnableSession = true)]
	[return: XmlElement("return")]
	public bool store(int index, bool lastMessage, byte[] data) {
		if (!Keep("index", index)) {
			return false;
		}
		string dir = Server.MapPath("files");
		Directory.CreateDirectory(dir);
		string name = string.Format("{0}_{1:yyyyMMdd}_{2}.{3}", Session["patientId"], Session["date"], index, Session["extension"]);
		File.WriteAllBytes(Path.Combine(dir, name), data);
		return true;
	}
}
