/*
 * mwTemplate is a Template for cassette and slide writer devices. It lays its mwField fields out
 * in fieldOrder, draws them on the shared panel for editing, and sends a record's values to the
 * matching device when printing. The mouse handlers act only while this instance is
 * Template.currentTemplate: a press selects the field under the pointer into the property grid,
 * and hovering over a field shows a hand cursor. Painting runs InitPage for the page size, resizes
 * the panel to fit at mwzoom, then Draw recomputes positions through CalcPositions and blits each
 * field's bitmap. The static mode and lastPoint are shared by every instance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Common;
using newDB;
using System.Drawing.Printing;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for mwTemplate.
	/// </summary>
	public class mwTemplate : Template
	{
		public mwTemplate()
		{
		}

		public static int mode = MD_IDLE;
		/// <summary>
		/// Updated on each press and move, so each move computes its delta from the previous
		/// pointer position.
		/// </summary>
		public static Point lastPoint = new Point(0, 0);
		/// <summary>
		/// Zoom used for hit tests and for sizing the panel.
		/// </summary>
		public float mwzoom = 1.0f;
		public const int MD_IDLE = 0;
		public const int MD_FIELD_DRAGGING	= 5;

		private myFonts				fonts = new myFonts();
		private System.Drawing.Pen	linePen = new System.Drawing.Pen(Color.LightGray);
		private System.Drawing.SolidBrush fontBrush = new System.Drawing.SolidBrush(Color.Blue);
		private System.Drawing.SolidBrush hiliteBrush = new SolidBrush(Color.LightBlue);

		public const string MW_COMMAND_START = "$";
		public const string MW_NEW_LINE = "#N";
		public const string MW_INCREMENT = "#I";
		public const string MW_QUANTITY = "#G";
		public const string MW_HOPPER = "#H";
		public const string MW_FONT = "#";
		public const string MW_CR = "\r";
		public const string MW_BARCODE = "#M";
		public const string MW_BARCODE_DATA = "^";

		#region Layout draw code

		public override void panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The panel is shared by all templates, so each handler returns early unless this
			// template is the current one.
			if (Template.currentTemplate != this)
				return;

			Template.panel.Cursor = Cursors.Default;
			mode = MD_IDLE;
		
		}
		public override void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (Template.currentTemplate != this)
				return;

			lastPoint = e.Location;

			//determine if the mouse clicked on a field
			bool	selected = false;
			Point	p = new Point();
			// Panel coordinates become template-relative: a click at (110, 50) with Left 10 and
			// Top 20 tests point (100, 30).
			p.X = e.X - this.Left;
			p.Y = e.Y - this.Top;
			// The first field in collection order that contains the point wins.
			foreach (mwField f in fields)
				if (f.Contains(p,mwzoom))
				{
					selected = true;
					field.propertyGrid.SelectedObject = f;
					Template.panel.Invalidate();
					break;
				}

			// Clicking empty space clears the property grid selection.
			if (!selected)
			{
				field.propertyGrid.SelectedObject = null;
				mode = MD_IDLE;
			}
		}	
		public override void panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (Template.currentTemplate != this)
				return;
			
			//mouse position
			float mx = e.X - lastPoint.X;
			mx /= mwzoom;
			float my = e.Y - lastPoint.Y;
			my /= mwzoom;
			lastPoint = e.Location;

			switch (mode)
			{
				case MD_IDLE: //test for hand cursor
					Point p = new Point();
					p.X = e.X - this.Left;
					p.Y = e.Y - this.Top;
					mwField hoverField = null;
					foreach (mwField f in this.fields)
					{
						if (f.Contains(p,mwzoom))
						{
							hoverField = f;
							break;
						}
					}
					if (hoverField != null)
					{
						// The cursor is assigned only when it changes.
						if (Template.panel.Cursor != Cursors.Hand)
							Template.panel.Cursor = Cursors.Hand;
					}
					else
					{
						if (Template.panel.Cursor != Cursors.Default)
							Template.panel.Cursor = Cursors.Default;
					}
					break;
			}
			
		}

		public void Draw(Graphics g, itemVal record, bool label, System.Drawing.Color bkCol, bool forPrint)
		{
			int width = this.Width;
			int height = this.Height;

			// The editor view draws a light grey template-sized bitmap; the label view fills with
			// the given background colour instead.
			if (!label)
			{
				width = this.Width;
				height = this.Height;
				Bitmap picture = new Bitmap(width,height);
				Graphics gIm = Graphics.FromImage(picture);
				gIm.FillRectangle(Brushes.LightGray,0,0,width,height);
				g.DrawImageUnscaled((Image)picture,this.Left,this.Top);
			}
			else
			{
				g.FillRectangle(new SolidBrush(bkCol),this.Left,this.Top,this.Width,this.Height);
				g.DrawRectangle(new System.Drawing.Pen(bkCol),this.Left,this.Top,this.Width,this.Height);
			}

			// Field positions are recomputed on every draw, so any earlier Left and Top values are
			// overwritten by the layout rules.
			this.CalcPositions(width);
			
			//foreach field on template draw in relative position
			foreach (mwField fld in fields)
			{
				// Each field image is drawn at the field's position offset by the template's Left
				// and Top.
				Image im = fld.GetBitmap(record,bkCol,label, forPrint, -1);
				Point p = new Point(System.Convert.ToInt32(fld.Left) + this.Left,System.Convert.ToInt32(fld.Top) + this.Top);
				g.DrawImage(im,p);
			}
		}

		/// <summary>
		/// Takes the larger of the template's own right and bottom edges and every field's Right
		/// and Bottom. Convert.ToInt32 rounds halves to even, so 325.5 becomes 326.
		/// </summary>
		public Point GetMaxDims()
		{
			float w = Left + Width;
			float h = Top + Height;
			foreach (mwField fld in this.fields)
			{
				if (w < fld.Right)
					w = fld.Right;
				if (h < fld.Bottom)
					h = fld.Bottom;
			}
			return new Point(System.Convert.ToInt32(w),System.Convert.ToInt32(h));
		}
		
		public override void ResizeDrawArea(float zoom)
		{
			if (Template.panel == null)
				return;
			
			Point p = GetMaxDims();
			// The panel size is the extent times zoom: a 325 by 80 extent at zoom 2 gives 650 by
			// 160.
			Template.panel.Width = System.Convert.ToInt32(p.X * zoom);
			Template.panel.Height = System.Convert.ToInt32(p.Y * zoom);
		}
		
		public override void panel_Paint(object sender, PaintEventArgs e)
		{
			if (Template.currentTemplate == null)
				return;
			
			if (Template.currentTemplate != this)
				return;	

			// InitPage must run before the resize, so the page size for the device type is set
			// before the extent is measured.
			InitPage();
			System.Drawing.Graphics g = e.Graphics;
			ResizeDrawArea(mwzoom);
			Draw(g,GetRecord(),false,Color.White, false);
		}
	
		public mwField GetFieldContaining(Point p)
		{
			foreach (mwField fld in this.fields)
				if (fld.Contains(p,mwzoom))
					return fld;
			return null;
		}

		#endregion

		/// <summary>
		/// Barcode fields with zero width are first sized from a rendered sample with borders
		/// removed. Then every field is marked unplaced, and fields are placed in fieldOrder. The
		/// first goes at the drawing cursor. A KeepWithLast field goes at the cursor when it fits
		/// beside the previous field. Otherwise the code walks left from the previous field to find
		/// a row to drop under. When nothing fits, the field goes at x 0 below the lowest placed
		/// field.
		/// </summary>
		public void CalcPositions(int width)
		{
			int maxBottom = -1;

			//determin barcode image size and adjust barcode field sizes to match
			//set all placed properties to false
			foreach(mwField fld in fields)
			{
				if (fld.Barcode.IsBarcode())
				{
					if (fld.Width == 0)
					{
						// Sized once: a nonzero width skips this on later calls.
						Bitmap im = (Bitmap) fld.Barcode.GetImage("12345",6);
						fld.RemoveBorders(ref im);
						fld.Height = im.Height;
						fld.Width = im.Width;
					}
				}
				fld.placed = false;
			}

			//reset next drawing coord and move first item
			mwField.resetDrawingCursor();

			mwField lastField = null;
			mwField thisField = null;
			//1st field at origin
			ArrayList fldsInOrder = this.GetFieldsInOrder();
			for (int i = 0; i < fldsInOrder.Count; i++)
			{
				thisField = (mwField) fldsInOrder[i];
				if (i == 0)
				{
					thisField.SetPositionToCurrent();
					thisField.placed = true;
				}
				else
				{
					// Reset for each field, so a row height is never carried from one placement to
					// the next.
					maxBottom = -1; //new row
					bool gotSpace = false;
					lastField = (mwField)fldsInOrder[i-1];
					if (thisField.Position == "KeepWithLast")
					{
						if (thisField.canFit(lastField))
						{
							thisField.SetPositionToCurrent();
							thisField.placed = true;
							gotSpace = true;
						}
					}
					else
					{
						bool contFlag = true;
						mwField current = lastField;
						do 
						{
							if (current.isLeftMost())
							{
								// A leftmost field has nothing to its left, so the new field goes
								// directly under it.
								thisField.SetPosition(System.Convert.ToInt32(current.Left),current.bottom());
								thisField.placed = true;
								gotSpace = true;
								contFlag = false;
							}
							else 
							{
								// Probes 2 pixels left of the current field and 2 below its top to
								// find its left neighbour. For a field at Left 100 and Top 40, the
								// probe is (98, 42).
								Point p = new Point(System.Convert.ToInt32(current.Left)-2,System.Convert.ToInt32(current.Top)+2);
								mwField fldAbove = this.GetFieldContaining(p);
								if (fldAbove != null)
								{
									// If the neighbour's bottom is 60 and the current field's
									// bottom is 40, diff is 20 and the new field drops under the
									// current one at (100, 40). Equal bottoms move the walk one
									// field further left.
									int diff = fldAbove.bottom() - current.bottom();
									if (diff == 0)
									{
										current = fldAbove;
									}
									else if (diff > 0)
									{
										//next to field above
										thisField.SetPosition(System.Convert.ToInt32(current.Left),current.bottom());
										thisField.placed = true;
										gotSpace = true;
										contFlag = false;
									}
									else
									{
										// Keeps the bottom of the first shorter row met, which is
										// used if the walk reaches a leftmost neighbour.
										if (maxBottom == -1)
											maxBottom = current.bottom();
										//next to field above
										if (fldAbove.isLeftMost())
										{
											thisField.SetPosition(0,maxBottom);
											thisField.placed = true;
											gotSpace = true;
											contFlag = false;
										}
										else
											current = fldAbove;
									}
								}
								else
									contFlag = false;
							}
						} while (contFlag);
					}

					// If placed bottoms are 30, 75 and 50, route is 75 and the field goes to (0,
					// 75).
					if (!gotSpace)
					{
						//find largest bottom of placed fields and
						//position under them
						int route = 0;
						foreach (mwField fld in fldsInOrder)
						{
							if (fld.placed)
							{
								if (System.Convert.ToInt32(fld.Bottom) > route)
									route = System.Convert.ToInt32(fld.Bottom);
							}
						}
						thisField.SetPosition(0,route);
						thisField.placed = true;
					}
				}
			}
			
		}

		public override void sortFieldOrder()
		{
		}

		/// <summary>
		/// The result is an array indexed by fieldOrder. Fields whose order is at or past Count are
		/// left out, a later field with the same order overwrites an earlier one, and unused slots
		/// stay null.
		/// </summary>
		public string[] GetFields()
		{
			string [] temp = new string[fields.Count];
			foreach (mwField fld in this.fields)
			{
				if (fld.fieldOrder < fields.Count)
					temp[fld.fieldOrder] = fld.Name;
			}
			return temp;
		}

		public ArrayList GetFieldsInOrder()
		{
			string [] temp = this.GetFields();
			ArrayList ar = new ArrayList();
			foreach (string name in temp)
			{
				// Null and empty slots are skipped, so gaps in fieldOrder do not appear in the
				// result.
				if ((name != null) && (name != ""))
					ar.Add((mwField)this.GetField(name));
			}
			return ar;
		}

		public override void Remove(field lfld)
		{
			//update field order numbers
			mwField fld = (mwField)lfld;
			// Every field after the removed one shifts down by one: removing order 2 from orders 0
			// to 4 turns 3 and 4 into 2 and 3.
			int origin = fld.fieldOrder;
			foreach (mwField temp in fields)
				if (temp.fieldOrder > origin)
					temp.fieldOrder--;
			base.Remove (lfld);
		}

		/// <summary>
		/// Process fields and send to device.
		/// </summary>
		public override int doPrint(itemVal record, bool lastCassette)
		{
			Template.currentTemplate = this;

			//write data to device
			int ret = 1;
			switch (this.DeviceType)
			{
				case "CassetteMicrowriter":
				case "SlideLaserwriter":
				case "SlideOnDemandLaserwriter":
				case "SlideMicrowriter":
					//find device to print on
					foreach (Device d in Moniter.thisMoniter.devices)
						if (d.Type == this.DeviceType) 
						{
							DeviceMicrowriter dm = (DeviceMicrowriter)d;
							//Get Comport
							if (dm.ComPorts.Count > 0)
							{
								ComPort cp = dm.ComPorts[0];
								//Open
								if ((cp != null) && (cp.Direction == "Out"))
								{
									if (cp.Open())
									{
										//send data
										//assemble and scan order by fieldOrder
										ArrayList trawler = new ArrayList((ICollection)Template.currentTemplate.fields);
										ArrayList thisFields = new ArrayList();
										mwField current = null;
										while (trawler.Count > 0)
										{
											current = (mwField)trawler[0];
											int currentOrder = current.fieldOrder;
											//find lowest field order number
											foreach (mwField fld in trawler)
											{
												if (fld.fieldOrder < currentOrder)
												{
													current = fld;
													currentOrder = fld.fieldOrder;
												}
											}

											//move to fields array
											thisFields.Add(current);
											//remove from trawler
											trawler.Remove(current);
										}
						
										//assemble transmission string
										string trans = "";
										// Values are joined with commas: barcode fields send the
										// raw value, other fields go through FormatVal. For
										// example, "A" and "B" give "A,B".
										foreach (mwField fld in thisFields)
										{
											if (trans != "")
												trans += ",";
											
											if (fld.Barcode.IsBarcode())
												trans += record.GetVal(fld.Name);
											else
												trans += fld.FormatVal(record.GetVal(fld.Name));
										}

										//write string
										if (!cp.WriteString(trans))
										{
											// A failed write is shown to the user, but the port is
											// still closed and 0 is returned.
											System.Windows.Forms.MessageBox.Show("Error: "+cp.lastError);
										}
										else
										{										
											//wait for job to compete
											System.Threading.Thread.Sleep(15000);
										}
										//close
										cp.Close();
										ret = 0;
									}
								}
							}
							else
							{
								// A device with no COM ports writes GetMWOutput, not the comma
								// string, to each non-null outgoing cache directory. Each file is
								// named by the current tick count.
								if (dm.CacheDirectorys != null)
								{
									foreach (CacheDirectory cd in dm.CacheDirectorys)
									{
										if (cd != null)
										{
											if (cd.Direction == "Out")
											{
												//write string
												System.String data = dm.GetMWOutput(record);
												cd.SaveFile(data,System.DateTime.Now.Ticks.ToString());
												ret = 0;
											}
										}
									}
								}
							}
							// Stops at the first device of the matching type, whether or not
							// anything was sent.
							break;
						}
					break;
			}
			return ret;
		}

		public override void InitPage()
		{
			// Sets a fixed page size per device type; any other type keeps its current size.
			switch (this.DeviceType)
			{
				case "CassetteMicrowriter":
					Width = 325;
					Height = 80;
					break;
				case "SlideLaserwriter":
				case "SlideMicrowriter":
				case "SlideOnDemandLaserwriter":
					Width = 325;
					Height = 240;
					break;
			}
		}

	}
}
