/*
 * Builds a StatusBar with three spring-sized text panels, a fixed 85-pixel fourth panel for a
 * connection icon and label, and a hidden progress bar that is placed over the panels while work
 * runs. The public methods call themselves again on the UI thread when used from another thread,
 * and all but WaitCursor change the panels while holding the shared locker object. BeginProgress
 * and EndProgress work in pairs and may nest: each Begin pushes p0's text onto oldText, and the
 * bar, cursor and Moniter.tsMain return to normal only when the last saved text is popped.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Status bar with text panels, connection indicator and progress bar.
	/// </summary>
	public class myStatus : StatusBar
	{
		public ProgressBar pb=new ProgressBar();
		public StatusBarPanel p0=new StatusBarPanel(),p1=new StatusBarPanel(),p2=new StatusBarPanel(),p3=new StatusBarPanel();
		public ArrayList oldText=new ArrayList();
		public object locker=new object();

		/// <summary>
		/// The icon files are loaded when the control is constructed, so a missing file makes
		/// construction throw.
		/// </summary>
		public Icon icoTalveRioNotConnected=new Icon(myConstants.folderImages+"redLight.ico");
		public Icon icoTalveRioConnecting=new Icon(myConstants.folderImages+"orangeLight.ico");
		public Icon icoTalveRioConnected=new Icon(myConstants.folderImages+"greenLight.ico");
		public Icon icoPrintMateConnected=new Icon(myConstants.folderImages+"printmate_2.ico");


		/// <summary>
		/// Mode values for SetConnectStatus; any other number leaves p3 unchanged.
		/// </summary>
		public const int CS_TALVERIO_NOT_CONNECTED=1;
		public const int CS_TALVERIO_CONNECTING=2;
		public const int CS_TALVERIO_CONNECTED=3;
		public const int CS_PRINTMATE_CONNECTED=4;
		public const int CS_PRINTMATE_NOT_CONNECTED=5;
		
		public const int PROGRESS_HEIGHT=14; //height of progress bar

		public myStatus()
		{
			p0.AutoSize=StatusBarPanelAutoSize.Spring;
			p1.AutoSize=StatusBarPanelAutoSize.Spring;
			p2.AutoSize=StatusBarPanelAutoSize.Spring;
			p3.Width=85;

			Panels.Add(p0);
			Panels.Add(p1);
			Panels.Add(p2);
			Panels.Add(p3);
			
			pb.Visible=false;
			pb.Style=ProgressBarStyle.Blocks;
			this.Controls.Add(pb);
		}
		private delegate void dlgSetText(string text,int panel);
		public void SetText(string text,int panel)
		{
			if(this.InvokeRequired)
			{
				dlgSetText d=new dlgSetText(this.SetText);
				// Invoke blocks the calling thread until the UI thread has set the text; panel is
				// an index into Panels in the order the constructor added them.
				this.Invoke(d,new  object[]{text,panel});
			}
			else
			{
				lock(this.locker)
				{
					Panels[panel].Text=text;
				}
			}
		}
		public delegate void dlgSetConnectStatus(int mode);
		public void SetConnectStatus(int mode)
		{
			if(this.InvokeRequired)
			{
				dlgSetConnectStatus dscs=new dlgSetConnectStatus(this.SetConnectStatus);
				this.Invoke(dscs,new object[]{mode});
			}
			else
			{
				lock(this.locker)
				{
					switch(mode)
					{
						case(CS_TALVERIO_NOT_CONNECTED):
							p3.Icon=icoTalveRioNotConnected;
							p3.Text="TalveRio";
							break;
						case(CS_TALVERIO_CONNECTING):
							p3.Icon=icoTalveRioConnecting;
							p3.Text="TalveRio";
							break;
						case(CS_TALVERIO_CONNECTED):
							p3.Icon=icoTalveRioConnected;
							p3.Text="TalveRio";
							break;
						case(CS_PRINTMATE_CONNECTED):
						case(CS_PRINTMATE_NOT_CONNECTED):
							// Both PrintMate modes share this branch; the icon is assigned only
							// when p3 is not already using it.
							if(p3.Icon!=icoPrintMateConnected)p3.Icon=icoPrintMateConnected;
							p3.Text="PrintMate";
							break;
					}
				}
			}
		}

		public delegate void dlgBeginProgress(string title);
		public void BeginProgress(string title)
		{
			if(this.InvokeRequired)
			{
				dlgBeginProgress d=new dlgBeginProgress(this.BeginProgress);
				this.Invoke(d,new object[]{title});
			}
			else
			{
				lock(this.locker)
				{
					if(Moniter.tsMain!=null)Moniter.tsMain.Enabled=false;
					WaitCursor(true);
					oldText.Add(p0.Text);
					p0.Text=title;
					// Layout happens only for the outermost Begin; nested calls only change the
					// title. The bar starts 2 pixels right of p0, is 5 pixels narrower than p1,
					// and is centered vertically: in a 22-pixel-high bar Top is (22-14)/2+1 = 5.
					if(!pb.Visible)
					{
						p0.AutoSize=StatusBarPanelAutoSize.Contents;
						pb.Left=p0.Width+2;
						pb.Top=(this.Height-PROGRESS_HEIGHT)/2+1;
						pb.Width=p1.Width-5;
						pb.Height=PROGRESS_HEIGHT;
						pb.Visible=true;
						pb.Style=ProgressBarStyle.Marquee;
						pb.Update();
					}
				}
			}
			
		}
		public delegate void dlgEndProgress();
		public void EndProgress()
		{
			if(this.InvokeRequired)
			{
				dlgEndProgress d=new dlgEndProgress(this.EndProgress);
				this.Invoke(d);
			}
			else
			{
				lock(this.locker)
				{
					// i indexes the last saved text. Begin("A") over "Ready" saves "Ready";
					// Begin("B") saves "A"; the first End (i=1) brings back "A" and keeps the bar;
					// the second (i=0) brings back "Ready" and hides it.
					int i=oldText.Count-1;
					if(i==-1)
					{
						// An End with nothing saved only clears the text and returns.
						p0.Text="";
					}
					if(i<0)return;

					// restore text
					p0.Text=oldText[i].ToString();
					oldText.RemoveAt(i);
					if(i==0)
					{
						p0.AutoSize=StatusBarPanelAutoSize.Spring;
						pb.Visible=false;
						WaitCursor(false);
						if(Moniter.tsMain!=null)Moniter.tsMain.Enabled=true;
					}
				}
			}
		}
		
		private delegate void delWaitCursor(bool on);
		public void WaitCursor(bool on)
		{
			// With no top-level control, such as before the bar is placed on a form, the cursor is
			// left unchanged.
			if(this.TopLevelControl!=null)
			{
				if(this.TopLevelControl.InvokeRequired)
				{
					delWaitCursor d=new delWaitCursor(this.WaitCursor);
					this.Invoke(d,new object[]{on});
					return;
				}

				if(on)this.TopLevelControl.Cursor=Cursors.WaitCursor;
				else this.TopLevelControl.Cursor=Cursors.Default;
			}
		}
	}
}
