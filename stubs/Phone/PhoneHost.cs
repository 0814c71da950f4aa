// The phone stand-in's host: starts the app as a phone does, takes the user's commands and
// prints the screen. It is the host's part only; the app's own code does the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Acr.UserDialogs;
using Microcharts.Forms;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using TormeVia;
using TormeVia.Assets;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class PhoneHost
    {
        private readonly PhoneContext context = new PhoneContext();
        private readonly List<Element> numbered = new List<Element>();
        private AlertArguments alert;
        private Page shown;

        public PhoneHost(string apiBaseUrl, string platform = "iOS")
        {
            AppConst.ApiBaseUrl = apiBaseUrl;
            Device.PlatformServices = new PhonePlatformServices(platform, context);
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alert = args);
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            CrossConnectivity.Current.IsConnected = true;
            UserDialogs.Instance.LastToast = null;
            Screen = Run(() => new App());
        }

        /// <summary>What the phone shows after the last command.</summary>
        public string Screen { get; private set; }

        /// <summary>Carries out one command line and answers the screen it leads to.</summary>
        public string Command(string line)
        {
            var words = line.Trim().Split(' ', 3);
            Screen = Run(() =>
            {
                switch (words[0])
                {
                    // Sets Text in one step, so TextChanged fires once with the whole text, and
                    // Completed, which a device's return key raises, never fires here.
                    case "type": ((Entry)numbered[int.Parse(words[1]) - 1]).Text = words.Length > 2 ? words[2] : ""; break;
                    case "tap": Tap(numbered[int.Parse(words[1]) - 1]); break;
                    case "back": Back(); break;
                    case "menu": ((FlyoutPage)Application.Current.MainPage).IsPresented = true; break;
                    case "outside": Outside(); break;
                    case "ok": case "cancel": Answer(words[0] == "ok" && alert.Accept != null); break;
                    case "offline": case "online": CrossConnectivity.Current.IsConnected = words[0] == "online"; break;
                    default: throw new ArgumentException("unknown command: " + line);
                }
            });
            return Screen;
        }

        private string Run(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                action();
                context.Pump(() => alert != null);
                while (ShownPage != shown)
                {
                    var old = shown;
                    shown = ShownPage;
                    shown.IsPlatformEnabled = true;
                    Application.Current.MainPage.IsPlatformEnabled = true;
                    if (old != null)
                        ((IPageController)old).SendDisappearing();
                    ((IPageController)shown).SendAppearing();
                    context.Pump(() => alert != null);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            return Print();
        }

        private static Page ShownPage
        {
            get
            {
                var page = Application.Current.MainPage;
                if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                return page is NavigationPage navigation ? navigation.CurrentPage : page;
            }
        }

        private static FlyoutPage Drawer => Application.Current.MainPage as FlyoutPage;

        private void Tap(Element element)
        {
            switch (element)
            {
                case Button button: ((IButtonController)button).SendClicked(); break;
                case ToolbarItem item: ((IMenuItemController)item).Activate(); break;
                case View view:
                    // Only each recognizer's command runs, after its CanExecute check; a real tap
                    // in Xamarin.Forms also raises the recognizer's Tapped event, which this host
                    // never raises.
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        if (tap.Command?.CanExecute(tap.CommandParameter) == true)
                            tap.Command.Execute(tap.CommandParameter);
                    break;
            }
        }

        private void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            else if (ShownPage.Navigation.NavigationStack.Count > 1)
                ShownPage.Navigation.PopAsync();
        }

        private void Outside()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopupStack.Last().SendBackgroundClick();
            else if (Drawer != null)
                Drawer.IsPresented = false;
        }

        private void Answer(bool accept)
        {
            var answered = alert;
            alert = null;
            answered.SetResult(accept);
        }

        private string Print()
        {
            numbered.Clear();
            var screen = new StringBuilder();
            Page top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null && Drawer?.IsPresented == true)
                top = Drawer.Flyout;
            screen.AppendLine("== " + ShownPage.Title + " ==");
            PrintPage(ShownPage, screen, top == null);
            if (top != null)
            {
                screen.AppendLine("-- " + (top == Drawer?.Flyout ? "drawer" : "popup " + top.GetType().Name) + " --");
                PrintPage(top, screen, true);
            }
            if (alert != null)
                screen.AppendLine($"!! alert \"{alert.Title}\": {alert.Message}" + (alert.Accept != null ? $" [{alert.Accept}]" : "") + $" [{alert.Cancel}]");
            var dialogs = UserDialogs.Instance;
            if (dialogs.LastToast != null)
                screen.AppendLine("toast: " + dialogs.LastToast);
            if (dialogs.OpenLoadings.Count > 0)
                screen.AppendLine(dialogs.OpenLoadings.Last());
            return screen.ToString();
        }

        private void PrintPage(Page page, StringBuilder screen, bool active)
        {
            foreach (var item in page.ToolbarItems)
                screen.AppendLine(Number(item, active) + "toolbar \"" + item.Text + "\"");
            if (page is ContentPage content)
                PrintView(content.Content, screen, active);
        }

        private void PrintView(Element element, StringBuilder screen, bool active)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            var text = Describe(element);
            if (tappable && text == null)
                screen.AppendLine(Number(element, active) + string.Join(" | ", Texts(element)));
            else if (text != null)
                screen.AppendLine((tappable || element is Button || element is Entry ? Number(element, active) : "") + text);
            else
                foreach (var child in element.LogicalChildren)
                    PrintView(child, screen, active);
        }

        private IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            var text = Describe(element);
            if (text != null)
                yield return text;
            else
                foreach (var child in element.LogicalChildren)
                    foreach (var childText in Texts(child))
                        yield return childText;
        }

        private static string Describe(Element element)
        {
            switch (element)
            {
                case Label label: return string.IsNullOrEmpty(label.Text) ? null : label.Text;
                case Entry entry: return $"entry \"{entry.Placeholder}\": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text);
                case Button button: return $"button \"{button.Text}\"";
                case ChartView chart: return "chart: " + string.Join(", ", chart.Chart?.Entries?.Select(e => e.Label + "=" + e.ValueLabel) ?? Enumerable.Empty<string>());
                case Image image:
                    var source = image.Source is FileImageSource file ? file.File : (image.Source as UriImageSource)?.Uri?.ToString();
                    return "image " + source + (image.Rotation != 0 ? $" (turned {image.Rotation})" : "");
                default: return null;
            }
        }

        private string Number(Element element, bool active)
        {
            if (!active)
                return "";
            numbered.Add(element);
            return "[" + numbered.Count + "] ";
        }
    }
}
