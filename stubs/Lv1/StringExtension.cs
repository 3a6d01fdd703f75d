// Stands in for the Lv1 utility library: string parsing.
using System.Globalization;

namespace Lv1
{
	public static class StringExtension
	{
		/// <summary>Parses a number written with a '.' decimal point, whatever the machine's culture.</summary>
		public static float ToFloat(this string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
