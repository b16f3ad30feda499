/*
 * Builds whichever IAttachment implementation the Attachment app setting names, by reflection,
 * throwing if unresolvable.
 */
using System;
using System.Configuration;

namespace PelreNex.Service.Impl
{
	public static class AttachmentFactory
	{
		public static IAttachment Create() {
			Type t = Type.GetType(ConfigurationManager.AppSettings["Attachment"], true);
			return (IAttachment)Activator.CreateInstance(t);
		}
	}
}
