namespace AltaTix.Core.ViewModels.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    using UMS.Data.Api.Interfaces;

    using AltaTix.Core.Interfaces.Services;
    using AltaTix.Core.Models;
    using AltaTix.Core.Resources.JsonParse;

    /// <summary>
    /// The setting option.
    /// </summary>
    public abstract class SettingOption : ViewModel
    {
        /// <summary>
        /// The _title.
        /// </summary>
        private string title;

        /// <summary>
        /// The _enabled.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingOption"/> class.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        protected SettingOption(string title)
        {
            this.Title = title;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                // Ordinal comparison means only an exact character match counts as unchanged; case
                // differences still notify.
                if (string.Equals(this.title, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.title = value;
                this.OnPropertyChanged(nameof(this.Title));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                if (this.enabled == value)
                {
                    return;
                }

                this.enabled = value;
                this.OnPropertyChanged(nameof(this.Enabled));
            }
        }

        /// <summary>
        /// The execute save.
        /// </summary>
        public abstract Task ExecuteSave();
    }

    /// <summary>
    /// The main menu order setting option.
    /// </summary>
    public class MainMenuOrderSettingOption : SettingOption
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainMenuOrderSettingOption"/> class.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        public MainMenuOrderSettingOption(string title)
            : base(title)
        {
        }

        /// <summary>
        /// The execute save.
        /// </summary>
        public override Task ExecuteSave()
        {
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// The changelog setting option.
    /// </summary>
    public class ChangelogSettingOption : SettingOption
    {
        /// <summary>
        /// The _web service.
        /// </summary>
        private readonly IWebService webService;

        /// <summary>
        /// The _changelog.
        /// </summary>
        private string changelog;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangelogSettingOption"/> class.
        /// </summary>
        /// <param name="webService">
        /// The web service.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        public ChangelogSettingOption(IWebService webService, string title)
            : base(title)
        {
            this.webService = webService;
        }

        /// <summary>
        /// The execute save.
        /// </summary>
        public override Task ExecuteSave()
        {
            return Task.FromResult(true);
        }

        public async Task<string> FetchChangelog(IDeviceInfoService deviceInfo)
        {
            // Once a non-empty changelog is stored, it is reused for the life of this option; a
            // failed fetch stores nothing and is retried on the next call.
            if (!string.IsNullOrEmpty(this.changelog))
            {
                return this.changelog;
            }

            using (var http = new HttpClient())
            {
                var response = await http.GetAsync("http://changelog.example/api/log?categoryid=3");
                // A non-success status returns null without caching, so callers must handle null.
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }

                var json = await response.Content.ReadAsStringAsync();
                // The parsing and HTML building run on a worker thread; only a non-empty result is
                // kept, so a later call returns the cached text without a network request.
                this.changelog = await Task.Factory.StartNew(
                    () =>
                        {
                            // Entries are sorted newest version first, compared as version
                            // numbers, so all entries of one version come together and each
                            // version heading is written once; Id orders entries within a version.
                            var logItems =
                                JsonHandler.DeserializeObject<List<ChangelogLogItem>>(json)
                                    .OrderByDescending(t => Version.TryParse(t.BuildVersion, out var v) ? v : null)
                                    .ThenByDescending(t => t.BuildVersion)
                                    .ThenBy(t => t.Id);
                            // The extra font-size rule is added only on Windows 10; other systems
                            // get an empty style block.
                            var html = new StringBuilder($"\r\n<html lang=\"en-DK\">\r\n<head>\r\n    <style>\r\n{(deviceInfo.OperatingSystem == OS.Windows10 ? "ul li { font-size: 36px; }" : string.Empty)}\r\n    </style>\r\n</head>\r\n<body>\r\n");
                            html.Append("<h2>UMS App Changelog</h2>");
                            html.Append("<br/>");
                            var currentVersion = deviceInfo.AppVersion;
                            string version = null;
                            foreach (var log in logItems)
                            {
                                // Versions above the installed AppVersion are skipped; they are
                                // compared as version numbers, so "1.10" counts as higher than "1.9".
                                if (Version.TryParse(currentVersion, out var installed) && Version.TryParse(log.BuildVersion, out var built) && built > installed)
                                {
                                    continue;
                                }

                                // A new version closes the previous list, if any, and opens a
                                // heading and a fresh list.
                                if (log.BuildVersion != version)
                                {
                                    if (!string.IsNullOrEmpty(version))
                                    {
                                        html.Append("</ul>");
                                    }

                                    version = log.BuildVersion;
                                    html.Append("<br/>");
                                    html.Append($"<h3>Version {WebUtility.HtmlEncode(log.BuildVersion)}</h3>");
                                    html.Append($"<h5>Release date: {log.ReleaseDate:dd MMMM yyyy}</h5>");
                                    html.Append("<ul>");
                                }

                                // Log text and version are HTML-encoded before being placed in the
                                // page, so markup in the service data shows as text.
                                html.Append($"<li>{WebUtility.HtmlEncode(log.LogText)}</li>");
                                html.Append("<br/>");
                            }
                            // Closes the last open list; when no entry qualifies, version stays
                            // null and no list was opened.
                            if (!string.IsNullOrEmpty(version))
                            {
                                html.Append("</ul>");
                            }
                            html.Append("</body></html>");
                            return html.ToString();
                        });

                return this.changelog;
            }
        }
    }

    public class SectionSettingOption : SettingOption
    {
        public SectionSettingOption(string title)
            : base(title)
        {
        }

        public override Task ExecuteSave()
        {
            return Task.FromResult((object)null);
        }
    }

    public class TextSettingOption : SettingOption
    {
        private readonly Func<string, Task> saveOption;

        private string _placeholder;

        /// <summary>
        /// The _content.
        /// </summary>
        private string _content;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSettingOption"/> class.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="placeholder">
        /// The placeholder.
        /// </param>
        /// <param name="saveOption">
        /// The save option.
        /// </param>
        public TextSettingOption(string title, string placeholder, Func<string, Task> saveOption)
            : base(title)
        {
            this.saveOption = saveOption;
            this.Placeholder = placeholder;
        }

        /// <summary>
        /// Gets or sets the placeholder.
        /// </summary>
        public string Placeholder
        {
            get
            {
                return this._placeholder;
            }

            set
            {
                if (string.Equals(this._placeholder, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._placeholder = value;
                this.OnPropertyChanged(nameof(this.Placeholder));
            }
        }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public string Content
        {
            get
            {
                return this._content;
            }

            set
            {
                if (string.Equals(this._content, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._content = value;
                this.OnPropertyChanged(nameof(this.Content));
            }
        }

        /// <summary>
        /// The execute save.
        /// </summary>
        public override Task ExecuteSave()
        {
            // Saving hands the current Content, which may be null if never set, to the callback
            // given at construction.
            return this.saveOption(this.Content);
        }
    }

    public class CheckboxSettingOption : SettingOption
    {
        /// <summary>
        /// The save option.
        /// </summary>
        private readonly Func<bool, Task> saveOption;

        /// <summary>
        /// The _value.
        /// </summary>
        private bool _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckboxSettingOption"/> class.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="saveOption">
        /// The save option.
        /// </param>
        public CheckboxSettingOption(string title, Func<bool, Task> saveOption)
            : base(title)
        {
            this.saveOption = saveOption;
        }

        /// <summary>
        /// Gets or sets a value indicating whether value.
        /// </summary>
        public bool Value
        {
            get
            {
                return this._value;
            }

            set
            {
                if (this._value == value)
                {
                    return;
                }
                
                this._value = value;
                this.OnPropertyChanged(nameof(this.Value));
            }
        }

        /// <summary>
        /// The execute save.
        /// </summary>
        public override Task ExecuteSave()
        {
            // Saving passes the current check state to the callback; changing Value alone does not
            // save.
            return this.saveOption(this.Value);
        }
    }

    public class RadioSettingOption<T> : SettingOption
    {
        /// <summary>
        /// The get title.
        /// </summary>
        private readonly Func<T, string> getTitle;

        /// <summary>
        /// The save option.
        /// </summary>
        private readonly Func<T, Task> saveOption;

        /// <summary>
        /// The _options.
        /// </summary>
        private List<T> _options;

        /// <summary>
        /// The _selected index.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioSettingOption{T}"/> class.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="options">
        /// The options.
        /// </param>
        /// <param name="selectedIndex">
        /// The selected index.
        /// </param>
        /// <param name="getTitle">
        /// The get title.
        /// </param>
        /// <param name="saveOption">
        /// The save option.
        /// </param>
        public RadioSettingOption(string title, List<T> options, int selectedIndex, Func<T, string> getTitle, Func<T, Task> saveOption)
            : base(title)
        {
            this.getTitle = getTitle;
            this.saveOption = saveOption;
            this.Options = options;
            // Options is set before SelectedIndex because SelectedTitle indexes into Options when
            // the notifications are raised.
            this.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        public List<T> Options
        {
            get
            {
                return this._options;
            }

            set
            {
                if (Equals(this._options, value))
                {
                    return;
                }
                
                this._options = value;
                // SelectedTitle depends on both Options and SelectedIndex, so each setter notifies
                // it as well.
                this.OnPropertyChanged(nameof(this.SelectedTitle));
                this.OnPropertyChanged(nameof(this.Options));
            }
        }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this._selectedIndex;
            }
            set
            {
                if (this._selectedIndex == value)
                {
                    return;
                }

                this._selectedIndex = value;
                this.OnPropertyChanged(nameof(this.SelectedTitle));
                this.OnPropertyChanged(nameof(this.SelectedIndex));
            }
        }

        /// <summary>
        /// Gets the selected title.
        /// </summary>
        public string SelectedTitle => this.getTitle(this.Options[this.SelectedIndex]);

        public string TitleFor(T option)
        {
            return this.getTitle(option);
        }

        /// <summary>
        /// The execute save.
        /// </summary>
        public override Task ExecuteSave()
        {
            // Saves the option at SelectedIndex, with the same range requirement as SelectedTitle.
            return this.saveOption(this.Options[this.SelectedIndex]);
        }
    }

    public class ButtonSettingOption : SettingOption
    {
        /// <summary>
        /// The _on click.
        /// </summary>
        private readonly Action onClick;

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonSettingOption"/> class.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="onClick">
        /// The on click.
        /// </param>
        public ButtonSettingOption(string title, Action onClick)
            : base(title)
        {
            this.onClick = onClick;
        }

        /// <summary>
        /// The trigger.
        /// </summary>
        public void Trigger()
        {
            // Runs the action immediately; ExecuteSave on a button does nothing.
            this.onClick();
        }

        /// <summary>
        /// The execute save.
        /// </summary>
        public override Task ExecuteSave()
        {
            return Task.FromResult((object)null);
        }
    }

    public class SubSettingOption : SettingOption
    {
        /// <summary>
        /// Child options are held here; saving the parent does nothing.
        /// </summary>
        public ObservableCollection<SettingOption> SubOptions { get; } = new ObservableCollection<SettingOption>();

        public SubSettingOption(string title)
            : base(title)
        {
        }

        public override Task ExecuteSave()
        {
            return Task.FromResult((object)null);
        }
    }
}
