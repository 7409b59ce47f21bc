using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data.Common;
using System.Text.RegularExpressions;
namespace CalendarViewer
{
	/// <summary>
	/// Holidays importer
	/// </summary>
	public class ImportHolidays
	{
		/// <summary>
		/// Match regular exoressions
		/// </summary>
		private System.Text.RegularExpressions.Match m;
		/// <summary>
		/// boolean variable (true or false),
		/// false by default
		/// </summary>
		private bool IFilterByYear = false;
		/// <summary>
		/// Variable to store Year info
		/// </summary>
		private int IYear;
		/// <summary>
		/// Matches a region header such as "[Germany] 12"
		/// </summary>
		private Regex IRegionPattern = new Regex(@"\[(.+)\]\ (\d+)");
		/// <summary>
		/// Matches a holiday line such as "New Year's Day,2024/01/01"
		/// </summary>
		private Regex IHolidayPattern = new Regex(@"([^\,]+)\,([^\,]+)\,?");
		/// <summary>
		/// Array list of type object
		/// </summary>
		public ArrayList Regions = new ArrayList();

		/// <summary>
		/// Year-filtered mode: only dates whose year equals Year are kept, but every region is
		/// still listed, even with no dates.
		/// </summary>
		public ImportHolidays(int Year)
		{
			// Produce an arraylist, that filled from file
			// and sorted by REGIONS
			IFilterByYear = true;
			IYear = Year;
			ReadFromFile();
		}

		public ImportHolidays()
		{
			ReadFromFile();
		}
		/// <summary>
		/// Read holidays from *.HOL file
		/// </summary>
		private void ReadFromFile()
		{
			// Stays null until the first region header, so date lines before any header are
			// ignored.
			RegionData CurrReg = null;
			try
			{
				StreamReader str;
				try
				{
					// If the file cannot be opened, the holidays embedded in the assembly are read
					// instead.
					str = new StreamReader("HOLIDAYS.HOL");
				}
				catch (Exception ee)
				{
					str = new StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream
						("CalendarViewer.OUTLOOK.HOL"));
					ee.ToString();
				}
				string Line;
				using (str)
				{
					while ((Line = str.ReadLine()) != null)
					{
						// A [Region]
						// or
						// holiday, 1995-01-01
						m = IRegionPattern.Match(Line); // Check Region !!!
						// A header line can also match the date pattern below, but then CurrReg is
						// the new region and its text is seldom a valid date.
						if (m.Success)
						{
							// Region Was detected
							CurrReg = new RegionData(m.Groups[1].ToString());
							Regions.Add(CurrReg);
						}
						m = IHolidayPattern.Match(Line);
						try
						{
							// A date that fails to parse throws here and only that line is
							// skipped; reading goes on.
							if (m.Success && CurrReg != null)
							{
								// Region was detected and detect holiday,date.
								DateTime DT = Convert.ToDateTime(m.Groups[2].ToString());
								if (IFilterByYear)
								{
									if (DT.Year == IYear)
									{
										CurrReg.Content.Add(DT);
									}
								}
								else
								{
									CurrReg.Content.Add(DT);
								}
							}
						}
						catch (Exception ee)
						{
							Console.WriteLine(ee.Message);
						}
					}
				}
			}
			catch (Exception ee)
			{
				// Any other failure, such as a missing resource, is only logged and leaves Regions
				// with what was read so far.
				Console.WriteLine(ee.Message);
			}
		}

	}
}
