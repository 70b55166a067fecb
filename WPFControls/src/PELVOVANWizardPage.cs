using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace WPFControls
{
    /// <summary>
    /// One page of a PELVOVANWizardWindow; the window calls these members and the page's user
    /// handles the events they raise.
    /// </summary>
    public class PELVOVANWizardPage : ContentControl
    {
        /// <summary>
        /// Set by the window when the page is added to its Pages.
        /// </summary>
        public PELVOVANWizardWindow Wizard { get; set; }

        public event EventHandler<HandledEventArgs> BackButtonClick;
        public event EventHandler FooterButton1Click, FooterButton2Click, FooterButton3Click, FooterButton4Click;
        public event EventHandler PageLeaving, PageShowing;

        /// <summary>
        /// True when a handler set Handled, so the window does not go back itself.
        /// </summary>
        public virtual bool OnBackButtonClick()
        {
            var args = new HandledEventArgs();
            BackButtonClick?.Invoke(this, args);
            return args.Handled;
        }

        public virtual void OnFooterButton1Click() { FooterButton1Click?.Invoke(this, EventArgs.Empty); }
        public virtual void OnFooterButton2Click() { FooterButton2Click?.Invoke(this, EventArgs.Empty); }
        public virtual void OnFooterButton3Click() { FooterButton3Click?.Invoke(this, EventArgs.Empty); }
        public virtual void OnFooterButton4Click() { FooterButton4Click?.Invoke(this, EventArgs.Empty); }

        public void RaisePageLeaving() { PageLeaving?.Invoke(this, EventArgs.Empty); }
        public void RaisePageShowing() { PageShowing?.Invoke(this, EventArgs.Empty); }
    }
}
