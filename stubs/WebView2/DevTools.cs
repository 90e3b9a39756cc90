// Part of the WebView2 stand-in (see WebView2.cs): a headless Debian chromium and one page in it,
// driven over the DevTools protocol on a websocket.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Microsoft.Web.WebView2.Core
{
    internal sealed class DevTools : IDisposable
    {
        readonly Process process;
        readonly ClientWebSocket socket = new ClientWebSocket();
        readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);
        readonly ConcurrentDictionary<int, TaskCompletionSource<JObject>> pending = new ConcurrentDictionary<int, TaskCompletionSource<JObject>>();
        int lastId;
        string session;

        public readonly string Folder;

        /// <summary>Raised on the receiving thread for every event of the page or the browser.</summary>
        public event Action<string, JObject> Event;

        DevTools(Process process, string folder)
        {
            this.process = process;
            Folder = folder;
        }

        public static async Task<DevTools> StartAsync(int width, int height)
        {
            string folder = Path.Combine(Path.GetTempPath(), "webview2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE") ?? "chromium")
            {
                Arguments = "--headless --no-sandbox --disable-gpu --remote-debugging-port=0 --no-first-run " +
                            "--disable-background-networking --disable-component-update --disable-sync " +
                            $"--window-size={Math.Max(width, 200)},{Math.Max(height, 200)} --user-data-dir=\"{folder}\" " +
                            Environment.GetEnvironmentVariable("WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS") + " about:blank",
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            var process = Process.Start(info);
            process.ErrorDataReceived += (s, e) => { };
            process.OutputDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            var tools = new DevTools(process, folder);

            string portFile = Path.Combine(folder, "DevToolsActivePort");
            for (int i = 0; !File.Exists(portFile) || File.ReadAllLines(portFile).Length < 2; i++)
            {
                if (process.HasExited || i > 300)
                    throw new InvalidOperationException("chromium did not start");
                await Task.Delay(100).ConfigureAwait(false);
            }
            string[] lines = File.ReadAllLines(portFile);
            await tools.socket.ConnectAsync(new Uri($"ws://127.0.0.1:{lines[0]}{lines[1]}"), CancellationToken.None).ConfigureAwait(false);
            var receiving = new Thread(tools.Receive) { IsBackground = true };
            receiving.Start();

            JObject target = await tools.SendAsync("Target.createTarget", new JObject { ["url"] = "about:blank" }, browser: true).ConfigureAwait(false);
            JObject attached = await tools.SendAsync("Target.attachToTarget", new JObject { ["targetId"] = target["targetId"], ["flatten"] = true }, browser: true).ConfigureAwait(false);
            tools.session = (string)attached["sessionId"];
            await tools.SendAsync("Page.enable").ConfigureAwait(false);
            await tools.SendAsync("Emulation.setFocusEmulationEnabled", new JObject { ["enabled"] = true }).ConfigureAwait(false);
            await tools.SendAsync("Browser.setDownloadBehavior", new JObject
            {
                ["behavior"] = "allowAndName",
                ["downloadPath"] = folder,
                ["eventsEnabled"] = true,
            }, browser: true).ConfigureAwait(false);
            return tools;
        }

        /// <summary>Sends a command to the page (or to the browser) and returns its result; a protocol error throws.</summary>
        public async Task<JObject> SendAsync(string method, JObject parameters = null, bool browser = false)
        {
            int id = Interlocked.Increment(ref lastId);
            var message = new JObject { ["id"] = id, ["method"] = method, ["params"] = parameters ?? new JObject() };
            if (!browser)
                message["sessionId"] = session;
            var answer = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            pending[id] = answer;
            byte[] bytes = Encoding.UTF8.GetBytes(message.ToString(Newtonsoft.Json.Formatting.None));
            await sending.WaitAsync().ConfigureAwait(false);
            try
            {
                await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false);
            }
            finally
            {
                sending.Release();
            }
            return await answer.Task.ConfigureAwait(false);
        }

        void Receive()
        {
            var buffer = new byte[1 << 16];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var text = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                        text.Write(buffer, 0, result.Count);
                    } while (!result.EndOfMessage);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    JObject message = JObject.Parse(Encoding.UTF8.GetString(text.ToArray()));
                    TaskCompletionSource<JObject> answer;
                    if (message["id"] != null && pending.TryRemove((int)message["id"], out answer))
                    {
                        if (message["error"] != null)
                            answer.SetException(new InvalidOperationException((string)message["error"]["message"]));
                        else
                            answer.SetResult((JObject)message["result"]);
                    }
                    else if (message["method"] != null)
                        Event?.Invoke((string)message["method"], (JObject)message["params"]);
                }
            }
            catch (Exception)
            {
            }
            foreach (var answer in pending.Values)
                answer.TrySetException(new InvalidOperationException("chromium has closed"));
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                    process.Kill();
                process.WaitForExit(5000);
            }
            catch (Exception)
            {
            }
            socket.Dispose();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
