/*
 * Draws a help icon near the top-right corner of an element as an adorner, with a hand cursor over
 * it.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Resources;

namespace WPFControls
{
    public class HelpAdorner : Adorner
    {
        private Point topRightOffset = new Point(0, 0);
        private Size imageSize = new Size(16, 16);

        public HelpAdorner(UIElement element, Point topRightOffset, Size imageSize)
            : base(element)
        {
            this.Cursor = Cursors.Hand;
            this.topRightOffset = topRightOffset;
            this.imageSize = imageSize;
            this.ImageSource = new ImageSourceConverter().ConvertFromString("Assets\\help_icon.png") as ImageSource;
        }

        public ImageSource ImageSource { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            Size size = AdornedElement.RenderSize;
            if (size.Width < 20)
                return;
            // The icon's left edge sits offset.X in from the element's right edge. Width 100,
            // offset (20, 2) and a 16x16 image give a rect at (80, 2). Elements narrower than 20
            // get no icon.
            drawingContext.DrawImage(ImageSource,
                new Rect(AdornedElement.RenderSize.Width - topRightOffset.X, topRightOffset.Y, imageSize.Width, imageSize.Height));
        }
    }
}
