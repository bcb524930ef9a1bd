// Stands in for the WPF platform (the WPF head cannot run here): starts the shared app on this machine, runs the typed
// commands against its pages and gives back what the text renderer printed. Program and the tests drive it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FreshMvvm;
using Newtonsoft.Json.Linq;
using ObroZa.Contracts;
using ObroZa.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObroZa.Host
{
    public sealed class HostSession : IDisposable
    {
        public const string Commands =
            "commands: page | type <entry> <text> | tap <button> | item <n> [button] | tab <title> | back | answer <button text> | open <PageModel> [json] | pick <path> | quit";

        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300), Limit = TimeSpan.FromSeconds(60);

        readonly StringBuilder _output = new();
        readonly List<object> _dialogs = new();
        MainLoop _loop;
        Application _app;
        Page _shown;

        public bool HasQuit { get; private set; }

        /// <summary>Prints a line of the running session: what the platform would show in a window of its own.</summary>
        internal static Action<string> Print { get; private set; } = _ => { };

        /// <param name="dataFolder">The app-data folder; null takes OBROZA_DATA, else the user's local app data.</param>
        public HostSession(string dataFolder = null)
        {
            dataFolder ??= Environment.GetEnvironmentVariable("OBROZA_DATA");
            if (!string.IsNullOrEmpty(dataFolder))
                Xamarin.Essentials.Platform.AppDataDirectory = Path.GetFullPath(dataFolder);
            // The user's documents folder (SpecialFolder.Personal, MyDocuments), where downloads go, is the app-data folder.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Xamarin.Essentials.FileSystem.AppDataDirectory);
        }

        /// <summary>Does the platform's part, starts the app and gives back its first page.</summary>
        public string Start()
        {
            _loop = new MainLoop { Failed = e => PrintLine($"error: {(e is System.Reflection.TargetInvocationException { InnerException: { } inner } ? inner : e).Message}") };
            Device.PlatformServices = new PlatformServices(_loop, uri => PrintLine($"open: {uri}"));
            Device.Info = new HostDeviceInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore());
            Xamarin.Essentials.Platform.OpenUri = uri => PrintLine($"open: {uri}");
            Xamarin.Essentials.Platform.BeginInvokeOnMainThread = _loop.BeginInvoke;
            Xamarin.Essentials.Platform.IsMainThread = () => _loop.IsMainThread;
            FilePickerService.Forget();
            Xamarin.Essentials.Platform.PickFile = FilePickerService.Next;
            Print = PrintLine;
            RegisterPlatformServices();
            GlobalSetting.BaseUrl = Environment.GetEnvironmentVariable("OBROZA_API_URL") is { Length: > 0 } url ? url : "http://127.0.0.1:5080/";
            // The outside hosts that the code names (streaming, meeting, chat portals) are not called: a request to any
            // host but this machine goes to a proxy address where nothing answers.
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9", BypassOnLocal: true);
            App.S3Key = Environment.GetEnvironmentVariable("OBROZA_S3_KEY");

            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, alert) => Ask(alert,
                $"alert: {alert.Title}: {alert.Message} [{string.Join("] [", new[] { alert.Accept, alert.Cancel }.Where(b => b != null))}]"));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, sheet) => Ask(sheet,
                $"action sheet: {sheet.Title}: [{string.Join("] [", Buttons(sheet))}]"));

            return Run(() =>
            {
                _app = new App();
                _app.SendStart();
            });
        }

        /// <summary>The platform services, registered as MainWindow registers them, and the downloader.</summary>
        static void RegisterPlatformServices()
        {
            DependencyService.Register<IContainerService, ContainerService>();
            FreshIOC.Container.Register<IContainerService, ContainerService>();
            DependencyService.Register<IPdfService, PdfService>();
            DependencyService.Register<IWebService, WebService>();
            DependencyService.Register<IDeviceService, DeviceService>();
            DependencyService.Register<IFilePickerService, FilePickerService>();
            DependencyService.Register<IDownloader, Downloader>();
        }

        /// <summary>Runs one typed command and gives back what was printed, the page on top last.</summary>
        public string Send(string command)
        {
            var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words.FirstOrDefault())
            {
                case "page": return Run(() => { });
                case "type": return Run(() => Type(argument));
                case "tap": return Run(() => Tap(argument));
                case "item": return Run(() => Item(argument));
                case "tab": return Run(() => Tab(argument));
                case "back": return Run(Back);
                case "answer": return Run(() => Answer(argument));
                case "open": return Run(() => Open(argument));
                case "pick": return Run(() => FilePickerService.Give(argument));
                case "quit":
                    HasQuit = true;
                    Run(() => _app?.SendSleep());
                    return "";
                default: return Commands + Environment.NewLine;
            }
        }

        /// <summary>Runs <paramref name="action"/> and the work it starts on the calling thread, as the main thread.</summary>
        string Run(Action action)
        {
            var previous = System.Threading.SynchronizationContext.Current;
            _loop.Enter();
            try
            {
                action();
            }
            catch (Exception e)
            {
                _loop.Failed(e);
            }
            _loop.RunUntilSettled(Quiet, Limit, ShowTopPage);
            ShowTopPage();
            System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            var top = TextRenderer.TopPage(_app);
            if (top != null)
                _output.Append(TextRenderer.Render(top));
            var printed = _output.ToString();
            _output.Clear();
            return printed;
        }

        void PrintLine(string line) => _output.AppendLine(line);

        /// <summary>Sends the appearing and disappearing events that a platform sends when a page comes to or leaves the top.</summary>
        void ShowTopPage()
        {
            var top = _app == null ? null : TextRenderer.TopPage(_app);
            if (top == _shown)
                return;
            _shown?.SendDisappearing();
            _shown = top;
            if (top == null)
                return;
            for (Element e = top; e != null; e = e.Parent)
                if (e is VisualElement visual)
                    visual.IsPlatformEnabled = true;
            top.SendAppearing();
        }

        void Ask(object dialog, string line)
        {
            _dialogs.Add(dialog);
            PrintLine(line);
        }

        static IEnumerable<string> Buttons(ActionSheetArguments sheet) =>
            new[] { sheet.Destruction }.Concat(sheet.Buttons ?? Enumerable.Empty<string>()).Append(sheet.Cancel).Where(b => b != null);

        void Answer(string text)
        {
            for (var i = _dialogs.Count - 1; i >= 0; i--)
            {
                if (_dialogs[i] is AlertArguments alert && (Same(alert.Accept, text) || Same(alert.Cancel, text)))
                    alert.SetResult(Same(alert.Accept, text));
                else if (_dialogs[i] is ActionSheetArguments sheet && Buttons(sheet).FirstOrDefault(b => Same(b, text)) is { } button)
                    sheet.SetResult(button);
                else
                    continue;
                _dialogs.RemoveAt(i);
                return;
            }
            PrintLine($"no open alert has the button \"{text}\"");
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b, StringComparison.OrdinalIgnoreCase);

        /// <summary>The view of a kind named by its number, or by its printed text or placeholder.</summary>
        Element Find(string kind, string name)
        {
            var found = TextRenderer.Find(TextRenderer.TopPage(_app), kind);
            if (int.TryParse(name, out var n) && n >= 1 && n <= found.Count)
                return found[n - 1];
            return found.FirstOrDefault(e => Same(e is Entry entry ? entry.Placeholder : e is Editor editor ? editor.Placeholder : e is Picker picker ? picker.Title : TextRenderer.ButtonText(e), name))
                ?? throw new InvalidOperationException($"no {kind} \"{name}\" on this page");
        }

        void Type(string argument)
        {
            var words = argument.Split(' ', 2);
            var text = words.Length > 1 ? words[1] : "";
            switch (Find("entry", words[0]))
            {
                case Entry entry: entry.Text = text; entry.SendCompleted(); break;
                case Editor editor: editor.Text = text; break;
                case Picker picker:
                    picker.SelectedIndex = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => Same(i, text)) ?? throw new InvalidOperationException($"no choice \"{text}\" in {picker.Title}"));
                    break;
            }
        }

        void Tap(string name)
        {
            switch (Find("button", name))
            {
                case ToolbarItem item: ((IMenuItemController)item).Activate(); break;
                case Button button: ((IButtonController)button).SendClicked(); break;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
                case View view:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.SendTapped(view);
                    break;
            }
        }

        /// <summary>Taps list item n, or with a button's number or text, that button inside the item.</summary>
        void Item(string argument)
        {
            var words = argument.Split(' ', 2);
            var number = words[0];
            var list = TextRenderer.Find(TextRenderer.TopPage(_app), "list").FirstOrDefault(l => l is not WebView)
                ?? throw new InvalidOperationException("no list on this page");
            var items = TextRenderer.Items(list is ListView l ? l.ItemsSource : ((ItemsView)list).ItemsSource);
            if (!int.TryParse(number, out var n) || n < 1 || n > items.Count)
                throw new InvalidOperationException($"no item {number}: the list has {items.Count}");
            if (words.Length > 1 && list is ListView withButtons)
            {
                // The list's own cell for the item, parented to the list as a platform's would be, so its bindings reach the page.
                var cell = withButtons.TemplatedItems[n - 1];
                var buttons = TextRenderer.Buttons(cell is ViewCell viewCell ? viewCell.View : cell);
                var name = words[1].Trim();
                var button = int.TryParse(name, out var b) && b >= 1 && b <= buttons.Count ? buttons[b - 1]
                    : buttons.FirstOrDefault(e => Same(TextRenderer.ButtonText(e), name)) ?? throw new InvalidOperationException($"item {n} has no button \"{name}\"");
                ((IButtonController)button).SendClicked();
                return;
            }
            if (list is ListView listView)
                listView.NotifyRowTapped(n - 1, null);
            else if (list is SelectableItemsView selectable)
                selectable.SelectedItem = items[n - 1];
        }

        void Tab(string title)
        {
            var tabs = TextRenderer.Tabs(TextRenderer.TopPage(_app)) ?? throw new InvalidOperationException("this page has no tabs");
            tabs.CurrentPage = tabs.Children.FirstOrDefault(t => Same(t.Title, title))
                ?? throw new InvalidOperationException($"no tab \"{title}\"");
        }

        /// <summary>The back button: the page may handle it, else the top modal page or page of the stack goes.</summary>
        void Back()
        {
            var modal = _app.MainPage.Navigation.ModalStack;
            var root = modal.Count > 0 ? modal[modal.Count - 1] : _app.MainPage;
            if (!root.SendBackButtonPressed() && modal.Count > 0)
                _ = _app.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>Pushes a page model that only WPF-head code opens, with its data, on the navigation of the page on top.</summary>
        void Open(string argument)
        {
            var words = argument.Split(' ', 2);
            var pageModel = AppAssembly.GetType("ObroZa.PageModels." + words[0]) ?? throw new InvalidOperationException($"no page model {words[0]}");
            var data = words.Length > 1 ? Data(words[1]) : null;
            if (TextRenderer.TopPage(_app)?.BindingContext is FreshBasePageModel current)
            {
                var push = typeof(IPageModelCoreMethods).GetMethods().First(m => m.Name == "PushPageModel" && m.GetParameters().Length == 3);
                Report((Task)push.MakeGenericMethod(pageModel).Invoke(current.CoreMethods, new[] { data, false, true }));
            }
            else
            {
                var resolve = typeof(FreshPageModelResolver).GetMethod("ResolvePageModel").MakeGenericMethod(pageModel);
                _app.MainPage = new FreshNavigationContainer((Page)resolve.Invoke(null, new[] { data }), null);
            }
        }

        /// <summary>A failure of the task reaches the main loop, which reports it.</summary>
        static async void Report(Task task) => await task;

        static System.Reflection.Assembly AppAssembly => typeof(GlobalSetting).Assembly;

        /// <summary>JSON data; an object with "$type" (a type's name in the app) becomes that type.</summary>
        static object Data(string json)
        {
            var token = JToken.Parse(json);
            if (token is JObject o && o.Value<string>("$type") is { } typeName)
            {
                var type = AppAssembly.GetTypes().FirstOrDefault(t => t.Name == typeName) ?? throw new InvalidOperationException($"no type {typeName}");
                o.Remove("$type");
                return o.ToObject(type);
            }
            return token.ToObject<object>();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            _loop?.Dispose();
        }
    }
}
