// Stand-in for Microsoft's WebView2 control (Microsoft.Web.WebView2.WinForms and .Core), which needs
// Windows and the Edge runtime. Only the members that BrowserForm (004) and WebView2Pdf (001) use.
// It hands the work to Debian's chromium, headless, over the DevTools protocol (DevTools.cs), and
// paints a screenshot of the page after each navigation. Extra browser arguments come from the
// environment variable WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS, as with the real WebView2.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2CreationProperties
    {
    }

    public class CoreWebView2Environment
    {
        internal CoreWebView2Environment()
        {
        }
    }

    public class CoreWebView2Settings
    {
        internal CoreWebView2Settings()
        {
        }
    }

    public class CoreWebView2PrintSettings
    {
    }

    public class CoreWebView2Frame
    {
        internal CoreWebView2Frame()
        {
        }
    }

    public class CoreWebView2DownloadOperation
    {
        internal CoreWebView2DownloadOperation()
        {
        }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2InitializationCompletedEventArgs(Exception exception)
        {
            InitializationException = exception;
        }

        public bool IsSuccess => InitializationException == null;

        public Exception InitializationException { get; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }

    public class CoreWebView2DownloadStartingEventArgs : EventArgs
    {
        internal CoreWebView2DownloadStartingEventArgs(CoreWebView2DownloadOperation operation, string resultFilePath)
        {
            DownloadOperation = operation;
            ResultFilePath = resultFilePath;
        }

        public CoreWebView2DownloadOperation DownloadOperation { get; }

        public string ResultFilePath { get; set; }
    }

    public class CoreWebView2
    {
        readonly WinForms.WebView2 control;
        internal readonly DevTools Tools;
        readonly ConcurrentDictionary<string, TaskCompletionSource<string>> downloads = new ConcurrentDictionary<string, TaskCompletionSource<string>>();
        int pages;

        internal CoreWebView2(WinForms.WebView2 control, DevTools tools)
        {
            this.control = control;
            Tools = tools;
            tools.Event += OnEvent;
        }

        public CoreWebView2Environment Environment { get; } = new CoreWebView2Environment();

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public event EventHandler<CoreWebView2DownloadStartingEventArgs> DownloadStarting;

        public async Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            JObject result = await Tools.SendAsync("Page.addScriptToEvaluateOnNewDocument", new JObject { ["source"] = javaScript }).ConfigureAwait(false);
            return (string)result["identifier"];
        }

        /// <summary>
        /// The print settings are ignored here and the PDF always prints backgrounds with
        /// Chromium's default page setup, unlike the real control, which applies the given
        /// CoreWebView2PrintSettings.
        /// </summary>
        public async Task<bool> PrintToPdfAsync(string resultFilePath, CoreWebView2PrintSettings printSettings)
        {
            JObject result = await Tools.SendAsync("Page.printToPDF", new JObject { ["printBackground"] = true }).ConfigureAwait(false);
            File.WriteAllBytes(resultFilePath, Convert.FromBase64String((string)result["data"]));
            return true;
        }

        internal async void Navigate(string url)
        {
            try
            {
                JObject result = await Tools.SendAsync("Page.navigate", new JObject { ["url"] = url }).ConfigureAwait(false);
                if (result["errorText"] != null)
                    Completed(false);
            }
            catch (InvalidOperationException)
            {
                Completed(false);
            }
        }

        internal void NavigateToString(string html)
        {
            // Unlike the real control, which loads the string directly, this stub writes the HTML
            // to a numbered file in the browser's temporary folder and navigates to that file's
            // URI.
            string page = Path.Combine(Tools.Folder, "page" + (++pages) + ".html");
            File.WriteAllText(page, html);
            Navigate(new Uri(page).AbsoluteUri);
        }

        internal async Task<string> ExecuteScriptAsync(string javaScript)
        {
            JObject result = await Tools.SendAsync("Runtime.evaluate", new JObject
            {
                ["expression"] = javaScript,
                ["returnByValue"] = true,
                ["userGesture"] = true,
            }).ConfigureAwait(false);
            JToken value = result["result"]?["value"];
            return result["exceptionDetails"] != null || value == null ? "null" : value.ToString(Newtonsoft.Json.Formatting.None);
        }

        void Completed(bool isSuccess)
        {
            control.OnUi(() =>
            {
                var args = new CoreWebView2NavigationCompletedEventArgs(isSuccess);
                NavigationCompleted?.Invoke(this, args);
                control.RaiseNavigationCompleted(args);
            });
        }

        async void Paint()
        {
            try
            {
                JObject shot = await Tools.SendAsync("Page.captureScreenshot", new JObject { ["format"] = "png" }).ConfigureAwait(false);
                var image = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)shot["data"])));
                control.OnUi(() => control.BackgroundImage = image);
            }
            catch (Exception)
            {
            }
        }

        void OnEvent(string method, JObject parameters)
        {
            switch (method)
            {
                case "Page.loadEventFired":
                    Paint();
                    Completed(true);
                    break;
                case "Browser.downloadWillBegin":
                    var path = downloads.GetOrAdd((string)parameters["guid"], _ => new TaskCompletionSource<string>());
                    control.OnUi(() =>
                    {
                        var args = new CoreWebView2DownloadStartingEventArgs(new CoreWebView2DownloadOperation(),
                            Path.Combine(Directory.GetCurrentDirectory(), (string)parameters["suggestedFilename"]));
                        DownloadStarting?.Invoke(this, args);
                        path.TrySetResult(args.ResultFilePath);
                    });
                    break;
                case "Browser.downloadProgress":
                    if ((string)parameters["state"] != "completed")
                        break;
                    string guid = (string)parameters["guid"];
                    downloads.GetOrAdd(guid, _ => new TaskCompletionSource<string>()).Task.ContinueWith(t =>
                    {
                        File.Copy(Path.Combine(Tools.Folder, guid), t.Result, true);
                        File.Delete(Path.Combine(Tools.Folder, guid));
                    });
                    break;
            }
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control, ISupportInitialize
    {
        Uri source;
        Task starting;

        public WebView2()
        {
            BackgroundImageLayout = ImageLayout.Zoom;
        }

        /// <summary>
        /// Only stored; the real control uses it to allow or block dropping files onto the page.
        /// </summary>
        public bool AllowExternalDrop { get; set; }

        /// <summary>
        /// Only stored and never read, unlike the real control, which uses these properties when it
        /// creates its CoreWebView2.
        /// </summary>
        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public Color DefaultBackgroundColor
        {
            get => BackColor;
            set => BackColor = value;
        }

        /// <summary>
        /// Only stored; the page is never zoomed, unlike the real control, which scales its content
        /// by this factor.
        /// </summary>
        public double ZoomFactor { get; set; } = 1;

        public CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source
        {
            // Returns the last address set, not the page's current address as the real control
            // does after redirects or followed links.
            get => source;
            set
            {
                source = value;
                if (CoreWebView2 != null)
                    CoreWebView2.Navigate(value.AbsoluteUri);
                else if (IsHandleCreated)
                    EnsureCoreWebView2Async();
            }
        }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The environment argument is ignored in this stub, unlike the real control, which creates
        /// its CoreWebView2 in that environment.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            InstallContext();
            if (starting == null)
                starting = StartAsync();
            return starting;
        }

        async Task StartAsync()
        {
            var ready = new TaskCompletionSource<bool>();
            try
            {
                DevTools tools = await DevTools.StartAsync(Width, Height).ConfigureAwait(false);
                OnUi(() =>
                {
                    CoreWebView2 = new CoreWebView2(this, tools);
                    CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(null));
                    ready.SetResult(true);
                    if (source != null)
                        CoreWebView2.Navigate(source.AbsoluteUri);
                });
            }
            catch (Exception ex)
            {
                OnUi(() => CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(ex)));
                throw;
            }
            await ready.Task.ConfigureAwait(false);
        }

        public Task<string> ExecuteScriptAsync(string script) => CoreWebView2.ExecuteScriptAsync(script);

        public void NavigateToString(string htmlContent) => CoreWebView2.NavigateToString(htmlContent);

        internal void RaiseNavigationCompleted(CoreWebView2NavigationCompletedEventArgs args) => NavigationCompleted?.Invoke(this, args);

        /// <summary>Runs the action on the control's UI thread, as the real control raises its events.</summary>
        internal void OnUi(Action action)
        {
            Action run = () =>
            {
                InstallContext();
                action();
            };
            if (IsHandleCreated && !IsDisposed && InvokeRequired)
                BeginInvoke(run);
            else if (!IsDisposed)
                run();
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts through one control made on the first UI
        /// thread, so on a later UI thread the continuations of awaits never run. On the control's
        /// own thread, before calling out, this puts a context in place that posts to the control.
        /// </summary>
        void InstallContext()
        {
            if (IsHandleCreated && !InvokeRequired && !(SynchronizationContext.Current is ControlContext))
                SynchronizationContext.SetSynchronizationContext(new ControlContext(this));
        }

        sealed class ControlContext : SynchronizationContext
        {
            readonly Control control;

            public ControlContext(Control control)
            {
                this.control = control;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                if (!control.IsDisposed)
                    control.BeginInvoke(d, state);
            }

            public override void Send(SendOrPostCallback d, object state) => control.Invoke(d, state);

            public override SynchronizationContext CreateCopy() => this;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            InstallContext();
            if (source != null)
                EnsureCoreWebView2Async();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CoreWebView2?.Tools.Dispose();
            base.Dispose(disposing);
        }
    }
}
