/*
 * Pairs a Template object with fixed pixel layout constants for margins, line spacing, and label
 * and control positions and widths, as a myClient subclass.
 */
using Common;
using ObjectCollections;
using ObjectEditors;
using CommonDB;
using newDB;

namespace melroTia
{
	//=======================myTemplate================================
	class myTemplate : myClient
	{
		const int X_MARGIN		= 5;
		const int Y_MARGIN		= 20;
		const int Y_LINE		= 30;
		const int Y_LABEL_OFFSET= 3;
		const int LABEL_WIDTH	= 120;
		const int CONTROL_X		= 130; 
		const int CONTROL_WIDTH	= 178;
		const int CONTROL_FROMTO_WIDTH = 150;
		public	ObjectCollections.Template	tplt = null;
		public myTemplate(ObjectCollections.Template _tplt)
		{
			tplt = _tplt;
		}
	}
}
