// Stands in for the WPF platform's renderers (WPF does not run here): prints the page on top as text and finds the
// entries, buttons, list items and tabs that the typed commands name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObroZa.CustomControls;
using Xamarin.Forms;

namespace ObroZa.Host
{
    public static class TextRenderer
    {
        /// <summary>The page the user sees: the top modal page, else the main page, through its navigation and tabs.</summary>
        public static Page TopPage(Application app)
        {
            var page = app.MainPage;
            if (page == null)
                return null;
            var modal = page.Navigation.ModalStack;
            if (modal.Count > 0)
                page = modal[modal.Count - 1];
            while (true)
            {
                if (page is NavigationPage navigation && navigation.CurrentPage != null)
                    page = navigation.CurrentPage;
                else if (page is TabbedPage tabs && tabs.CurrentPage != null)
                    page = tabs.CurrentPage;
                else
                    return page;
            }
        }

        /// <summary>The tabbed page that holds <paramref name="page"/>, if any.</summary>
        public static TabbedPage Tabs(Page page)
        {
            for (Element e = page; e != null; e = e.Parent)
                if (e is TabbedPage tabs)
                    return tabs;
            return null;
        }

        public static string Render(Page page)
        {
            var text = new StringBuilder();
            text.AppendLine($"== {page.Title ?? page.GetType().Name} ==");
            var tabs = Tabs(page);
            if (tabs != null)
                text.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(t => t == tabs.CurrentPage ? $"[{t.Title}]" : t.Title)));
            var counts = new Dictionary<string, int>();
            foreach (var item in page.ToolbarItems)
                text.AppendLine($"button {Next(counts, "button")}: {item.Text}");
            if (page is ContentPage content && content.Content != null)
                Render(content.Content, text, counts);
            return text.ToString();
        }

        static int Next(Dictionary<string, int> counts, string kind)
        {
            counts.TryGetValue(kind, out var n);
            return counts[kind] = n + 1;
        }

        static void Render(Element element, StringBuilder text, Dictionary<string, int> counts)
        {
            if (element is VisualElement { IsVisible: false })
                return;
            switch (element)
            {
                case Label label:
                    var labelText = LabelText(label);
                    if (!string.IsNullOrWhiteSpace(labelText))
                        text.AppendLine(IsTappable(label) ? $"button {Next(counts, "button")}: {labelText}" : labelText);
                    return;
                case Entry entry:
                    text.AppendLine($"entry {Next(counts, "entry")} ({entry.Placeholder}): {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}");
                    return;
                case Editor editor:
                    text.AppendLine($"entry {Next(counts, "entry")} ({editor.Placeholder}): {editor.Text}");
                    return;
                case Button button:
                    text.AppendLine($"button {Next(counts, "button")}: {button.Text}{(button.IsEnabled ? "" : " (disabled)")}");
                    return;
                case Picker picker:
                    text.AppendLine($"entry {Next(counts, "entry")} ({picker.Title}, pick): {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")}");
                    return;
                case Switch toggle:
                    text.AppendLine($"button {Next(counts, "button")}: {ButtonText(toggle)}");
                    return;
                case Image image when image.Source is FileImageSource file:
                    text.AppendLine($"image: {file.File}");
                    return;
                case HybridWebViewForCommerce commerce:
                    text.AppendLine($"web: {commerce.Uri}");
                    return;
                case WebView web:
                    text.AppendLine($"web: {(web.Source as UrlWebViewSource)?.Url}");
                    return;
                case ListView list:
                    RenderItems(list.ItemsSource, list.ItemTemplate, list, text, counts);
                    return;
                case ItemsView items:
                    RenderItems(items.ItemsSource, items.ItemTemplate, items, text, counts);
                    return;
            }
            if (element is View view && IsTappable(view))
            {
                text.AppendLine($"button {Next(counts, "button")}: {string.Join(" ", Texts(view))}");
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Render(child, text, counts);
        }

        static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        static bool IsTappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>The texts of the labels under a view; with <paramref name="buttons"/>, the visible buttons' texts too, in brackets.</summary>
        static IEnumerable<string> Texts(Element element, bool buttons = false)
        {
            if (element is VisualElement { IsVisible: false })
                return Enumerable.Empty<string>();
            if (element is Label label)
                return new[] { LabelText(label) }.Where(t => !string.IsNullOrWhiteSpace(t));
            if (buttons && element is Button button)
                return new[] { $"[{button.Text}]" };
            return ((IElementController)element).LogicalChildren.SelectMany(e => Texts(e, buttons));
        }

        static void RenderItems(IEnumerable source, DataTemplate template, BindableObject list, StringBuilder text, Dictionary<string, int> counts)
        {
            foreach (var item in Items(source))
                text.AppendLine($"item {Next(counts, "item")}: {ItemText(item, template, list)}");
        }

        /// <summary>The items of a list, groups flattened.</summary>
        public static List<object> Items(IEnumerable source)
        {
            var items = new List<object>();
            if (source == null)
                return items;
            foreach (var item in source)
            {
                if (item is IEnumerable group && item is not string)
                    items.AddRange(group.Cast<object>());
                else
                    items.Add(item);
            }
            return items;
        }

        static string ItemText(object item, DataTemplate template, BindableObject list)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            var content = template?.CreateContent();
            Element view = content is ViewCell cell ? cell.View : content as Element;
            if (content is TextCell textCell)
            {
                textCell.BindingContext = item;
                return textCell.Text;
            }
            if (view == null)
                return item?.ToString();
            view.BindingContext = item;
            return string.Join(" | ", Texts(view, buttons: true));
        }

        /// <summary>The views of a kind on the page, in the order they are printed.</summary>
        public static List<Element> Find(Page page, string kind)
        {
            var found = new List<Element>();
            if (kind == "button")
                found.AddRange(page.ToolbarItems);
            if (page is ContentPage content && content.Content != null)
                Find(content.Content, kind, found);
            return found;
        }

        /// <summary>The visible buttons inside a list item's view, in the order they are printed.</summary>
        public static List<Element> Buttons(Element view)
        {
            var found = new List<Element>();
            Find(view, "button", found);
            return found;
        }

        static void Find(Element element, string kind, List<Element> found)
        {
            if (element is VisualElement { IsVisible: false })
                return;
            var elementKind = element switch
            {
                Label label => IsTappable(label) && !string.IsNullOrWhiteSpace(LabelText(label)) ? "button" : "",
                Entry or Editor or Picker => "entry",
                Button or Switch => "button",
                ListView or ItemsView or WebView => "list",
                View view when IsTappable(view) => "button",
                _ => null,
            };
            if (elementKind == kind)
                found.Add(element);
            if (elementKind == null)
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Find(child, kind, found);
        }

        /// <summary>Printed text of a button, to find it by name.</summary>
        public static string ButtonText(Element element) => element switch
        {
            ToolbarItem item => item.Text,
            Button button => button.Text,
            Switch toggle => toggle.IsToggled ? "switch on" : "switch off",
            Label label => LabelText(label),
            _ => string.Join(" ", Texts(element)),
        };
    }
}
