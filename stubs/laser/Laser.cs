// Stand-in for the Slide LaserWriter driver library (namespace laser): a device is not rebuilt.
// Laser.AddRecord keeps every job it is handed, in memory and appended as text
// to a file (Laser.RecordFile: the LASER_RECORDS_FILE environment variable, or laser-records.txt
// in the temporary folder, /tmp/laser-records.txt here), so that a run can be checked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace laser
{
	public static class Laser
	{
		/// <summary>The jobs handed over so far, oldest first.</summary>
		private static readonly List<LWTemplate> records = new List<LWTemplate>();

		public static string RecordFile
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("LASER_RECORDS_FILE");
				if (string.IsNullOrEmpty(file))
					file = Path.Combine(Path.GetTempPath(), "laser-records.txt");
				return file;
			}
		}

		/// <summary>
		/// Takes one job. The file gets one "record" line (tab-separated: name, key as DateTime
		/// ticks and as text, hoppers, outlets) followed by one "field" line per field (left, top,
		/// width, horizontal justification, text).
		/// </summary>
		public static void AddRecord(LWTemplate lw)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("record\t").Append(lw.Name)
				.Append('\t').Append(lw.key.Ticks.ToString(CultureInfo.InvariantCulture))
				.Append('\t').Append(lw.key.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture))
				.Append("\thopper=").Append(Join(lw.Hopper))
				.Append("\toutlet=").Append(Join(lw.Outlet))
				.Append('\n');
			foreach (LWField f in lw.fields)
			{
				sb.Append("field\t").Append(f.Left.ToString(CultureInfo.InvariantCulture))
					.Append('\t').Append(f.Top.ToString(CultureInfo.InvariantCulture))
					.Append('\t').Append(f.Width.ToString(CultureInfo.InvariantCulture))
					.Append('\t').Append(f.JustifyHorizontal)
					.Append('\t').Append(f.Text)
					.Append('\n');
			}
			lock (records)
			{
				records.Add(lw);
				File.AppendAllText(RecordFile, sb.ToString(), Encoding.UTF8);
			}
		}

		private static string Join(int[] values)
		{
			if (values == null)
				return "";
			string[] s = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				s[i] = values[i].ToString(CultureInfo.InvariantCulture);
			return string.Join(",", s);
		}
	}
}
