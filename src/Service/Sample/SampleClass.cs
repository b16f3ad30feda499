/*
 * A minimal IAttachment that accepts any credentials and stores the patient and the first two
 * properties. It reports the current time as its only date, with empty content and no files, so
 * RetrieveService.GetFiles returns Success for it.
 */
using System;
using PelreNex.Service.Impl;
using System.Collections.Generic;

namespace PelreNex.Service.Sample
{
	public class SampleClass : IAttachment
	{
		string _patientId = string.Empty;
		string _type = string.Empty;
		string _attribute = string.Empty;

		public bool Authenticate(string[] args) {
			return true;
		}

		public string GetPatient() {
			return _patientId;
		}

		public void SetPatient(string patientId) {
			_patientId = patientId;
		}

		public void SetProperties(string[] props) {
			// Needs at least two entries, otherwise it throws IndexOutOfRangeException.
			_type = props[0];
			_attribute = props[1];
		}

		public DateTime[] GetDates(DateTime startDate, DateTime endDate, bool diff) {
			return new DateTime[] { DateTime.Now };
		}

		public string GetContent(DateTime date) {
			return string.Empty;
		}

		public Dictionary<string, string> GetFiles(DateTime date) {
			return new Dictionary<string, string>();
		}
	}
}
