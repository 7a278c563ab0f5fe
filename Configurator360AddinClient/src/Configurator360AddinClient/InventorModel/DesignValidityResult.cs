/*
 * Gathers error and warning messages for one document and formats them into a single text for
 * display. A result with no messages formats to an empty string.
 */
using System.Collections.Generic;
using System.Text;

namespace Configurator360AddinClient.InventorModel
{
	// Collect error and warning messages for a single document
	class DesignValidityResult
	{
		private readonly string documentDisplayName;
		/// <summary>
		/// The lists keep insertion order and allow duplicates, so messages print in the order they
		/// were added, repeats included.
		/// </summary>
		private List<string> _errorMessages = new List<string>();
		private List<string> _warningMessages = new List<string>();

		internal DesignValidityResult(string documentDisplayName)
		{
			this.documentDisplayName = documentDisplayName;
		}

		internal void AddError(string message)
		{
			_errorMessages.Add(message);
		}

		internal void AddWarning(string message)
		{
			_warningMessages.Add(message);
		}

		internal int WarningCount
		{
			get { return _warningMessages.Count; }
		}

		internal int ErrorCount
		{
			get { return _errorMessages.Count; }
		}

		public override string ToString()
		{
			// The empty string lets callers test whether there is anything to report.
			if (WarningCount == 0 && ErrorCount == 0)
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder();
			// Errors take precedence: the header says the document cannot be used, and any
			// warnings follow under a second header. With only warnings, the text ends with a
			// question asking whether to upload anyway.
			if (ErrorCount > 0)
			{
				string header = string.Format(ValidationMessages.DocumentCannotBeUsed, documentDisplayName);
				AddHeaderAndMessages(sb, header, _errorMessages);
				if (WarningCount > 0)
				{
					sb.AppendLine();
					AddHeaderAndMessages(sb, ValidationMessages.AdditionalWarnings, _warningMessages);
				}
			}
			else if (WarningCount > 0)
			{
				string header = string.Format(ValidationMessages.DocumentMayNotWork, documentDisplayName);
				AddHeaderAndMessages(sb, header, _warningMessages);
				sb.AppendLine();
				sb.AppendLine(ValidationMessages.DoYouWantToUploadQuestion);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The header and each message are each followed by a blank line, so a header with two
		/// messages yields six lines.
		/// </summary>
		private static void AddHeaderAndMessages(StringBuilder sb, string header, IEnumerable<string> messages)
		{
			sb.AppendLine(header);
			sb.AppendLine();
			foreach (var message in messages)
			{
				sb.AppendLine(message);
				sb.AppendLine();
			}
		}
	}
}
