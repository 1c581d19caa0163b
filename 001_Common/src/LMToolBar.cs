/*
 * Wraps a WinForms ToolBar so that its buttons take their icons from the inherited named image
 * list, keyed by button text. Reset clears the images and the buttons together and binds the
 * toolbar to the list again. Init runs two overridable steps in a fixed order, images first and
 * then buttons. Most members return early when no toolbar is attached, but Enable, GetButton and
 * the single-argument AddButton use it directly.
 */
using System.Windows.Forms;

namespace Common {
	public class LMToolBar : LMImageList {
		public ToolBar tb		 = null;

		public LMToolBar() {
		}


		public LMToolBar(ToolBar _tb) {
			tb = _tb;
			tb.ImageList = il;
		}


		public override void Reset(bool large) {
			base.Reset(large);
			ClearButtons();
			if(tb != null)
				tb.ImageList = il;
		}

		public void Enable(bool enable) {
			foreach(ToolBarButton tbb in tb.Buttons) {
				tbb.Enabled = enable;
			}
		}

		/// <summary>
		/// Images come first, so that names added in InitImageList already have indexes when
		/// InitButtons looks them up.
		/// </summary>
		public void Init() {
			InitImageList();
			InitButtons();
		}

		public virtual void InitImageList() {
		}

		public virtual void InitButtons() {
		}

		public void SetButtonImage(string buttonText, string imageName) {
			ToolBarButton tbb = GetButton(buttonText);
			if(tbb != null)
				tbb.ImageIndex = GetIndex(imageName);
		}

		/// <summary>
		/// Returns the first button whose text matches, or null if none does.
		/// </summary>
		public ToolBarButton GetButton(string buttonText) {
			foreach(ToolBarButton tbb in tb.Buttons) {
				if(tbb.Text == buttonText)
					return tbb;
			}
			return null;	
		}

		public void AddButton(ToolBarButton tbb) {
			tb.Buttons.Add(tbb);
		}

		public ToolBarButton AddButton(string buttonText, string iconHiPath, bool enabled) {
			if(tb == null) return null;

			ToolBarButton tbb = new ToolBarButton(buttonText);
			// The button text is the image name. If that name is already listed, its existing
			// image is reused. If the file fails to load, GetIndex returns -1 and the button shows
			// no image.
			if(iconHiPath != "") {
				this.AddFileImage(iconHiPath, buttonText);
				tbb.ImageIndex = this.GetIndex(buttonText);
			}
			tbb.Enabled = enabled;
			tb.Buttons.Add(tbb);
			return tbb;
		}

		public ToolBarButton AddTBButton(string buttonText, string iconHiPath) {
			return AddButton(buttonText, iconHiPath);
		}

		public ToolBarButton AddButton(string buttonText, string iconHiPath) {
			if(tb == null) return null;

			ToolBarButton tbb = new ToolBarButton(buttonText);
			if(iconHiPath != "") {
				this.AddFileImage(iconHiPath, buttonText);
				tbb.ImageIndex = this.GetIndex(buttonText);
			}
			tb.Buttons.Add(tbb);
			return tbb;
		}

		public bool AddSeparator() {
			if(tb == null) return false;

			ToolBarButton tbb = new ToolBarButton();
			tbb.Style = ToolBarButtonStyle.Separator;
			tb.Buttons.Add(tbb);
			return true;
		}

		public void ClearButtons() {
			if(tb == null) return;

			tb.Buttons.Clear();
		}
	}
}
