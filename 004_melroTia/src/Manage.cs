/*
 * Keeps one shared current function screen. GetFunctionScreen builds a new screen for a known name
 * and records it as current, SetCurrent replaces it directly, and ReleaseFunctionScreen closes and
 * clears it. GetFunctionScreen overwrites current without closing the earlier screen, so closing
 * it is left to ReleaseFunctionScreen. Tool bar and status bar setup is passed on to myToolBar and
 * myStatusBar.
 */
using System.Windows.Forms;
using Common;
using ObjectEditors;
using ObjectCollections;
using CommonDB;

namespace melroTia
{
	public class Manage
	{
		public Manage()
		{
		}
		public const string CONTROL_VERIFY = "controlVerify";
		public const string CONTROL_ARCHIVE = "controlArchive";
		public const string CONTROL_TEMPLATES = "controlTemplates";
		public const string CONTROL_MULTILABEL = "controlMultiLabel";
		public const string CONTROL_REPORTS = "controlReports";
		public const string CONTROL_VIEW = "controlView";
		public const string CONTROL_VIEWGRID = "controlViewGrid";
		public const string CONTROL_TRACKING_POINT = "controlTrackingPoint";
		
		/// <summary>
		/// Static, so every caller sees the same screen; it stays null until a screen is created or
		/// set.
		/// </summary>
		static BaseFunctionScreen current = null;
		public static BaseFunctionScreen GetCurrentScreen()
		{ return current; }
		public static void SetCurrent(BaseFunctionScreen bsf)
		{ current = bsf; }
		public static BaseFunctionScreen GetFunctionScreen(string screenName)
		{
			// The name is matched against the constants above. A name with no case, such as an
			// unknown string, falls through to return null and leaves current unchanged.
			switch (screenName) {
				case CONTROL_ARCHIVE:
					ControlArchive car = new ControlArchive();
					current = car;
					return car;
				case CONTROL_MULTILABEL:
					ControlMultiLabel multiLabel = new ControlMultiLabel();
					current = multiLabel;
					return multiLabel;
				case CONTROL_VERIFY:
					ControlVerify cvr = new ControlVerify();
					current = cvr;
					return cvr;
				case CONTROL_REPORTS:
					ControlVerify crs = new ControlVerify();
					current = crs;
					return crs;
				case CONTROL_VIEW:
					ControlViewGrid cvs = new ControlViewGrid();
					current = cvs;
					return cvs;
				case CONTROL_VIEWGRID:
					ControlViewGrid cvsg = new ControlViewGrid();
					current = cvsg;
					return cvsg;
				case CONTROL_TRACKING_POINT:
					ControlTrackingPoint tp = new ControlTrackingPoint();
					current = tp;
					return tp;
				}
			return null;
		}
		
		public static void ReleaseFunctionScreen()
		{
			// The null check makes a second release in a row do nothing.
			if (current !=null) current.CloseControl();
			current = null;
		}
		
		public static void InitToolBar(ToolStrip ts)
		{
			myToolBar.Init(ts);
		}
		public static void InitStatusBar(StatusBar sb)
		{
			myStatusBar.Init(sb);
		}

		public static void InitFilters(TabControl tc)
		{ }
	}
}
