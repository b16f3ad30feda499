/*
 * The contract a per-session attachment source must meet: authentication, the current patient and
 * properties, and the dates, content and files available for a given date.
 */
using System;
using System.Collections.Generic;
namespace PelreNex.Service.Impl
{
	public interface IAttachment
	{
		bool Authenticate(string[] args);
		string GetPatient();
		void SetPatient(string patientId);
		void SetProperties(string[] props);
		DateTime[] GetDates(DateTime startDate, DateTime endDate, bool diff);
		string GetContent(DateTime date);
		Dictionary<string, string> GetFiles(DateTime date);
	}
}
