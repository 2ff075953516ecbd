/*
 * Packs a string array into one '/'-separated string with each item percent-escaped, so a '/'
 * inside an item cannot split it, and unpacks it again. Parse keeps the current Args on null or
 * empty input and drops empty segments, so empty items do not survive a round trip.
 */
using System;

namespace PE.StartupParameters
{
	class ExplorerStartupArguments
	{
		public ExplorerStartupArguments()
			: this(null)
		{ }
		public ExplorerStartupArguments(string[] args)
		{
			Args = args ?? (new string[0]);
		}

		public string[] Args { get; protected set; }

		const char Separator = '/';

		public override string ToString()
		{
			string[] escapeArgs = Array.ConvertAll(Args, item => Uri.EscapeDataString(item));

			return string.Join(Separator.ToString(), escapeArgs);
		}
		public void Parse(string str)
		{
			if (!string.IsNullOrEmpty(str))
			{
				string[] escapedArgs = str.Split(new char[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

				Args = Array.ConvertAll(escapedArgs, item => Uri.UnescapeDataString(item));
			}
		}
	}
}
