/*
 * Shared helpers for the viewer: drawing colours, a yes/no prompt, runtime and theme checks,
 * localized strings and HSL colour math. Once LoadLibs finds the native message function,
 * GetString reads texts through it; otherwise GetString falls back to the embedded string
 * resources. LoadLibs and UnloadLibs share the module handle kept in a static field. The colour
 * helpers derive lighter or grey variants, mostly by converting through HSL and clamping each
 * channel at 255.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;

namespace CalendarViewer
{
	public class Common
	{

		// Generic colors
		public const string	   ConflictingPeriodText = "...";
		public static Color    DefaultFrameColor = SystemColors.ActiveBorder;
		public static Color    DefaultDayTypeFrameDisabledColor = SystemColors.Control;
		public static Color    FrameColor = Color.FromArgb(127,157,185);
		public static Color    FillColor = Color.FromArgb(234,240,232);
		public static Color    DayTypeFrameDisabledColor = Color.FromArgb(189,207,214);

		public const string    EndOfDay = "24:00";

		// use to read string resources
		private static ResourceManager StringResources = new ResourceManager("CalendarViewer.Strings", Assembly.GetExecutingAssembly());

		/// <summary>
		/// Starts as zero; it stays zero under Mono or when loading fails, which sends GetString to
		/// the resources.
		/// </summary>
		private static IntPtr PtrEXOGlib = new System.IntPtr();

		[DllImport("UxTheme", EntryPoint = "IsAppThemed")]
		public static extern bool IsAppThemed ();

		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
		private static extern IntPtr LoadLibrary(string dllToLoad);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
		private static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

		[DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
		private static extern bool FreeLibrary(IntPtr hModule);

		/// <summary>
		/// GetDelegateForFunctionPointer uses this signature and the Cdecl convention to call the
		/// native export.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate string EXOmsgTaskGetClientMsg(int TheClient, string MsgFile, int MsgCode, int InFlags, int OutFlags);

		private static EXOmsgTaskGetClientMsg GetMsgDelegate;

		/// <summary>
		/// GetString appends LanguageExt, the current culture's three-letter Windows language name
		/// (for example "ENU"), to form the message file name.
		/// </summary>
		public static string LanguageFile = @"Prod:\Texts\Calendar Viewer.";
		public static string LanguageExt = CultureInfo.CurrentCulture.ThreeLetterWindowsLanguageName;

		public enum GridStepType
		{
			FiveMinutes = 2,
			TenMinutes = 4,
			FifteenMinutes = 6,
			HalfHour = 12,
			Hour = 24
		};

		public enum TimeChangeType
		{
			Start = 0,
			Stop = 1,
			Move = 2,
			MoveLeft = 3,
			MoveRight = 4
		};


		public static DialogResult YesNoMessage( string Message, MessageBoxDefaultButton MessageBoxDefaultButton )
		{
			// Displays the MessageBox.
			return ( MessageBox.Show(Message, "Calendar Viewer", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton  ) );
		}

		public static bool IsRunningOnMono()
		{
			// The type "Mono.Runtime" resolves only under Mono, so a non-null result identifies
			// that runtime.
			return (Type.GetType("Mono.Runtime") != null);
		}

		public static bool IsThemed()
		{
			// Mono is tested first so the UxTheme import is never called there.
			if (IsRunningOnMono())
			{
				return false;
			}
			else
			{
				return IsAppThemed();
			}
		}


		public static void LoadLibs()
		{
			if (!IsRunningOnMono())
			{
				// load the library and get the entry point
				PtrEXOGlib = LoadLibrary("EXOGLib.DLL");

				if ( PtrEXOGlib != System.IntPtr.Zero )
				{
					IntPtr PmsgPtr = GetProcAddress(PtrEXOGlib, "EXOmsgTaskGetClientMsg");
					// If the export is absent, the delegate stays null and GetString keeps using
					// the resources.
					if ( PmsgPtr != System.IntPtr.Zero )
						GetMsgDelegate = (EXOmsgTaskGetClientMsg) Marshal.GetDelegateForFunctionPointer(PmsgPtr, typeof(EXOmsgTaskGetClientMsg));
				}
			}
		}

		public static void UnloadLibs()
		{
			if (!IsRunningOnMono())
			{
				// unload the library
				FreeLibrary(PtrEXOGlib);
			}
		}

		public static string GetString(int Index)
		{
			// Needs both the handle and the delegate; the fallback resource key is the index as
			// decimal text, so 42 looks up "42".
			if ( PtrEXOGlib != System.IntPtr.Zero && GetMsgDelegate != null )
				return (GetMsgDelegate(0, LanguageFile + LanguageExt, Index, 0, 0));
			else
				return (StringResources.GetString(Index.ToString(), System.Globalization.CultureInfo.CurrentCulture));
		}



		public static Color GetBrightColor(Color Color)
		{
			// Hue comes in degrees and is scaled to the 0–1 range that HSLtoRGB takes.
			double dHue = Color.GetHue()/360;
			double dSat = Color.GetSaturation();
			double dLit = Color.GetBrightness();
			// Lightness can exceed 1 here, for example 0.8 becomes 1.28; HSLtoRGB then clamps the
			// channels that pass 255.
			dLit *= 1.6;


			return HSLtoRGB(dHue, dSat, dLit);
		}

		public static Color GetGrayedOutColor(Color Color)
		{
			// Halves each channel and adds an offset, pulling toward a light grey: black gives
			// (105,113,107) and white gives (232,240,234).
			int R = (Color.R / 2) + 105;
			int G = (Color.G / 2) + 113;
			int B = (Color.B / 2) + 107;

			if (R > 255)
				R = 255;
			if ( G > 255)
				G = 255;
			if ( B > 255)
				B = 255;

			return Color.FromArgb(R, G, B);
		}


		public static System.Drawing.Color GetGrayedOutColor2(System.Drawing.Color Color)
		{
			double Hue = Color.GetHue()/360;
			// A tiny non-zero saturation gives a grey of the colour's lightness.
			double Sat = 0.001;		// Set this really close to zero to show greyscale
			double Lum = Color.GetBrightness();

			return HSLtoRGB(Hue, Sat, Lum); 

		}




		// Converts HSL to RGB
		public static System.Drawing.Color HSLtoRGB(double H, double S, double L)
		{
			int R = 0, 
				B = 0, 
				G = 0;
			// H, S, L are expected to be in [0, 1]

			if( L == 0 ) 
			{
				// Zero lightness is black whatever the hue and saturation.
				R = G = B = 0; 
			}
			else
			{
				// With zero saturation this returns the grey of lightness L.
				if( S == 0 ) 
				{
					R = G = B = (int) (L*255); 
				}
				else 
				{
					double temp2, temp1;

					// temp2 and temp1 are the highest and lowest channel levels; for H=0, S=1,
					// L=0.5 they are 1 and 0.
					if( L <= 0.5 ) 
						temp2 =  L * ( 1.0 + S);
					else    
						temp2 = L + S - ( L * S );

					temp1 = 2 * L - temp2; 

					// Red, green and blue read the hue shifted by plus one third, zero and minus
					// one third of a turn.
					double[] temp3 = {H + ( 1.0/3.0 ), H, H - ( 1.0/3.0 )};
					double[] color = new double[3];

					for( int i = 0; i < 3; i++ ) 
					{
						// Wraps each shifted hue back into 0–1, so the red case's -1/3 becomes
						// 2/3.
						if( temp3[i] < 0 ) 
							temp3[i] += 1.0;
						if( temp3[i] > 1 ) 
							temp3[i] -= 1.0;

						// Piecewise ramp: rises over the first sixth, holds at temp2 to one half,
						// falls until two thirds, then rests at temp1; the example above yields
						// (255,0,0).
						if( 6.0 * temp3[i] < 1 ) 
							color[i] = temp1 + ( temp2 - temp1 ) * temp3[i] * 6.0;
						else if( 2.0 * temp3[i] < 1 ) 
							color[i] = temp2;
						else if( 3.0 * temp3[i] < 2.0 )
							color[i] = ( temp1 + ( temp2 - temp1 ) * ( ( 2.0/3.0 ) - temp3[i] ) * 6.0);
						else 
							color[i] = temp1;
					}

					// The cast truncates, so 0.999 gives 254, not 255.
					R = (int) (color[0]*255);
					G = (int) (color[1]*255);
					B = (int) (color[2]*255);
				}
			}

			// Only the upper bound is clamped; lightness above 1, as GetBrightColor can pass,
			// drives channels past 255.
			if ( R > 255 )
					R = 255;
			if ( G > 255)
					G = 255;
			if ( B > 255)
				B = 255;

			return Color.FromArgb(R, G, B);
		}

	}
}
