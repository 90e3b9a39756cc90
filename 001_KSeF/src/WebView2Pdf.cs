/*
 * Renders an HTML string to a PDF file with an off-screen WebView2 control. GeneratePdf blocks
 * while a dedicated STA thread runs a one-pixel form in its own message loop. The form's Load
 * handler starts WebView2 and loads the HTML; once navigation completes, it prints to outputPdf
 * and closes the form, ending the loop. Errors are carried back and rethrown on the calling
 * thread.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System.Windows.Forms;

namespace KSeF
{
    public static class WebView2Pdf
    {
        public static void GeneratePdf(string html, string outputPdf)
        {
            Exception threadEx = null;

            var t = new System.Threading.Thread(() =>
            {
                try
                {
                    // GetResult rethrows the task's own exception rather than an
                    // AggregateException, so callers see it unwrapped.
                    GeneratePdfInternal(html, outputPdf)
                        .GetAwaiter()
                        .GetResult();
                }
                catch (Exception ex)
                {
                    threadEx = ex;
                }
            });

            // WinForms and WebView2 need a single-threaded apartment, and the apartment must be
            // set before Start.
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();

            if (threadEx != null)
                throw threadEx;
        }

        private static async Task GeneratePdfInternal(string html, string outputPdf)
        {
            Form form = new Form
            {
                Width = 1,
                Height = 1,
                ShowInTaskbar = false,
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                Location = new System.Drawing.Point(-32000, -32000)
            };

            var webView = new WebView2 { Dock = DockStyle.Fill };
            form.Controls.Add(webView);

            // An exception in the handlers below, or a PDF that was not written, is kept here and
            // thrown once Application.Run returns.
            Exception error = null;

            form.Load += async (s, e) =>
            {
                try
                {
                    await webView.EnsureCoreWebView2Async(null);

                    await webView.CoreWebView2
                        .AddScriptToExecuteOnDocumentCreatedAsync(
                            @"document.fonts && document.fonts.ready.then(() => {});");

                    // Attached before NavigateToString so that navigation's completion cannot be
                    // missed. Closing the form on both success and failure is what lets
                    // Application.Run return.
                    webView.CoreWebView2.NavigationCompleted += async (_, __) =>
                    {
                        try
                        {
                            if (!await webView.CoreWebView2.PrintToPdfAsync(outputPdf, null))
                                error = new System.IO.IOException("PDF not written: " + outputPdf);
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                        }
                        form.Close();
                    };

                    webView.NavigateToString(html);
                }
                catch (Exception ex)
                {
                    error = ex;
                    form.Close();
                }
            };

            // Pumps messages on this thread until form.Close, and the awaits in the handlers
            // resume on this loop.
            Application.Run(form);
            if (error != null)
                throw error;
        }
    }
}
