/*
 * Client proxy for a remote SOAP attachment service. Each method sends one operation by name
 * through the base class's Invoke and unpacks the reply. No operation returns a value directly.
 * Instead, the first reply element becomes the boolean result and the second says whether the
 * reply carried that result at all, so a caller should trust the result only when the second is
 * true. RetrieveService gives the client a cookie container and calls authenticate, setServiceId,
 * setPatientId, setType, setAttribute and setDate in that order, then setExtension,
 * setDescriptionId and store once per file.
 */
namespace PelreNex.Service.WebReference {

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Web.Services.WebServiceBindingAttribute(Name="AttachmentServiceSoap", Namespace="http://tempuri.org/")]
	public partial class AttachmentService : global::Microsoft.Web.Services3.WebServicesClientProtocol {
		/// <summary>
		/// returnSpecified pairs with return by name, and it is true when the reply contained a
		/// return element.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/authenticate")]
		public void authenticate([global::System.Xml.Serialization.XmlElementAttribute("args")] string[] args, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			// The argument array must match the operation's parameters in order. Here it is a
			// single string array, which RetrieveService fills with the facility id and then the
			// encrypted id.
			object[] results = this.Invoke("authenticate", new object[] {
						args});
			// results[0] is the return value and results[1] is its presence flag, and both are
			// unboxed to bool.
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Sends the service id kept in session state. Its caller ignores the result.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setServiceId")]
		public void setServiceId(string serviceId, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("setServiceId", new object[] {
						serviceId});
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Sends the patient id that SetPatient stored in session state.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setPatientId")]
		public void setPatientId(string patientId, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("setPatientId", new object[] {
						patientId});
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Sends the first property that SetProperties stored.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setType")]
		public void setType(string type, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("setType", new object[] {
						type});
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Sends the second property that SetProperties stored.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setAttribute")]
		public void setAttribute(string attribute, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("setAttribute", new object[] {
						attribute});
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Sends a lower-cased extension without its dot, once before each file.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setExtension")]
		public void setExtension(string extension, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("setExtension", new object[] {
						extension});
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Sends the file's description id, or an empty string when it has none.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setDescriptionId")]
		public void setDescriptionId(string descriptionId, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("setDescriptionId", new object[] {
						descriptionId});
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Sends the parsed date and the isCreate flag as two arguments, in this order.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/setDate")]
		public void setDate(global::System.DateTime date, bool isCreate, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("setDate", new object[] {
						date,
						isCreate});
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}

		/// <summary>
		/// Uploads one file's bytes. The index counts files from 0 in the caller's enumeration
		/// order, and lastMessage is always true there. The client has RequireMtom set, so the byte
		/// array travels as an MTOM binary part.
		/// </summary>
		[global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/store")]
		public void store(int index, bool lastMessage, byte[] data, out bool @return, [global::System.Xml.Serialization.XmlIgnoreAttribute()] out bool returnSpecified) {
			object[] results = this.Invoke("store", new object[] {
						index,
						lastMessage,
						data});
			// The caller copies this result into its per-file flag only when returnSpecified is
			// true.
			@return = ((bool)(results[0]));
			returnSpecified = ((bool)(results[1]));
		}
	}

	/// <summary>
	/// Completion callback types, one per operation, each receiving the sender and an args object
	/// of the matching class declared below.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void authenticateCompletedEventHandler(object sender, authenticateCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void setAttributeCompletedEventHandler(object sender, setAttributeCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void setDateCompletedEventHandler(object sender, setDateCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void setDescriptionIdCompletedEventHandler(object sender, setDescriptionIdCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void setExtensionCompletedEventHandler(object sender, setExtensionCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void setPatientIdCompletedEventHandler(object sender, setPatientIdCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void setServiceIdCompletedEventHandler(object sender, setServiceIdCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void setTypeCompletedEventHandler(object sender, setTypeCompletedEventArgs e);

	/// <summary>
	/// The args classes that follow derive from EventArgs and declare no members, so a handler gets
	/// nothing beyond the sender.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void storeCompletedEventHandler(object sender, storeCompletedEventArgs e);

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class authenticateCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class setAttributeCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class setDateCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class setDescriptionIdCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class setExtensionCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class setPatientIdCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class setServiceIdCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class setTypeCompletedEventArgs : global::System.EventArgs {
	}

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public partial class storeCompletedEventArgs : global::System.EventArgs {
	}
}
