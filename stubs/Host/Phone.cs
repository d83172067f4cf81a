// The stand-in phone: this file stands in for the Xamarin.Forms platform project (Android) and its renderers.
// It gives Forms a platform (Device.PlatformServices, Device.Info, a ticker, system resources), runs one UI
// thread that is also its SynchronizationContext, does a renderer's duties for the shown pages (platform
// enabled, size, Appearing/Disappearing, alerts, WebView navigation) and shows the current page as text with
// numbered elements to act on. Forms keeps Device and DependencyService state process-wide, so only one Phone
// runs at a time: tests that use it run one at a time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn
{
    /// <summary>
    /// An alert, action sheet or prompt waiting for the person at the phone.
    /// </summary>
    public sealed class Question
    {
        public string Kind { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public IReadOnlyList<string> Choices { get; internal set; }
        internal Action<string> Reply;

        public override string ToString()
        {
            string text = string.Join(": ", new[] { Title, Message }.Where(s => !string.IsNullOrEmpty(s)));
            return Kind == "prompt"
                ? $"{Kind}: {text} (type the answer; empty cancels)"
                : $"{Kind}: {text} [{string.Join(" | ", Choices.Select((c, i) => Kind == "choice" ? $"{i + 1}) {c}" : c))}]";
        }
    }

    public sealed partial class Phone : IDisposable
    {
        #region Fields

        public static readonly Rectangle ScreenBounds = new Rectangle(0, 0, 360, 640);

        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private readonly UiContext _context;
        private readonly List<Question> _questions = new List<Question>();
        private readonly HttpClient _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
        private readonly ConditionalWeakTable<WebView, WebState> _webStates = new ConditionalWeakTable<WebView, WebState>();
        private List<Page> _shown = new List<Page>();
        private List<(string Kind, Action<string> Do)> _acts = new List<(string, Action<string>)>();
        private List<string> _lines;
        private int _pending;

        #endregion

        #region Public state

        public Application App { get; private set; }
        public List<string> OpenedUris { get; } = new List<string>();
        public List<string> OpenedFiles { get; } = new List<string>();
        public List<Exception> Errors { get; } = new List<Exception>();
        /// <summary>Answers given in turn to the next alerts, action sheets and prompts as they come.</summary>
        public Queue<string> Answers { get; } = new Queue<string>();
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);
        public TextWriter Output { get; set; } = Console.Out;
        public TextWriter LogOutput { get; set; } = Console.Error;
        /// <summary>Maps each address the WebView fetches (the app's server setting).</summary>
        public Func<string, string> MapUrl { get; set; } = url => url;
        public bool Exited { get; private set; }
        public event Action Exiting;

        #endregion

        #region Start and stop

        public Phone()
        {
            _context = new UiContext(this);
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
            Device.PlatformServices = new Platform(this);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            // Unlike Android, where DisplayAlert shows a dialog, here the alert waits in the
            // question list until Answer or the Answers queue settles it. 'yes' or 'ok' accept
            // when there is an accept button, and 'no', 'cancel' or a lone 'ok' decline. Any other
            // text throws and the question stays waiting.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) =>
                AddQuestion("alert", a.Title, a.Message, new[] { a.Accept, a.Cancel }.Where(s => s != null).ToList(), s => a.SetResult(
                    Same(s, a.Accept) || a.Accept != null && !Same(s, a.Cancel) && (Same(s, "yes") || Same(s, "ok")) ? true
                    : Same(s, a.Cancel) || Same(s, "no") || Same(s, "cancel") || Same(s, "ok") ? false : throw new ArgumentException("not a choice: " + s))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) =>
            {
                var choices = new[] { a.Destruction }.Concat(a.Buttons ?? new string[0]).Concat(new[] { a.Cancel }).Where(s => s != null).ToList();
                AddQuestion("choice", a.Title, null, choices, s => a.SetResult(
                    int.TryParse(s, out int i) && i >= 1 && i <= choices.Count ? choices[i - 1]
                    : choices.FirstOrDefault(c => Same(c, s)) ?? (Same(s, "cancel") ? a.Cancel : throw new ArgumentException("not a choice: " + s))));
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) =>
                AddQuestion("prompt", a.Title, a.Message, new string[0], s => a.SetResult(string.IsNullOrEmpty(s) ? null : s)));
        }

        /// <summary>Creates the application on the UI thread, shows its MainPage and runs OnStart.</summary>
        public void Run(Func<Application> create)
        {
            Invoke(() =>
            {
                App = create();
                Refresh();
                App.SendStart();
            });
            Settle();
        }

        /// <summary>What IRootUser.ExitApp and Application.Quit do: the app ends, and so does this phone.</summary>
        public void Exit()
        {
            if (Exited) return;
            Exited = true;
            Output.WriteLine("EXIT");
            Exiting?.Invoke();
            _queue.CompleteAdding();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            Exited = true;
            if (!_queue.IsAddingCompleted) _queue.CompleteAdding();
            if (Thread.CurrentThread != _thread) _thread.Join(1000);
            if (Application.Current == App) Application.Current = null;
        }

        #endregion

        #region UI thread

        private void Post(Action work)
        {
            Interlocked.Increment(ref _pending);
            try
            {
                _queue.Add(work);
            }
            catch (InvalidOperationException)
            {
                Interlocked.Decrement(ref _pending);
            }
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            foreach (var work in _queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                    if (_queue.Count == 0 && !Exited) Refresh();
                }
                catch (Exception e)
                {
                    Errors.Add(e);
                    Log("CRASH: " + e);
                }
                finally
                {
                    Interlocked.Decrement(ref _pending);
                }
            }
        }

        public T Invoke<T>(Func<T> func)
        {
            if (Thread.CurrentThread == _thread) return func();
            if (Exited) throw new InvalidOperationException("The phone has ended.");
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        /// <summary>
        /// Waits until no work is queued or running on the UI thread and every counted async operation
        /// (async void handlers, WebView loads) has finished or waits for an answer. False on timeout.
        /// </summary>
        public bool WaitIdle(TimeSpan? timeout = null)
        {
            var end = DateTime.UtcNow + (timeout ?? Timeout);
            int calm = 0;
            while (calm < 3)
            {
                if (Exited) return true;
                if (DateTime.UtcNow > end) return false;
                bool idle = Volatile.Read(ref _pending) == 0 && (Volatile.Read(ref _context.Operations) == 0 || _questions.Count > 0);
                calm = idle ? calm + 1 : 0;
                Thread.Sleep(5);
            }
            return true;
        }

        private void Settle()
        {
            if (!WaitIdle()) throw new TimeoutException($"The phone was still busy after {Timeout.TotalSeconds} s.");
        }

        private void Log(string line) => LogOutput.WriteLine(line);

        private sealed class UiContext(Phone phone) : SynchronizationContext
        {
            public int Operations;

            public override void Post(SendOrPostCallback d, object state) => phone.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => phone.Invoke(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref Operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref Operations);
            public override SynchronizationContext CreateCopy() => this;
        }

        #endregion

        #region Renderer duties

        /// <summary>The visible page: the top modal page or MainPage, followed down through its containers.</summary>
        public Page CurrentPage => Invoke(() => Chain().LastOrDefault());

        private List<Page> Chain()
        {
            var chain = new List<Page>();
            var modals = App?.NavigationProxy.ModalStack;
            Page page = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : App?.MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        private void Refresh()
        {
            if (App == null) return;
            var chain = Chain();
            foreach (var page in chain)
            {
                foreach (var element in new[] { page }.Concat(page.Descendants()).ToList())
                {
                    if (element is VisualElement visual && !visual.IsPlatformEnabled) visual.IsPlatformEnabled = true;
                    if (element is WebView web && !_webStates.TryGetValue(web, out _)) Attach(web);
                }
                if (page.Width <= 0) page.Layout(ScreenBounds);
            }
            var old = _shown;
            _shown = chain;
            foreach (var page in old.Where(p => !chain.Contains(p)).Reverse()) page.SendDisappearing();
            foreach (var page in chain.Where(p => !old.Contains(p))) page.SendAppearing();
        }

        private void AddQuestion(string kind, string title, string message, IReadOnlyList<string> choices, Action<string> reply)
        {
            if (Thread.CurrentThread != _thread)
            {
                Post(() => AddQuestion(kind, title, message, choices, reply));
                return;
            }
            var question = new Question { Kind = kind, Title = title, Message = message, Choices = choices };
            question.Reply = answer =>
            {
                int at = _questions.IndexOf(question);
                _questions.Remove(question);
                try
                {
                    reply(answer);
                }
                catch (ArgumentException)
                {
                    _questions.Insert(Math.Max(at, 0), question);
                    throw;
                }
            };
            _questions.Add(question);
            if (Answers.Count > 0)
            {
                string answer = Answers.Dequeue();
                Output.WriteLine($"{question} <- {answer}");
                question.Reply(answer);
            }
        }

        /// <summary>Asks the person at the phone for a line of text (what the app's pickers stand in for).</summary>
        public Task<string> Ask(string title)
        {
            var answer = new TaskCompletionSource<string>();
            AddQuestion("prompt", title, null, new string[0], s => answer.SetResult(string.IsNullOrEmpty(s) ? null : s));
            return answer.Task;
        }

        public IReadOnlyList<Question> Questions => Invoke(() => _questions.ToList());

        /// <summary>Answers the first waiting question: yes/no/ok or a button's text, a choice's text or number, a prompt's text.</summary>
        public void Answer(string answer)
        {
            Invoke(() =>
            {
                if (_questions.Count == 0) throw new InvalidOperationException("No question is waiting.");
                _questions[0].Reply(answer);
            });
            Settle();
        }

        private static bool Same(string a, string b) => a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        #endregion

        #region WebView

        private sealed class WebState
        {
            public int Generation;
            public bool Setting;
            public string Url;
            public string Text = "";
            public List<string> Links = new List<string>();
            public List<string> History = new List<string>();
        }

        private void Attach(WebView web)
        {
            var state = new WebState();
            _webStates.Add(web, state);
            web.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName && !state.Setting) Load(web, state, WebNavigationEvent.NewPage);
            };
            web.GoBackRequested += (s, e) =>
            {
                if (state.History.Count < 2) return;
                state.History.RemoveAt(state.History.Count - 1);
                string back = state.History[state.History.Count - 1];
                state.History.RemoveAt(state.History.Count - 1);
                Navigate(web, state, back, WebNavigationEvent.Back);
            };
            Load(web, state, WebNavigationEvent.NewPage);
        }

        private void Load(WebView web, WebState state, WebNavigationEvent how)
        {
            if (web.Source is UrlWebViewSource url && !string.IsNullOrEmpty(url.Url))
            {
                Navigate(web, state, url.Url, how);
            }
            else if (web.Source is HtmlWebViewSource html)
            {
                state.Generation++;
                state.Url = html.BaseUrl;
                Show(state, html.Html);
                web.SendNavigated(new WebNavigatedEventArgs(how, html, html.BaseUrl, WebNavigationResult.Success));
            }
        }

        /// <summary>Fetches the address and each redirect itself, sending Navigating for each and Navigated at the end.</summary>
        private async void Navigate(WebView web, WebState state, string url, WebNavigationEvent how)
        {
            // Unlike Android's renderer, which loads the page in a native browser view, this stub
            // fetches it with HttpClient through MapUrl. It follows redirects itself and reduces
            // the page to text and links without running any script.
            int generation = ++state.Generation;
            for (int hop = 0; hop < 20; hop++)
            {
                var source = new UrlWebViewSource { Url = url };
                var navigating = new WebNavigatingEventArgs(how, source, url);
                web.SendNavigating(navigating);
                if (navigating.Cancel || generation != state.Generation) return;
                state.Setting = true;
                web.Source = source;
                state.Setting = false;
                state.Url = url;
                var result = WebNavigationResult.Success;
                try
                {
                    var uri = new Uri(url);
                    if (uri.Scheme == "http" || uri.Scheme == "https")
                    {
                        using (var response = await _http.GetAsync(MapUrl(url)))
                        {
                            if (generation != state.Generation) return;
                            if ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && response.Headers.Location != null)
                            {
                                url = new Uri(uri, response.Headers.Location).AbsoluteUri;
                                continue;
                            }
                            Show(state, await response.Content.ReadAsStringAsync());
                            if (generation != state.Generation) return;
                            if (!response.IsSuccessStatusCode) result = WebNavigationResult.Failure;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log($"WebView: {url}: {e.Message}");
                    Show(state, "");
                    result = WebNavigationResult.Failure;
                }
                state.History.Add(url);
                ((IWebViewController)web).CanGoBack = state.History.Count > 1;
                web.SendNavigated(new WebNavigatedEventArgs(how, source, url, result));
                return;
            }
        }

        private static void Show(WebState state, string html)
        {
            // Scripts and styles are dropped before links and text are taken, so a page that
            // builds its content in script shows nothing here.
            html = Regex.Replace(html ?? "", @"<(script|style)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            state.Links = Regex.Matches(html, @"<a\b[^>]*\bhref\s*=\s*[""']([^""']*)[""']", RegexOptions.IgnoreCase)
                .Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            string text = Regex.Replace(html, @"<(br|/p|/div|/h\d|/li|/tr)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            state.Text = string.Join("\n", text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0));
        }

        #endregion

        #region Text screen

        /// <summary>The visible page as text: its texts, numbered elements to act on, and the waiting question.</summary>
        public string Screen() => Invoke(() => BuildScreen());

        private string BuildScreen()
        {
            _lines = new List<string>();
            _acts = new List<(string, Action<string>)>();
            var page = Chain().LastOrDefault();
            if (page != null)
            {
                _lines.Add($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ==");
                Walk(page, false);
            }
            if (_questions.Count > 0) _lines.Add("!! " + _questions[0]);
            return string.Join(Environment.NewLine, _lines);
        }

        private void Walk(Element element, bool quiet)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            bool enabled = !(element is VisualElement v) || v.IsEnabled;
            if (element is View view && view.GestureRecognizers.Any(Tappable))
            {
                Act(string.Join(" / ", Texts(view)), enabled, "tap", _ => Tap(view));
                quiet = true;
            }
            switch (element)
            {
                case Label label:
                    Text(quiet, LabelText(label));
                    break;
                case Button button:
                    Act(button.Text, enabled, "tap", _ => button.SendClicked());
                    break;
                case InputView input:
                    string shown = input is Entry entry && entry.IsPassword ? new string('*', (input.Text ?? "").Length) : input.Text;
                    string placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;
                    Act($"{input.GetType().Name}: {shown}" + (string.IsNullOrEmpty(placeholder) ? "" : $" ({placeholder})"), enabled && !input.IsReadOnly, "type", t => input.Text = t);
                    break;
                case Switch toggle:
                    Act("switch: " + (toggle.IsToggled ? "on" : "off"), enabled, "tap", _ => toggle.IsToggled = !toggle.IsToggled);
                    break;
                case CheckBox check:
                    Act("checkbox: " + (check.IsChecked ? "[x]" : "[ ]"), enabled, "tap", _ => check.IsChecked = !check.IsChecked);
                    break;
                case Picker picker:
                    Act($"picker {picker.Title}: {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")} ({string.Join(" | ", picker.Items)})", enabled, "pick", t =>
                    {
                        int i = picker.Items.ToList().FindIndex(s => Same(s, t));
                        if (i < 0 && int.TryParse(t, out int n) && n >= 1 && n <= picker.Items.Count) i = n - 1;
                        picker.SelectedIndex = i >= 0 ? i : throw new ArgumentException("not an item: " + t);
                    });
                    break;
                case ListView list:
                    WalkList(list, quiet);
                    return;
                case ItemsView items:
                    WalkItems(items, quiet);
                    return;
                case WebView web:
                    if (_webStates.TryGetValue(web, out var state))
                    {
                        Text(quiet, state.Url == null ? null : "web: " + state.Url);
                        Text(quiet, state.Text);
                        foreach (string link in state.Links.ToList())
                        {
                            Act("link: " + link, enabled, "tap", _ => Navigate(web, state,
                                Uri.TryCreate(state.Url, UriKind.Absolute, out var from) && from.Scheme.StartsWith("http") && Uri.TryCreate(from, link, out var to) ? to.AbsoluteUri : link,
                                WebNavigationEvent.NewPage));
                        }
                    }
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, quiet);
            }
        }

        private void WalkList(ListView list, bool quiet)
        {
            if (list.Header is Element header) Walk(header, quiet);
            var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < rows.Count; g++)
                {
                    var group = rows.GetGroup(g);
                    if (group.HeaderContent != null) Row(group.HeaderContent, quiet, false, null);
                    for (int i = 0; i < group.Count; i++)
                    {
                        int groupIndex = g, index = i;
                        Row(group[i], quiet, true, cell => list.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    int index = i;
                    Row(rows[i], quiet, true, cell => list.NotifyRowTapped(index, cell));
                }
            }
            if (list.Footer is Element footer) Walk(footer, quiet);
        }

        private void Row(Cell cell, bool quiet, bool tappable, Action<Cell> tap)
        {
            var view = (cell as ViewCell)?.View;
            string text = view != null ? string.Join(" / ", Texts(view))
                : cell is TextCell textCell ? string.Join(" / ", new[] { textCell.Text, textCell.Detail }.Where(s => !string.IsNullOrEmpty(s)))
                : "";
            if (tappable) Act("row: " + text, cell.IsEnabled, "tap", _ => tap(cell));
            else Text(quiet, text);
            if (view != null) Walk(view, true);
        }

        private void WalkItems(ItemsView items, bool quiet)
        {
            var selectable = items as SelectableItemsView;
            foreach (object item in items.ItemsSource ?? new object[0])
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                var view = template?.CreateContent() as View;
                if (view != null)
                {
                    view.BindingContext = item;
                    view.Parent = items;
                }
                string text = view != null ? string.Join(" / ", Texts(view)) : item?.ToString();
                if (selectable != null && selectable.SelectionMode != SelectionMode.None) Act("row: " + text, items.IsEnabled, "tap", _ => selectable.SelectedItem = item);
                else Text(quiet, text);
                if (view != null) Walk(view, true);
            }
        }

        private void Text(bool quiet, string text)
        {
            if (!quiet && !string.IsNullOrWhiteSpace(text)) _lines.Add(text);
        }

        private void Act(string text, bool enabled, string kind, Action<string> action)
        {
            if (enabled) _acts.Add((kind, action));
            _lines.Add((enabled ? $"[{_acts.Count}] " : "(disabled) ") + text);
        }

        private static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        /// <summary>The texts a view shows, for the line of a row or tappable view.</summary>
        private static IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            string text = element is Label label ? LabelText(label) : element is Button button ? button.Text : (element as InputView)?.Text;
            if (!string.IsNullOrWhiteSpace(text)) yield return text;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (string inner in Texts(child)) yield return inner;
            }
        }

        private static readonly FieldInfo TappedField = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);

        private static bool Tappable(IGestureRecognizer recognizer) =>
            recognizer is TapGestureRecognizer tap ? tap.Command != null || TappedField.GetValue(tap) != null : CommandOf(recognizer) != null;

        private static ICommand CommandOf(IGestureRecognizer recognizer) =>
            recognizer.GetType().GetProperty("Command")?.GetValue(recognizer) as ICommand;

        private static void Tap(View view)
        {
            foreach (var recognizer in view.GestureRecognizers.Where(Tappable).ToList())
            {
                if (recognizer is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    continue;
                }
                object parameter = recognizer.GetType().GetProperty("CommandParameter")?.GetValue(recognizer);
                var command = CommandOf(recognizer);
                if (command.CanExecute(parameter)) command.Execute(parameter);
            }
        }

        #endregion

        #region Actions

        private void Do(int number, string kind, string argument)
        {
            Invoke(() =>
            {
                BuildScreen();
                if (number < 1 || number > _acts.Count) throw new ArgumentException($"No element [{number}] on the screen.");
                var act = _acts[number - 1];
                if (act.Kind != kind) throw new ArgumentException($"[{number}] takes '{act.Kind}', not '{kind}'.");
                act.Do(argument);
            });
            Settle();
        }

        public void Tap(int number) => Do(number, "tap", null);
        public void Type(int number, string text) => Do(number, "type", text);
        public void Pick(int number, string item) => Do(number, "pick", item);

        /// <summary>The back button: the shown page may handle it; otherwise the top modal or pushed page goes, or at the root the app goes to the background.</summary>
        public void Back()
        {
            Invoke(() =>
            {
                var modals = App.NavigationProxy.ModalStack;
                if (modals.Count > 0)
                {
                    if (!modals[modals.Count - 1].SendBackButtonPressed()) App.NavigationProxy.PopModalAsync();
                }
                else if (!App.MainPage.SendBackButtonPressed())
                {
                    Output.WriteLine("(the app goes to the background)");
                    App.SendSleep();
                }
            });
            Settle();
        }

        public void Sleep()
        {
            Invoke(() => App.SendSleep());
            Settle();
        }

        public void Resume()
        {
            Invoke(() => App.SendResume());
            Settle();
        }

        #endregion

        #region Platform services

        private sealed class Platform(Phone _phone) : IPlatformServices
        {
            public bool IsInvokeRequired => Thread.CurrentThread != _phone._thread;
            /// <summary>
            /// The theme is always Light here, whereas Android's platform services read the
            /// system's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;
            public void BeginInvokeOnMainThread(Action action) => _phone.Post(action);
            public Ticker CreateTicker() => new PhoneTicker(_phone);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public Color GetNamedColor(string name) => Color.Default;
            public void QuitApplication() => _phone.Exit();
            /// <summary>
            /// Hashing, stream download and isolated storage throw NotSupportedException in this
            /// stub, while Android's platform services carry them out.
            /// </summary>
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri)
            {
                // The URI is only recorded and printed, whereas Android's platform starts an
                // activity to open it.
                _phone.OpenedUris.Add(uri.OriginalString);
                _phone.Output.WriteLine("OPEN " + uri.OriginalString);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => _phone.Post(() =>
                {
                    // As with Device.StartTimer, the callback runs on the UI thread and repeats
                    // while it returns true, but here it also stops once the phone has exited.
                    if (!_phone.Exited && callback()) timer.Change(interval, System.Threading.Timeout.InfiniteTimeSpan);
                    else timer.Dispose();
                }), null, interval, System.Threading.Timeout.InfiniteTimeSpan);
            }

            /// <summary>Android's sizes: Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption.</summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => new double[] { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 }[(int)size];

            /// <summary>About 8 units a character and 20 a line, wrapped to the width offered.</summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Sizes are estimated from text length instead of measured by a native view. For
                // example, a 25-character label offered a width of 100 is 200 wide, so it wraps to
                // 2 lines and gets 100 by 40, and a button gets 20 more height.
                string text = view is Label label ? LabelText(label) : view is Button button ? button.Text : (view as InputView)?.Text;
                double width = Math.Max(40, (text ?? "").Length * 8);
                double lines = double.IsInfinity(widthConstraint) || widthConstraint <= 0 ? 1 : Math.Max(1, Math.Ceiling(width / widthConstraint));
                var size = new Size(Math.Min(width, double.IsInfinity(widthConstraint) ? width : widthConstraint), lines * 20 + (view is Label ? 0 : 20));
                return new SizeRequest(size, new Size(40, 20));
            }
        }

        private sealed class PhoneTicker(Phone phone) : Ticker
        {
            private Timer _timer;

            /// <summary>
            /// Animation ticks come every 16 ms from a timer posted to the UI thread, not from
            /// Android's display-driven animator.
            /// </summary>
            protected override void EnableTimer() => _timer = new Timer(_ => phone.Post(() => SendSignals()), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }

        private sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// The screen is a fixed 360 by 640 at scale 3 whatever the host, whereas Android's
            /// device info reads the real display.
            /// </summary>
            public override Size PixelScreenSize => new Size(ScreenBounds.Width * 3, ScreenBounds.Height * 3);
            public override Size ScaledScreenSize => ScreenBounds.Size;
            public override double ScalingFactor => 3;
        }

        private sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// Gives an empty dictionary, so the Device.Styles keys that Android's resources
            /// provider fills, such as TitleStyle, find no style here.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        #endregion
    }
}
