// Stand-in for the phone and the person holding it: Android starting MainActivity on the headless
// platform, and eyes and fingers that read the screen and type, tap, toggle and answer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Headless;
using TextView = Android.Widget.TextView;
using AltaTix.Core.Forms.Pages.Main;
using AltaTix.Core.Models;
using AltaTix.Droid;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Application = Xamarin.Forms.Application;

namespace Device
{
    /// <summary>
    /// Drives the headless app as a user would. Each command goes through Do, which runs it on
    /// MainLoop.Current, then runs the loop until idle and collects the errors the loop reports.
    /// Lookups poll through WaitFor, so a screen that is still loading gets time to appear.
    /// Elements are matched by AutomationId, by x:Name (read from NameScope's private table) or by
    /// shown text, and only among visible descendants of the current page. Screen prints the page,
    /// then the analytics events, tracked errors, toasts, opened URIs and notifications added since
    /// its previous call, tracked by the counter fields.
    /// </summary>
    public class Phone
    {
        public Phone(string storage, Uri server)
        {
            Directory.CreateDirectory(storage);
            PCLStorage.FileSystem.LocalStorageRoot = storage;
            if (server == null) return;
            var file = Path.Combine(storage, GlobalConfig.FileName);
            var config = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            config["Uri"] = server.OriginalString;
            File.WriteAllText(file, config.ToString());
        }

        private int events = Analytics.Events.Count, tracked = Crashes.Errors.Count, toasts = ToastNotificator.Shown.Count, opened = HeadlessPlatform.OpenedUris.Count;
        private readonly HashSet<Android.App.Notification> notified = new HashSet<Android.App.Notification>();
        private object returned;

        public MainActivity Activity { get; private set; }

        public List<Exception> Errors { get; } = new List<Exception>();

        public Page Page => HeadlessPlatform.VisiblePage;

        /// <summary>Android's start: create with the launcher intent, start, resume.</summary>
        public void Start(Intent intent = null)
        {
            Activity = new MainActivity { Intent = intent ?? new Intent(null, typeof(MainActivity)) };
            Do(() => Activity.Launch());
        }

        /// <summary>Runs one typed command (README.md "Running the app").</summary>
        public void Run(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1] : "";
            var rest = arg.StartsWith("\"") ? arg.Substring(1).Split(new[] { "\" ", "\"" }, 2, StringSplitOptions.None) : arg.Split(new[] { ' ' }, 2);
            switch (parts[0])
            {
                case "screen": Idle(); break;
                case "type": Type(rest[0], rest.Length > 1 ? rest[1] : ""); break;
                case "tap": Tap(arg); break;
                case "toggle": Toggle(arg); break;
                case "answer": Answer(arg); break;
                // While an alert is open, back answers it with null and does not reach the
                // activity.
                case "back": Do(() => { if (HeadlessPlatform.Dialogs.LastOrDefault() is PendingDialog d) d.Answer(null); else Activity.PerformBackPressed(); }); break;
                case "menu": Do(() => { if (Application.Current.MainPage is MasterDetailPage m) m.IsPresented = true; }); break;
                case "invoke": Do(() => returned = AndroidSystem.InvokeExport(Activity, rest[0], rest.Length > 1 ? new object[] { rest[1] } : new object[0])); break;
                case "push": Do(() => AndroidSystem.DeliverPush(JsonConvert.DeserializeObject<Dictionary<string, string>>(arg))); break;
                case "tapnotification": TapNotification(arg); break;
                case "open": Open(arg); break;
                default: throw new ArgumentException("unknown command " + parts[0]);
            }
        }

        public void Type(string id, string text) => Do(() =>
        {
            switch (Input(id))
            {
                // Sets the whole text at once and then raises Completed, as if return had been
                // pressed; unlike a keyboard, TextChanged fires once rather than per character.
                case Entry entry: entry.Text = text; entry.SendCompleted(); break;
                case Editor editor: editor.Text = text; editor.SendCompleted(); break;
                case EntryCell cell: cell.Text = text; cell.SendCompleted(); break;
                case RadCalendar calendar: calendar.SelectedDate = DateTime.Parse(text, CultureInfo.InvariantCulture); break;
                case View view when Pan(view) is IPanGestureController pan:
                    // A drag is replayed as one start, one update carrying the whole horizontal
                    // distance parsed from the text, and one completion, all with gesture id 1.
                    pan.SendPanStarted(view, 1); pan.SendPan(view, double.Parse(text, CultureInfo.InvariantCulture), 0, 1); pan.SendPanCompleted(view, 1); break;
                default: throw new ArgumentException("no entry " + id);
            }
        });

        public void Toggle(string id) => Do(() =>
        {
            var element = Input(id);
            if (element is Switch s) s.IsToggled = !s.IsToggled;
            else if (element is SwitchCell c) c.On = !c.On;
            else throw new ArgumentException("no switch " + id);
        });

        public void Tap(string target) => Do(() =>
        {
            ToolbarItem item = null;
            Page tab = null;
            Element element = null;
            WaitFor(() =>
            {
                var page = Page;
                item = Toolbar(page).FirstOrDefault(t => t.AutomationId == target || t.Text == target);
                tab = Tabs(page).FirstOrDefault(t => t.Title == target);
                element = Find(target, false) ?? Visible(page).FirstOrDefault(e => Text(e) == target)
                          ?? Visible(page).FirstOrDefault(e => Text(e)?.Contains(target) == true);
                return item != null || tab != null || element != null;
            });
            if (item != null) { if (item.IsEnabled) ((IMenuItemController)item).Activate(); return; }
            if (tab != null) { ((TabbedPage)tab.Parent).CurrentPage = tab; return; }
            if (element == null) throw new ArgumentException("nothing to tap: " + target);
            if (element is Button button) { button.SendClicked(); return; }
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer g) { g.SendTapped(view); return; }
                if (e is Cell cell)
                {
                    if (cell.Parent is ListView list) TapRow(list, cell);
                    else typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cell, null);
                    return;
                }
            }
            throw new ArgumentException("not tappable: " + target);
        });

        public void Answer(string button) => Do(() =>
        {
            WaitFor(() => HeadlessPlatform.Dialogs.Count > 0 || PopupNavigation.Instance.PopupStack.Count > 0);
            var dialog = HeadlessPlatform.Dialogs.LastOrDefault();
            if (dialog != null) { dialog.Answer(button); return; }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? throw new InvalidOperationException("no alert or popup");
            var target = Visible(popup).OfType<Button>().FirstOrDefault(b => b.Text == button || b.AutomationId == button) ?? throw new ArgumentException("no button " + button);
            target.SendClicked();
        });

        public void TapNotification(string title = "") => Do(() =>
        {
            var last = AndroidSystem.NotificationManager.GetActiveNotifications().LastOrDefault(n => title == "" || n.Notification.ContentTitle == title) ?? throw new InvalidOperationException("no notification " + title);
            AndroidSystem.TapNotification(last.Id);
        });

        /// <summary>A try behind the menu's checks: the main page shows the page type by name.</summary>
        public void Open(string pageType) => Do(() =>
        {
            var type = typeof(MainPage).Assembly.GetTypes().First(t => t.Name == pageType && typeof(Page).IsAssignableFrom(t));
            ((MainPage)Application.Current.MainPage).ShowView(type);
        });

        /// <summary>Runs an action on the main loop, then lets the app settle.</summary>
        public void Do(Action action)
        {
            MainLoop.Current.Invoke(action);
            Idle();
        }

        /// <summary>Waits, as a person does, up to ten seconds for something to show.</summary>
        public bool WaitFor(Func<bool> shown)
        {
            for (var i = 0; i < 100; i++)
            {
                if (shown()) return true;
                System.Threading.Thread.Sleep(100);
                MainLoop.Current.RunPending();
            }
            return false;
        }

        public void Idle()
        {
            MainLoop.Current.RunUntilIdle();
            Errors.AddRange(MainLoop.Current.TakeErrors());
        }

        /// <summary>An Entry, Editor, switch, button or cell by AutomationId or x:Name.</summary>
        public Element Find(string id, bool required = true, Page page = null)
        {
            Element found = null;
            Func<bool> seen = () => (found = Visible(page ?? Page).FirstOrDefault(e => e.AutomationId == id || Name(e) == id)) != null;
            if (required) WaitFor(seen);
            else seen();
            if (found == null && required) throw new ArgumentException("not on screen: " + id);
            return found;
        }

        /// <summary>An input by id, placeholder or entry cell's label, or beside a label or cell with that text: the first input in the nearest parent that holds one.</summary>
        private Element Input(string id)
        {
            Element found = null;
            WaitFor(() =>
            {
                for (var e = Find(id, false) ?? Visible(Page).FirstOrDefault(v => (v as InputView)?.Placeholder == id || v is EntryCell c && (c.Placeholder == id || c.Label == id) || Text(v) == id); e != null && found == null; e = e.Parent)
                    found = Visible(e).FirstOrDefault(v => v is InputView || v is Switch || v is SwitchCell || v is EntryCell || v is RadCalendar || Pan(v) != null);
                return found != null;
            });
            return found ?? throw new ArgumentException("not on screen: " + id);
        }

        private static PanGestureRecognizer Pan(Element e) => (e as View)?.GestureRecognizers.OfType<PanGestureRecognizer>().FirstOrDefault();

        public string Screen()
        {
            var page = Page;
            var b = new StringBuilder();
            b.AppendLine($"== {page?.Title} ({page?.GetType().Name})");
            foreach (var t in Toolbar(page)) b.AppendLine($"[toolbar] {Id(t)}{t.Text}{(t.IsEnabled ? "" : " [disabled]")}");
            foreach (var t in Tabs(page)) b.AppendLine($"[tab] {t.Title}{(t == ((TabbedPage)t.Parent).CurrentPage ? " [current]" : "")}");
            foreach (var e in Visible(page))
            {
                switch (e)
                {
                    case Entry en: b.AppendLine($"entry {Id(en)}{en.Text} ({en.Placeholder}){Hint(en)}"); break;
                    case Editor ed: b.AppendLine($"editor {Id(ed)}{ed.Text}"); break;
                    case Button bt: b.AppendLine($"button {Id(bt)}{bt.Text}{(bt.IsEnabled ? "" : " [disabled]")}"); break;
                    case Switch sw: b.AppendLine($"switch {Id(sw)}{(sw.IsToggled ? "on" : "off")}"); break;
                    case SwitchCell sc: b.AppendLine($"switch {Id(sc)}{sc.Text}: {(sc.On ? "on" : "off")}"); break;
                    case EntryCell ec: b.AppendLine($"entry {Id(ec)}{ec.Label}: {ec.Text} ({ec.Placeholder})"); break;
                    case RadCalendar rc: b.AppendLine($"calendar {Id(rc)}{rc.SelectedDate:yyyy-MM-dd}"); break;
                    case WebView w when w.Source is HtmlWebViewSource h: b.AppendLine($"web {Id(w)}{WebUtility.HtmlDecode(Regex.Replace(h.Html ?? "", @"(<(style|script)\b.*?</\2>|<[^>]*>|\s)+", " ", RegexOptions.Singleline).Trim())}"); break;
                    case WebView w when w.Source is UrlWebViewSource u: b.AppendLine($"web {Id(w)}{u.Url}"); break;
                    case TextCell tc: b.AppendLine($"row {Id(tc)}{tc.Text} {tc.Detail}"); break;
                    case ViewCell vc: b.AppendLine("row " + string.Join(" | ", Visible(vc.View).Select(Text).Where(s => !string.IsNullOrEmpty(s)))); break;
                    case Label l when !(Cell(l) is ViewCell) && !string.IsNullOrEmpty(l.Text ?? l.FormattedText?.ToString()): b.AppendLine($"label {Id(l)}{Text(l)}"); break;
                }
            }
            // Each log is printed from where the previous Screen call stopped, under the same lock
            // the stubs take when adding, so each entry shows once; notifications are deduplicated
            // by the notified set instead.
            lock (Analytics.Events) { foreach (var a in Analytics.Events.Skip(events)) b.AppendLine($"[analytics] {a.Name} {Props(a.Properties)}"); events = Analytics.Events.Count; }
            lock (Crashes.Errors) { foreach (var t in Crashes.Errors.Skip(tracked)) b.AppendLine($"[error] {t.Exception.GetType().Name}: {t.Exception.Message} {Props(t.Properties)}"); tracked = Crashes.Errors.Count; }
            lock (ToastNotificator.Shown) { foreach (var t in ToastNotificator.Shown.Skip(toasts)) b.AppendLine($"[toast] {t.Title}: {t.Description}"); toasts = ToastNotificator.Shown.Count; }
            lock (HeadlessPlatform.OpenedUris) { foreach (var u in HeadlessPlatform.OpenedUris.Skip(opened)) b.AppendLine($"[opened] {u}"); opened = HeadlessPlatform.OpenedUris.Count; }
            foreach (var n in AndroidSystem.NotificationManager.GetActiveNotifications().Where(n => notified.Add(n.Notification))) b.AppendLine($"[notification] {n.Notification.ContentTitle}: {n.Notification.ContentText}");
            if (returned != null) b.AppendLine($"[returned] {returned}");
            returned = null;
            foreach (var d in HeadlessPlatform.Dialogs) b.AppendLine($"-- alert {d.Title}: {d.Message} [{string.Join(", ", d.Buttons)}]");
            foreach (var e in Errors) b.AppendLine("! " + e.GetType().Name + ": " + e.Message);
            Errors.Clear();
            return b.ToString();
        }

        private static string Props(IDictionary<string, string> p) =>
            "{" + string.Join(",", (p ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value)) + "}";

        private static void TapRow(ListView list, Cell cell)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var i = IndexOf(items.GetGroup(g).ListProxy, cell.BindingContext);
                    if (i >= 0) { list.NotifyRowTapped(g, i, cell); return; }
                }
            }
            list.NotifyRowTapped(IndexOf(items.ListProxy, cell.BindingContext), cell);
        }

        private static int IndexOf(IList items, object item)
        {
            for (var i = 0; i < items.Count; i++) if (Equals(items[i], item)) return i;
            return -1;
        }

        private static IEnumerable<ToolbarItem> Toolbar(Page page)
        {
            for (Element e = page; e is Page p; e = e.Parent)
                foreach (var t in p.ToolbarItems) yield return t;
        }

        private static IEnumerable<Page> Tabs(Page page)
        {
            for (Element e = page; e != null; e = e.Parent)
                if (e is TabbedPage t) return t.Children;
            return Enumerable.Empty<Page>();
        }

        private static IEnumerable<Element> Visible(Element root) =>
            root == null ? Enumerable.Empty<Element>() : HeadlessPlatform.Descendants(root).Where(IsShown);

        private static bool IsShown(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsVisible) return false;
            return true;
        }

        private static Cell Cell(Element e)
        {
            for (; e != null; e = e.Parent) if (e is Cell c) return c;
            return null;
        }

        private static string Text(Element e) => e switch
        {
            Label l => l.Text ?? l.FormattedText?.ToString(),
            Button b => b.Text,
            TextCell c => c.Text,
            SwitchCell s => s.Text,
            Entry en => en.Text,
            _ => null
        };

        private static string Id(Element e)
        {
            var id = e.AutomationId ?? Name(e);
            return id == null ? "" : $"#{id} ";
        }

        private static string Hint(Entry entry) =>
            HeadlessPlatform.GetNativeView(entry) is TextView v && v.HintTextColor != null ? $" hint={v.HintTextColor}" : "";

        private static readonly FieldInfo NamesField = typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>The x:Name an element has in the nearest name scope above it.</summary>
        private static string Name(Element e)
        {
            for (Element s = e; s != null; s = s.Parent)
                if (NameScope.GetNameScope(s) is NameScope scope)
                    return ((IDictionary<string, object>)NamesField.GetValue(scope)).FirstOrDefault(p => ReferenceEquals(p.Value, e)).Key;
            return null;
        }
    }
}
