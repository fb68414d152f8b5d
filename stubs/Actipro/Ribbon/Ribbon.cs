// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Ribbon: a tab control whose
// strip also holds the application menu, a quick access toolbar and extra items on the right.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    [TemplatePart(Name = "PART_QuickAccessToolBar", Type = typeof(ItemsControl))]
    [TemplatePart(Name = "PART_TabPanelItems", Type = typeof(ContentPresenter))]
    public class Ribbon : TabControl
    {
        public static readonly DependencyProperty ApplicationMenuProperty = DependencyProperty.Register("ApplicationMenu", typeof(ApplicationMenu), typeof(Ribbon));

        public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register("IsMinimized", typeof(bool), typeof(Ribbon),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly ItemsControl tabPanelItemsHost = new ItemsControl();
        private readonly ObservableCollection<string> quickAccessToolBarKeys = new ObservableCollection<string>();
        private ItemsControl quickAccessToolBar;

        static Ribbon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(typeof(Ribbon)));
        }

        public Ribbon()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            this.tabPanelItemsHost.ItemsPanel = new ItemsPanelTemplate(panel);
            this.quickAccessToolBarKeys.CollectionChanged += (sender, e) => this.FillQuickAccessToolBar();
        }

        public ApplicationMenu ApplicationMenu
        {
            get { return (ApplicationMenu)GetValue(ApplicationMenuProperty); }
            set { SetValue(ApplicationMenuProperty, value); }
        }

        /// <summary>
        /// The ribbon tabs.
        /// </summary>
        public ItemCollection Tabs
        {
            get { return this.Items; }
        }

        /// <summary>
        /// Elements shown at the right end of the tab strip.
        /// </summary>
        public ItemCollection TabPanelItems
        {
            get { return this.tabPanelItemsHost.Items; }
        }

        /// <summary>
        /// Hides the content of the selected tab, leaving only the tab strip.
        /// </summary>
        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var tabPanelItems = GetTemplateChild("PART_TabPanelItems") as ContentPresenter;
            if (tabPanelItems != null)
            {
                tabPanelItems.Content = this.tabPanelItemsHost;
            }
            this.quickAccessToolBar = GetTemplateChild("PART_QuickAccessToolBar") as ItemsControl;
            this.FillQuickAccessToolBar();
        }

        /// <summary>
        /// The quick access toolbar as XML: the names of the ribbon controls on it, in order.
        /// </summary>
        public string SerializeQuickAccessToolBarItems()
        {
            return new XElement("QuickAccessToolBar", this.quickAccessToolBarKeys.Select(k => new XElement("Item", new XAttribute("Key", k)))).ToString();
        }

        /// <summary>
        /// Puts the controls named in the XML written by SerializeQuickAccessToolBarItems on the
        /// quick access toolbar.
        /// </summary>
        public void DeserializeQuickAccessToolBarItems(string data)
        {
            XElement root = XElement.Parse(data);
            this.quickAccessToolBarKeys.Clear();
            foreach (XElement item in root.Elements("Item"))
            {
                string key = (string)item.Attribute("Key");
                if (!string.IsNullOrEmpty(key))
                {
                    this.quickAccessToolBarKeys.Add(key);
                }
            }
        }

        // Each entry is a small button that clicks the ribbon control of that name.
        private void FillQuickAccessToolBar()
        {
            if (this.quickAccessToolBar == null)
            {
                return;
            }

            this.quickAccessToolBar.Items.Clear();
            foreach (string key in this.quickAccessToolBarKeys)
            {
                var target = this.FindName(key) as ControlBase;
                if (target == null)
                {
                    continue;
                }
                var button = new System.Windows.Controls.Button { Content = target.Label ?? key, Margin = new Thickness(1), Padding = new Thickness(4, 0, 4, 0) };
                button.Click += (sender, e) => target.PerformClick();
                this.quickAccessToolBar.Items.Add(button);
            }
        }
    }
}
