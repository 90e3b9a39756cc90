using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace brasator
{
    /// <summary>
    /// Represents the main form for the browser application
    /// </summary>
    public class BrowserForm : Form
    {
        public BrowserForm()
        {
            InitializeComponent();
            AttachControlEventHandlers(webView2Control);
        }

        public BrowserForm(
            string rej,
            string vin,
            string data,
            string plik)
        {
            InitializeComponent();
            AttachControlEventHandlers(webView2Control);

            // These are read only in NavigationCompleted, which is raised asynchronously after the
            // constructor returns, so setting them after InitializeComponent is early enough.
            _rej = rej;
            _vin = vin;
            _data = data;
            _plik = plik;
        }

        #region Properties
        /// <summary>
        /// If you want to, you can can provide a property to allow users to change
        /// the CoreWebView2CreationProperties prior to creating the webview2.
        /// </summary>
        public CoreWebView2CreationProperties CreationProperties
        {
            get
            {
                // Created on first read, so the getter returns null only after null is assigned
                // through the setter.
                if (_creationProperties is null)
                {
                    _creationProperties = new CoreWebView2CreationProperties();
                }

                return _creationProperties;
            }
            set
            {
                _creationProperties = value;
            }
        }

        public CoreWebView2Environment WebViewEnvironment
        {
            get
            {
                if (_webViewEnvironment is null)
                {
                    // Stays null until CoreWebView2 exists; a null is not cached, so later reads
                    // try again.
                    _webViewEnvironment = webView2Control?.CoreWebView2?.Environment;
                }

                return _webViewEnvironment;
            }
        }

        public CoreWebView2Settings WebViewSettings
        {
            get
            {
                if (_webViewSettings is null)
                {
                    _webViewSettings = webView2Control?.CoreWebView2?.Settings;
                }

                return _webViewSettings;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Logger for the form
        /// </summary>
        /// <param name="str"></param>
        public static void LogStr(
            string str)
        {
            // The relative name resolves against the current working directory; true appends
            // instead of overwriting.
            using (StreamWriter writer = new StreamWriter("Historia-pojazdu.txt", true))
            {
                writer.WriteLine("Date: " + DateTime.Now.ToString());
                // Each entry is a date line, the message line and a blank line.
                writer.WriteLine("Log: " + str + Environment.NewLine);
            }
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted JavaScript string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeScript(string value)
        {
            // Null and empty both become an empty JavaScript string.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // Backslash is doubled first so the backslashes added by the later replacements are
            // not doubled again; for example O'Neil becomes O\'Neil.
            return value
                .Replace("\\", "\\\\")
                .Replace("'", "\\'")
                .Replace("\r", "\\r")
                .Replace("\n", "\\n")
                .Replace("<", "\\x3C");
        }

        /// <summary>
        /// Event handler for the NavigationCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void WebView2Control_NavigationCompleted(
            object sender,
            CoreWebView2NavigationCompletedEventArgs e)
        {
            // Counts completed navigations: 1 is the search form, 2 the result page after
            // submitting, and 3 resets the count to 0 so the cycle can run again.
            navigationCount++;
            // insertText writes into whichever element has focus, so each focus call must come
            // before its insert; the text is entered as an edit, which raises the page's input
            // events.
            await this.webView2Control.ExecuteScriptAsync("document.getElementById('registrationNumber').focus();");
            await this.webView2Control.ExecuteScriptAsync("document.execCommand('insertText', false,'" + EscapeScript(_rej) + "');");
            await this.webView2Control.ExecuteScriptAsync("document.getElementById('VINNumber').focus();");
            await this.webView2Control.ExecuteScriptAsync("document.execCommand('insertText', false,'" + EscapeScript(_vin) + "');");
            await this.webView2Control.ExecuteScriptAsync("document.getElementById('firstRegistrationDate').focus();");
            await this.webView2Control.ExecuteScriptAsync("document.execCommand('insertText', false,'" + EscapeScript(_data) + "');");
            await this.webView2Control.ExecuteScriptAsync("document.getElementsByClassName('nforms-button')[0].click();");

            // The fill-and-submit scripts above run on every navigation, whatever navigationCount or
            // IsSuccess is; only the PDF click depends on the count.
            if (e.IsSuccess && navigationCount == 2)
            {
                await System.Threading.Tasks.Task.Delay(4000);
                await this.webView2Control.ExecuteScriptAsync("document.getElementsByClassName('download-pdf-btn nforms-default-text nforms-bold-text nforms-text-link')[0].click();");
            }
            if (e.IsSuccess && navigationCount == 3)
            {
                navigationCount = 0;
            }
        }

        /// <summary>
        /// Event handler for the InitializationCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebView2Control_CoreWebView2InitializationCompleted(
            object sender,
            CoreWebView2InitializationCompletedEventArgs e)
        {
            // CoreWebView2 is null until initialization completes, and stays null when it fails, so
            // DownloadStarting can only be hooked here, after a successful one.
            if (e.IsSuccess)
                webView2Control.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;

        }

        /// <summary>
        /// Attach event handlers
        /// </summary>
        /// <param name="control"></param>
        private void AttachControlEventHandlers(WebView2 control)
        {
            control.CoreWebView2InitializationCompleted += WebView2Control_CoreWebView2InitializationCompleted;
            control.NavigationCompleted += WebView2Control_NavigationCompleted;

        }

        /// <summary>
        /// Event that occurs when the download starts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CoreWebView2_DownloadStarting(
            object sender,
            CoreWebView2DownloadStartingEventArgs e)
        {
            downloadOperation = e.DownloadOperation;
            // Sends the downloaded report to _plik instead of the browser's default download
            // location.
            e.ResultFilePath = _plik;
        }
        #endregion


        #region Declared
        // Form input values and the target file path for the download
        private string _rej;
        private string _vin;
        private string _data;
        private string _plik;
        private int navigationCount;

        private List<CoreWebView2Frame> _webViewFrames = new List<CoreWebView2Frame>();
        private CoreWebView2CreationProperties _creationProperties = null;
        private CoreWebView2Environment _webViewEnvironment = null;
        private CoreWebView2Settings _webViewSettings = null;

        // Download
        private CoreWebView2DownloadOperation downloadOperation = null;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.webView2Control = new WebView2();
            ((global::System.ComponentModel.ISupportInitialize)(this.webView2Control)).BeginInit();
            this.SuspendLayout();
            // 
            // webView2Control
            // 
            this.webView2Control.AllowExternalDrop = true;
            this.webView2Control.CreationProperties = null;
            this.webView2Control.DefaultBackgroundColor = global::System.Drawing.Color.White;
            this.webView2Control.Location = new global::System.Drawing.Point(12, 12);
            this.webView2Control.Name = "webView2Control";
            this.webView2Control.Size = new global::System.Drawing.Size(766, 660);
            this.webView2Control.Source = new global::System.Uri("https://moj.gov.pl/nforms/engine/ng/index?xFormsAppName=HistoriaPojazdu", global::System.UriKind.Absolute);
            this.webView2Control.TabIndex = 0;
            this.webView2Control.ZoomFactor = 1D;
            // 
            // BrowserForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new global::System.Drawing.Size(790, 674);
            this.Controls.Add(this.webView2Control);
            this.Name = "BrowserForm";
            this.Text = "JAPA";
            ((global::System.ComponentModel.ISupportInitialize)(this.webView2Control)).EndInit();
            this.ResumeLayout(false);
        }

        private IContainer components = null;

        #endregion

        private WebView2 webView2Control;
    }
}
