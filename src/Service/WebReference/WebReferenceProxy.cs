namespace PelreNex.Service.WebReference {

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

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	public delegate void storeCompletedEventHandler(object sender, storeCompletedEventArgs e);
}
