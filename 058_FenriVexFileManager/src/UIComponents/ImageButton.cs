using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenriVexFileManager.UIComponents
{
    /// <summary>
    /// A flat button drawn with one picture per state: normal, hover, clicked and disabled.
    /// </summary>
    public class ImageButton : Button
    {
        public Image NormalImage { get; set; }
        public Image HoverImage { get; set; }
        public Image ClickedImage { get; set; }
        public Image DisabledImage { get; set; }

        private void ShowImage(Image image)
        {
            if (image != null)
            {
                BackgroundImage = image;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            ShowImage(HoverImage);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            ShowImage(NormalImage);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            ShowImage(ClickedImage);
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            ShowImage(HoverImage);
            base.OnMouseUp(mevent);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            ShowImage(Enabled ? NormalImage : DisabledImage);
            base.OnEnabledChanged(e);
        }
    }
}
