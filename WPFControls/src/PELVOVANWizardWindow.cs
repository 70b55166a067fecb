/*
 * Hosts a multi-page wizard in a glass-framed window. Pages declared as XAML children go into
 * Pages, each learns its wizard when added, and CurrentPageIndex picks which page is shown as the
 * window's Content. Changing the index first passes coercion, which rejects out-of-range or
 * unchanged values. A change callback then records the previous index on a back stack, raises
 * leaving and showing events on the pages, and updates the read-only CurrentPage. Back and footer
 * buttons come from the control template once Loaded fires, and each click is forwarded to the
 * current page; Back falls back to popping the stack when the page does not handle it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace WPFControls
{
    /// <summary>
    /// http://msdn.microsoft.com/en-us/magazine/cc163299.aspx#S4的实现
    /// </summary>
    [ContentProperty("Pages")]
    public class PELVOVANWizardWindow : Window
    {
        private ContentControl contentControl;
        private Button backButton;
        private Button footerButton1, footerButton2, footerButton3, footerButton4;
        /// <summary>
        /// Set only around GoBack's index change, so the change callback does not push the page
        /// being left onto backStack.
        /// </summary>
        private bool goingBack;

        /// <summary>
        /// Points the default style key at this type, so the window takes its template from the
        /// theme style for this type. That template must supply the PART_ elements found in Loaded.
        /// </summary>
        static PELVOVANWizardWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PELVOVANWizardWindow),
                new FrameworkPropertyMetadata(typeof(PELVOVANWizardWindow)));
            
        }

        /// <summary>
        /// Indices of previously shown pages, most recent on top; GoBack pops from it.
        /// </summary>
        private Stack<int> backStack = new Stack<int>();

        public PELVOVANWizardWindow()
        {
            this.Pages = new ObservableCollection<PELVOVANWizardPage>();
            this.Loaded += new RoutedEventHandler(PELVOVANWizard_Loaded);
            this.Pages.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Pages_CollectionChanged);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The HWND exists by this point, so ExtendGlassFrame does not throw. A margin of -1 on
            // every side asks DWM to extend glass over the whole client area. The false result
            // when composition is off is ignored, leaving a normal frame.
            GlassHelper.ExtendGlassFrame(this, new Thickness(-1));
        }

        void PELVOVANWizard_Loaded(object sender, RoutedEventArgs e)
        {
            backButton = this.Template.FindName("PART_BackButton", this) as Button;
            footerButton1 = this.Template.FindName("PART_FooterButton1", this) as Button;
            footerButton2 = this.Template.FindName("PART_FooterButton2", this) as Button;
            footerButton3 = this.Template.FindName("PART_FooterButton3", this) as Button;
            footerButton4 = this.Template.FindName("PART_FooterButton4", this) as Button;
            contentControl = this.Template.FindName("PART_ContentControl", this) as ContentControl;

            // The back and four footer parts must exist in the template, since a missing one
            // leaves its field null and this subscription throws. The title and icon parts below
            // are optional.
            backButton.Click += new RoutedEventHandler(backButton_Click);
            footerButton1.Click += new RoutedEventHandler(footerButton1_Click);
            footerButton2.Click += new RoutedEventHandler(footerButton2_Click);
            footerButton3.Click += new RoutedEventHandler(footerButton3_Click);
            footerButton4.Click += new RoutedEventHandler(footerButton4_Click);

            // Set the icons.
            ImageSource icon = this.Icon;
            string title = this.Title;
            TextBlock textBlockTitle = this.Template.FindName("PART_WizardTitle", this) as TextBlock;
            Image imageIcon = this.Template.FindName("PART_WizardIcon", this) as Image;
            if (textBlockTitle != null)
            {
                textBlockTitle.Text = title;
            }
            if (imageIcon != null)
            {
                imageIcon.Source = icon;
            }

            // Selects the first page only when pages exist and no index has been set yet, so an
            // index already set is kept.
            if (this.Pages.Count > 0 && this.CurrentPageIndex < 0)
                this.CurrentPageIndex = 0;

        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Catch the Backspace key here so the application doesn't interpret
            // the backspace as a "Page Back" action.
            if (e.Key == Key.Back && backButton.IsEnabled)
            {
                // Raising Click runs the same path as a mouse click, including the page's chance
                // to handle Back first.
                backButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                e.Handled = true;
            }
        }

        public ObservableCollection<PELVOVANWizardPage> Pages { get; set; }

        protected virtual void Pages_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only the Add action links pages to this wizard; pages arriving through Replace keep
            // their Wizard value unchanged.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (PELVOVANWizardPage page in e.NewItems)
                    page.Wizard = this;
            }
        }

        #region Back button event handlers

        void backButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnBackButtonClick();
        }

        void footerButton1_Click(object sender, RoutedEventArgs e)
        {
            this.OnFooterButton1Click();
        }

        void footerButton2_Click(object sender, RoutedEventArgs e)
        {
            this.OnFooterButton2Click();
        }

        void footerButton3_Click(object sender, RoutedEventArgs e)
        {
            this.OnFooterButton3Click();
        }

        void footerButton4_Click(object sender, RoutedEventArgs e)
        {
            this.OnFooterButton4Click();
        }
        #endregion

        #region OnButtonClick functions
        protected virtual void OnBackButtonClick()
        {
            // The page is asked first: true means it handled Back itself, while false lets the
            // wizard return to the previous index.
            if ((this.CurrentPage != null) && (!this.CurrentPage.OnBackButtonClick()))
                this.GoBack();
            
        }

        /// <summary>
        /// backStack must not be empty, since Pop throws InvalidOperationException otherwise.
        /// Example: showing pages 0 then 2 leaves 0 on the stack; GoBack sets the index to 0
        /// without pushing 2, so the stack ends empty.
        /// </summary>
        public void GoBack()
        {
            goingBack = true;
            this.CurrentPageIndex = backStack.Pop();
            goingBack = false;
        }

        /// <summary>
        /// Requires a current page; with CurrentPage null, this call and its three siblings throw.
        /// </summary>
        protected virtual void OnFooterButton1Click()
        {
            this.CurrentPage.OnFooterButton1Click();
        }

        protected virtual void OnFooterButton2Click()
        {
            this.CurrentPage.OnFooterButton2Click();
        }

        protected virtual void OnFooterButton3Click()
        {
            this.CurrentPage.OnFooterButton3Click();
        }

        protected virtual void OnFooterButton4Click()
        {
            this.CurrentPage.OnFooterButton4Click();
        }
        #endregion

        #region CurrentPageIndex Dependency Property

        public int CurrentPageIndex
        {
            get { return (int)GetValue(CurrentPageIndexProperty); }
            set { SetValue(CurrentPageIndexProperty, value); }
        }

        /// <summary>
        /// Default -1 means no page. Every set passes OnCoerceIndexChanged before
        /// OnCurrentIndexChanged runs.
        /// </summary>
        public static readonly DependencyProperty CurrentPageIndexProperty =
            DependencyProperty.Register("CurrentPageIndex", typeof(int), typeof(PELVOVANWizardWindow),
            new UIPropertyMetadata(-1, OnCurrentIndexChanged, OnCoerceIndexChanged));

        protected static void OnCurrentIndexChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PELVOVANWizardWindow wizard = (PELVOVANWizardWindow)obj;

            // CurrentPage is still the page being left here, so it is pushed and told it is
            // leaving before being replaced. Moving from -1 pushes nothing, so the first page
            // shown never reaches the stack.
            if (wizard.CurrentPage != null)
            {
                if (!wizard.goingBack)
                    wizard.backStack.Push((int)e.OldValue);

                wizard.CurrentPage.RaisePageLeaving();
            }
            // The new index is within range because coercion rejects anything at or beyond
            // Pages.Count; -1 leaves no page.
            wizard.CurrentPage = (int)e.NewValue >= 0 ? wizard.Pages[(int)e.NewValue] : null;
            if (wizard.CurrentPage != null)
                wizard.CurrentPage.RaisePageShowing();
        }
        protected static object OnCoerceIndexChanged(DependencyObject d, object baseValue)
        {
            PELVOVANWizardWindow wizard = (PELVOVANWizardWindow)d;
            int currentIndex = wizard.CurrentPageIndex;
            int requestedIndex = (int)baseValue;

            // Returning DependencyProperty.UnsetValue rejects the set and keeps the old index.
            // With three pages and index 0, requesting 0, 3 or -2 is rejected, while 2 or -1 is
            // accepted.
            if (requestedIndex == currentIndex ||
                requestedIndex < -1 || requestedIndex >= wizard.Pages.Count)
            {
                baseValue = DependencyProperty.UnsetValue;
                return baseValue;
            }
            else
            {
                return baseValue;
            }
        }
        #endregion

        #region CurrentPage Dependency Property
        /// <summary>
        /// The key stays internal and the setter private, so only this assembly can change
        /// CurrentPage. CurrentPageProperty exposes it for reading and binding.
        /// </summary>
        internal static readonly DependencyPropertyKey CurrentPageKey =
            DependencyProperty.RegisterReadOnly("CurrentPage", typeof(PELVOVANWizardPage), typeof(PELVOVANWizardWindow),
            new UIPropertyMetadata(null, OnCurrentPageChanged));

        public static readonly DependencyProperty CurrentPageProperty = CurrentPageKey.DependencyProperty;

        public PELVOVANWizardPage CurrentPage
        {
            get { return (PELVOVANWizardPage)GetValue(CurrentPageProperty); }
            private set { SetValue(CurrentPageKey, value); }
        }

        protected static void OnCurrentPageChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PELVOVANWizardWindow wizard = (PELVOVANWizardWindow)obj;
            // Showing a page means making it the window's Content; a null page clears the content.
            wizard.Content = e.NewValue as PELVOVANWizardPage;
        }
        #endregion

        #region FooterButton1Style Dependency Property
        /// <summary>
        /// Style slots for the four footer buttons and the back button, all defaulting to null and
        /// settable from XAML.
        /// </summary>
        public static readonly DependencyProperty FooterButton1StyleProperty =
            DependencyProperty.Register(
                "FooterButton1Style",
                typeof(Style),
                typeof(PELVOVANWizardWindow),
                new UIPropertyMetadata(null));

        public Style FooterButton1Style
        {
            get { return (Style)GetValue(FooterButton1StyleProperty); }
            set { SetValue(FooterButton1StyleProperty, value); }
        }
        #endregion

        #region FooterButton2Style Dependency Property
        public static readonly DependencyProperty FooterButton2StyleProperty =
            DependencyProperty.Register(
                "FooterButton2Style",
                typeof(Style),
                typeof(PELVOVANWizardWindow),
                new UIPropertyMetadata(null));

        public Style FooterButton2Style
        {
            get { return (Style)GetValue(FooterButton2StyleProperty); }
            set { SetValue(FooterButton2StyleProperty, value); }
        }
        #endregion

        #region FooterButton3Style Dependency Property
        public static readonly DependencyProperty FooterButton3StyleProperty =
            DependencyProperty.Register(
                "FooterButton3Style",
                typeof(Style),
                typeof(PELVOVANWizardWindow),
                new UIPropertyMetadata(null));

        public Style FooterButton3Style
        {
            get { return (Style)GetValue(FooterButton3StyleProperty); }
            set { SetValue(FooterButton3StyleProperty, value); }
        }
        #endregion

        #region FooterButton4Style Dependency Property
        public static readonly DependencyProperty FooterButton4StyleProperty =
            DependencyProperty.Register(
                "FooterButton4Style",
                typeof(Style),
                typeof(PELVOVANWizardWindow),
                new UIPropertyMetadata(null));

        public Style FooterButton4Style
        {
            get { return (Style)GetValue(FooterButton4StyleProperty); }
            set { SetValue(FooterButton4StyleProperty, value); }
        }
        #endregion

        #region BackButtonStyle Dependency Property
        public static readonly DependencyProperty BackButtonStyleProperty =
            DependencyProperty.Register(
                "BackButtonStyle",
                typeof(Style),
                typeof(PELVOVANWizardWindow),
                new UIPropertyMetadata(null));

        public Style BackButtonStyle
        {
            get { return (Style)GetValue(BackButtonStyleProperty); }
            set { SetValue(BackButtonStyleProperty, value); }
        }
        #endregion
    }
}
