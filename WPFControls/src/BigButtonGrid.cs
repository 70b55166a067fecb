/*
 * Tracks whether the left mouse button is held down over this Grid in the IsPressed dependency
 * property, so styles and triggers can react. Press sets it, and release or leaving clears it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WPFControls
{
    public class BigButtonGrid : Grid
    {
        public BigButtonGrid()
        {
            this.MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseLButtonDown);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(OnMouseLButtonUp);
            this.MouseLeave += new MouseEventHandler(OnMouseLeaved);
            this.MouseEnter += new MouseEventHandler(OnMouseEntered);
        }

        private void OnMouseLButtonDown(object sender, MouseEventArgs args)
        {
            IsPressed = true;
        }

        private void OnMouseLButtonUp(object sender, MouseEventArgs args)
        {
            IsPressed = false;
        }

        private void OnMouseLeaved(object sender, MouseEventArgs args)
        {
            IsPressed = false;
        }

        /// <summary>
        /// Re-entering with the left button still held, for example after dragging out and back in,
        /// restores the pressed state.
        /// </summary>
        private void OnMouseEntered(object sender, MouseEventArgs args)
        {
            if (args.LeftButton == MouseButtonState.Pressed)
                IsPressed = true;
            else
                IsPressed = false;
        }

        public bool IsPressed
        {
            get { return (bool)this.GetValue(MousePressed); }
            set { this.SetValue(MousePressed, value); }
        }

        /// <summary>
        /// Registered under the name IsPressed with default false, which the getter's bool cast
        /// relies on.
        /// </summary>
        public static DependencyProperty MousePressed =
            DependencyProperty.Register("IsPressed", typeof(bool), typeof(BigButtonGrid));
    }
}
