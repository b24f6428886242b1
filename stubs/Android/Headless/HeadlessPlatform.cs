// Stands in for the Xamarin.Forms Android platform behind Forms.Init and FormsAppCompatActivity: it puts pages on
// "screen" (platform-enabled, laid out, Appearing/Disappearing), creates and calls the registered renderers for every
// element shown, and holds alerts, action sheets and opened URIs until the host reads or answers them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace Android.Headless
{
    public static class HeadlessPlatform
    {
        static readonly List<PendingDialog> dialogs = new List<PendingDialog>();
        static readonly Dictionary<Type, Type> handlers = new Dictionary<Type, Type>();
        static readonly ConditionalWeakTable<Element, Rendered> rendered = new ConditionalWeakTable<Element, Rendered>();
        // A list that recycles its cells makes a new one on each ask; the screen keeps the one made first per item.
        static readonly ConditionalWeakTable<ListView, Dictionary<object, Cell>> cells = new ConditionalWeakTable<ListView, Dictionary<object, Cell>>();
        static List<Page> shown = new List<Page>();

        public static bool IsInitialized { get; private set; }

        /// <summary>The app LoadApplication gave the activity.</summary>
        public static Xamarin.Forms.Application Application { get; internal set; }

        /// <summary>Pages shown above the app (set by Popup.Init to the popup stack).</summary>
        public static Func<IReadOnlyList<Page>> Popups { get; set; }

        /// <summary>Off by default, as on a test phone: animations jump to their end.</summary>
        public static bool AnimationsEnabled { get; set; }

        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        public static IReadOnlyList<PendingDialog> Dialogs
        {
            get { lock (dialogs) return dialogs.ToArray(); }
        }

        public static Size ScreenSize => new Size(AndroidSystem.WidthPixels / AndroidSystem.Density, AndroidSystem.HeightPixels / AndroidSystem.Density);

        internal static void Init(Context activity)
        {
            if (IsInitialized) return;
            IsInitialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute) });
            MessagingCenter.Subscribe<Page, AlertArguments>(dialogs, Page.AlertSignalName, (page, args) => Add(new PendingDialog(page, args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogs, Page.ActionSheetSignalName, (page, args) => Add(new PendingDialog(page, args)));
            MainLoop.Current.Frame = Frame;
            MainLoop.Current.WaitingForUser = () => Dialogs.Count > 0;
        }

        static void Add(PendingDialog dialog)
        {
            lock (dialogs) dialogs.Add(dialog);
        }

        internal static void Remove(PendingDialog dialog)
        {
            lock (dialogs) dialogs.Remove(dialog);
        }

        /// <summary>The page at the bottom of the screen: the top modal page, else the main page.</summary>
        public static Page RootPage
        {
            get
            {
                var modal = Application?.NavigationProxy.ModalStack;
                return modal?.Count > 0 ? modal[modal.Count - 1] : Application?.MainPage;
            }
        }

        /// <summary>The page the person sees: the top popup, else the root page followed down to its current (or open flyout) page.</summary>
        public static Page VisiblePage
        {
            get
            {
                var popups = Popups?.Invoke();
                if (popups?.Count > 0) return popups[popups.Count - 1];
                var page = RootPage;
                while (true)
                {
                    if (page is FlyoutPage f) page = f.IsPresented ? f.Flyout : f.Detail;
                    else if (page is IPageContainer<Page> c && c.CurrentPage != null) page = c.CurrentPage;
                    else return page;
                }
            }
        }

        /// <summary>Every page attached to the screen: containers, their current pages, both halves of a flyout page, popups.</summary>
        public static IEnumerable<Page> ShownPages()
        {
            var roots = new List<Page> { RootPage };
            roots.AddRange(Popups?.Invoke() ?? new Page[0]);
            return roots.SelectMany(Attached);
        }

        static IEnumerable<Page> Attached(Page page)
        {
            if (page == null) return Enumerable.Empty<Page>();
            var below = page is FlyoutPage f ? Attached(f.Flyout).Concat(Attached(f.Detail))
                : page is IPageContainer<Page> c ? Attached(c.CurrentPage) : Enumerable.Empty<Page>();
            return new[] { page }.Concat(below);
        }

        /// <summary>An element and everything drawn inside it (list and table cells, a view cell's view), but no other pages.</summary>
        public static IEnumerable<Element> Descendants(Element root)
        {
            var stack = new Stack<Element>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var element = stack.Pop();
                yield return element;
                foreach (var child in Children(element).Reverse())
                    if (child != null && !(child is Page)) stack.Push(child);
            }
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ListView list:
                    var controller = (IListViewController)list;
                    var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    var made = cells.GetOrCreateValue(list);
                    Cell Made(ITemplatedItemsList<Cell> list2, int i)
                    {
                        var item = list2.ListProxy[i];
                        if (item == null) return list2[i];
                        if (!made.TryGetValue(item, out var cell) || cell.BindingContext != item) made[item] = cell = list2[i];
                        return cell;
                    }
                    var shown = new List<Element> { controller.HeaderElement };
                    for (var i = 0; i < items.Count; i++)
                    {
                        if (!list.IsGroupingEnabled) { shown.Add(Made(items, i)); continue; }
                        var group = items.GetGroup(i);
                        shown.Add(group.HeaderContent);
                        for (var j = 0; j < group.Count; j++) shown.Add(Made(group, j));
                    }
                    shown.Add(controller.FooterElement);
                    return shown;
                case TableView table:
                    return table.Root.SelectMany(section => section);
                case ViewCell cell:
                    return new[] { cell.View };
                default:
                    return ((IElementController)element).LogicalChildren;
            }
        }

        /// <summary>The renderer made for an element on screen, or null.</summary>
        public static object GetRenderer(Element element) => rendered.TryGetValue(element, out var r) ? r.Renderer : null;

        /// <summary>The stand-in native view of an element on screen (a renderer's Control, a cell's row view), or null.</summary>
        public static AView GetNativeView(Element element) => rendered.TryGetValue(element, out var r) ? r.View : null;

        /// <summary>
        /// One frame, run by the main loop each time it drains (while the activity is resumed): pages newly shown
        /// appear and pages gone disappear, and every shown element is platform-enabled, laid out and rendered.
        /// </summary>
        public static void Frame()
        {
            if (Application == null || AndroidSystem.CurrentActivity?.IsResumed != true) return;
            var now = ShownPages().ToList();
            Realize(now);
            var gone = shown.Where(p => !now.Contains(p)).Reverse().ToList();
            var added = now.Where(p => !shown.Contains(p)).ToList();
            shown = now;
            foreach (var page in gone) page.SendDisappearing();
            foreach (var page in added) page.SendAppearing();
            if (added.Count > 0) Realize(now);
        }

        static void Realize(List<Page> pages)
        {
            var screen = new Rectangle(Point.Zero, ScreenSize);
            foreach (var page in pages)
            {
                // As Android's flyout renderer does: the flyout and the detail each get the whole screen.
                if (page is IFlyoutPageController flyout && flyout.FlyoutBounds.Width <= 0)
                    flyout.FlyoutBounds = flyout.DetailBounds = screen;
                foreach (var element in Descendants(page).ToList())
                {
                    if (element is VisualElement visual) visual.IsPlatformEnabled = true;
                    Render(element);
                }
                if (page.Width <= 0 || page.Height <= 0) page.Layout(screen);
            }
        }

        /// <summary>Creates the registered renderer of an element once and calls it as Android does.</summary>
        static void Render(Element element)
        {
            if (rendered.TryGetValue(element, out _)) return;
            if (!handlers.TryGetValue(element.GetType(), out var type))
                handlers[element.GetType()] = type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type == null) return;
            var context = AndroidSystem.CurrentActivity;
            var renderer = type.GetConstructor(new[] { typeof(Context) }) != null ? Activator.CreateInstance(type, context) : Activator.CreateInstance(type);
            var entry = new Rendered { Renderer = renderer };
            rendered.Add(element, entry);
            if (renderer is IVisualElementRenderer view && element is VisualElement visual)
            {
                view.SetElement(visual);
                entry.View = view.View;
            }
            else if (renderer is CellRenderer cells && element is Cell cell)
                entry.View = cells.GetCell(cell, null, null, context);
        }

        /// <summary>The back key: the root page handles it (a navigation page pops), else the top modal page is popped.</summary>
        internal static bool SendBackButtonPressed()
        {
            var root = RootPage;
            if (root == null) return false;
            // An open side menu closes first, as Android's drawer does.
            if (root is FlyoutPage flyout && flyout.IsPresented) { flyout.IsPresented = false; return true; }
            if (root.SendBackButtonPressed()) return true;
            if (Application.NavigationProxy.ModalStack.Count == 0) return false;
            Application.NavigationProxy.PopModalAsync();
            return true;
        }

        sealed class Rendered
        {
            public object Renderer;
            public AView View;
        }
    }

    /// <summary>An alert or action sheet on screen; Answer closes it with a button's text (null: dismissed, as Android's
    /// back key or a tap outside does: an alert answers false, an action sheet null).</summary>
    public sealed class PendingDialog
    {
        internal PendingDialog(Page page, AlertArguments alert)
        {
            Page = page;
            Alert = alert;
            Title = alert.Title;
            Message = alert.Message;
            Buttons = new[] { alert.Accept, alert.Cancel }.Where(b => b != null).ToArray();
        }

        internal PendingDialog(Page page, ActionSheetArguments sheet)
        {
            Page = page;
            ActionSheet = sheet;
            Title = sheet.Title;
            Buttons = new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Cancel }).Where(b => b != null).ToArray();
        }

        public Page Page { get; }
        public AlertArguments Alert { get; }
        public ActionSheetArguments ActionSheet { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        public void Answer(string button)
        {
            var chosen = button == null ? null : Buttons.FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("No button \"" + button + "\" in " + string.Join(", ", Buttons));
            HeadlessPlatform.Remove(this);
            if (Alert != null) Alert.SetResult(chosen != null && chosen == Alert.Accept);
            else ActionSheet.SetResult(chosen);
        }
    }
}
