// Stand-in for posnetdll.posnet, the POSNET printer maker's .NET wrapper of posnet.dll, which no
// registry serves; the fiscal printer is a device. Only the members posnet_system calls. It keeps
// the device's settings and a transaction's state, answers from what it was sent, and appends
// what the printer would print to posnet_printout.txt in the current folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace posnetdll
{
    public class posnet
    {
        public const uint RSP_STATUS_OK = 0;
        public const int FPTR_E_OK = 0;

        const uint ERR_NOT_OPEN = 1, ERR_NO_PORT = 2, ERR_UNKNOWN = 3, ERR_ORDER = 4, ERR_PARAM = 5, ERR_NO_VALUE = 6;

        static readonly Dictionary<uint, string> errors = new Dictionary<uint, string>
        {
            { ERR_NOT_OPEN, "urządzenie nie jest otwarte" },
            { ERR_NO_PORT, "nie podano portu ani adresu urządzenia" },
            { ERR_UNKNOWN, "nieznana komenda" },
            { ERR_ORDER, "komenda niedozwolona w tym stanie drukarki" },
            { ERR_PARAM, "brak lub błąd parametru" },
            { ERR_NO_VALUE, "brak wartości w odpowiedzi" },
        };

        class Device
        {
            public Dictionary<uint, string> param = new Dictionary<uint, string>();
            public bool open;
            public uint error;
            public string[] vat = new string[7];
            public TimeSpan clock = TimeSpan.Zero;
            public string header = "", footer = "";
            public string state = "";   // "", "receipt", "invoice" or "form"
            public decimal total;
        }

        class Request
        {
            public Device device;
            public string name;
            public List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            public Queue<KeyValuePair<string, string>> response = new Queue<KeyValuePair<string, string>>();
            public uint status;
        }

        static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        static long next = 1;

        static IntPtr Add(object o)
        {
            var h = new IntPtr(next++);
            handles[h] = o;
            return h;
        }

        static T Get<T>(IntPtr h) where T : class
        {
            object o;
            return handles.TryGetValue(h, out o) ? o as T : null;
        }

        public static string GetError(uint status)
        {
            string text;
            return errors.TryGetValue(status, out text) ? text : null;
        }

        public static IntPtr POS_CreateDeviceHandle(uint type) => Add(new Device());

        public static uint POS_SetDeviceParam(IntPtr hDevice, uint param, string value)
        {
            var d = Get<Device>(hDevice);
            if (d == null) return ERR_NOT_OPEN;
            d.param[param] = value;
            return RSP_STATUS_OK;
        }

        public static uint POS_SetDebugLevel(IntPtr hDevice, uint level) => Get<Device>(hDevice) == null ? ERR_NOT_OPEN : RSP_STATUS_OK;

        static bool Given(Device d, uint param) => d.param.ContainsKey(param) && !string.IsNullOrEmpty(d.param[param]);

        public static IntPtr POS_OpenDevice(IntPtr hDevice)
        {
            var d = Get<Device>(hDevice);
            if (d == null || !(Given(d, 0x20001) || (Given(d, 0x20005) && Given(d, 0x20006))))
                return IntPtr.Zero;
            d.open = true;
            d.error = RSP_STATUS_OK;
            return Add(d);
        }

        public static uint POS_CloseDevice(IntPtr hLocalDevice)
        {
            var d = Get<Device>(hLocalDevice);
            if (d == null) return ERR_NOT_OPEN;
            d.open = false;
            handles.Remove(hLocalDevice);
            return RSP_STATUS_OK;
        }

        public static uint POS_DestroyDeviceHandle(IntPtr hDevice) => handles.Remove(hDevice) ? RSP_STATUS_OK : ERR_NOT_OPEN;

        public static uint POS_GetError(IntPtr hLocalDevice)
        {
            var d = Get<Device>(hLocalDevice);
            return d == null ? (hLocalDevice == IntPtr.Zero ? ERR_NO_PORT : ERR_NOT_OPEN) : d.error;
        }

        public static uint POS_GetPrnDeviceStatus(IntPtr hLocalDevice, char mode, int errCode, int extCode) => POS_GetError(hLocalDevice);

        public static IntPtr POS_CreateRequest(IntPtr hLocalDevice, string name) =>
            Add(new Request { device = Get<Device>(hLocalDevice), name = name });

        public static uint POS_PushRequestParam(IntPtr hRequest, string name, string value)
        {
            var r = Get<Request>(hRequest);
            if (r == null) return ERR_PARAM;
            r.param.Add(new KeyValuePair<string, string>(name, value));
            return RSP_STATUS_OK;
        }

        public static uint POS_PostRequest(IntPtr hRequest, uint mode)
        {
            var r = Get<Request>(hRequest);
            if (r == null) return ERR_PARAM;
            r.status = r.device == null || !r.device.open ? ERR_NOT_OPEN : Execute(r);
            if (r.device != null) r.device.error = r.status;
            return RSP_STATUS_OK;
        }

        /// <summary>
        /// The timeout is ignored here. Execute already ran inside POS_PostRequest, so the request
        /// is always finished by this call. The real library instead waits up to the timeout for
        /// the printer to finish the request.
        /// </summary>
        public static uint POS_WaitForRequestCompleted(IntPtr hRequest, uint timeout) => POS_GetRequestStatus(hRequest);

        public static uint POS_GetRequestStatus(IntPtr hRequest)
        {
            var r = Get<Request>(hRequest);
            return r == null ? ERR_PARAM : r.status;
        }

        public static uint POS_DestroyRequest(IntPtr hRequest) => handles.Remove(hRequest) ? RSP_STATUS_OK : ERR_PARAM;

        public static int POS_GetResponseValueCount(IntPtr hRequest) => Get<Request>(hRequest)?.response.Count ?? 0;

        public static int POS_PopResponseValue(IntPtr hRequest, StringBuilder key, StringBuilder data, int length)
        {
            var r = Get<Request>(hRequest);
            if (r == null || r.response.Count == 0) return (int)ERR_NO_VALUE;
            var kv = r.response.Dequeue();
            key.Clear().Append(kv.Key);
            data.Clear().Append(kv.Value.Length > length ? kv.Value.Substring(0, length) : kv.Value);
            return FPTR_E_OK;
        }

        static string Param(Request r, string name)
        {
            foreach (var kv in r.param)
                if (kv.Key == name) return kv.Value;
            return null;
        }

        static void Print(params string[] lines) => File.AppendAllLines("posnet_printout.txt", lines);

        static decimal Amount(string grosze) => decimal.Parse(grosze, CultureInfo.InvariantCulture) / 100m;

        static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        static uint Execute(Request r)
        {
            Device d = r.device;
            string[] vatKeys = { "va", "vb", "vc", "vd", "ve", "vf", "vg" };
            try
            {
                switch (r.name)
                {
                    case "hdrset":
                        if (Param(r, "tx") == null) return ERR_PARAM;
                        d.header = Param(r, "tx");
                        Print("NAGŁÓWEK: " + d.header);
                        return RSP_STATUS_OK;
                    case "ftrinfoset":
                        if (Param(r, "tx") == null) return ERR_PARAM;
                        d.footer = Param(r, "tx");
                        Print("STOPKA: " + d.footer);
                        return RSP_STATUS_OK;
                    case "ftrcfg":
                    case "maintenance":
                    case "fiscalize":
                    case "timeoutcfgset":
                    case "beep":
                        return RSP_STATUS_OK;
                    case "opendrwr":
                        Print("SZUFLADA OTWARTA");
                        return RSP_STATUS_OK;
                    case "vatset":
                        for (int i = 0; i < vatKeys.Length; i++)
                            if (Param(r, vatKeys[i]) != null) d.vat[i] = Param(r, vatKeys[i]);
                        return RSP_STATUS_OK;
                    case "vatget":
                        for (int i = 0; i < vatKeys.Length; i++)
                            if (d.vat[i] != null) r.response.Enqueue(new KeyValuePair<string, string>(vatKeys[i], d.vat[i]));
                        return RSP_STATUS_OK;
                    case "rtcset":
                        DateTime set;
                        if (!DateTime.TryParseExact(Param(r, "da"), new[] { "yyyy-MM-dd;HH:mm", "yyyy-MM-dd HH:mm", "yyyy-MM-dd" },
                                CultureInfo.InvariantCulture, DateTimeStyles.None, out set))
                            return ERR_PARAM;
                        d.clock = set - DateTime.Now;
                        return RSP_STATUS_OK;
                    case "rtcget":
                        r.response.Enqueue(new KeyValuePair<string, string>("da", (DateTime.Now + d.clock).ToString("yyyy-MM-dd;HH:mm", CultureInfo.InvariantCulture)));
                        return RSP_STATUS_OK;
                    case "trinit":
                    case "trfvinit":
                        if (d.state != "") return ERR_ORDER;
                        d.state = r.name == "trinit" ? "receipt" : "invoice";
                        d.total = 0;
                        Print(r.name == "trinit" ? "PARAGON FISKALNY" : "FAKTURA " + Param(r, "nb") + " NIP " + Param(r, "ni") + " " + Param(r, "na"));
                        return RSP_STATUS_OK;
                    case "trnipset":
                        if (d.state != "receipt") return ERR_ORDER;
                        Print("NIP NABYWCY: " + Param(r, "ni"));
                        return RSP_STATUS_OK;
                    case "trline":
                        if (d.state != "receipt" && d.state != "invoice") return ERR_ORDER;
                        if (Param(r, "na") == null || Param(r, "pr") == null) return ERR_PARAM;
                        decimal quantity = Param(r, "il") == null ? 1 : decimal.Parse(Param(r, "il"), CultureInfo.InvariantCulture);
                        decimal value = Param(r, "wa") != null ? Amount(Param(r, "wa")) : Amount(Param(r, "pr")) * quantity;
                        d.total += value;
                        Print(Param(r, "na") + " " + Param(r, "il") + " x " + Money(Amount(Param(r, "pr"))) + " = " + Money(value) + " " + Param(r, "vt"));
                        return RSP_STATUS_OK;
                    case "showsubtotal":
                        if (d.state == "") return ERR_ORDER;
                        Print("SUMA CZĘŚCIOWA: " + Money(d.total));
                        return RSP_STATUS_OK;
                    case "trpayment":
                        if (d.state == "") return ERR_ORDER;
                        Print("PŁATNOŚĆ " + Param(r, "ty") + " " + Param(r, "na") + ": " + Money(Amount(Param(r, "wa"))));
                        return RSP_STATUS_OK;
                    case "trend":
                        if (d.state != "receipt" && d.state != "invoice") return ERR_ORDER;
                        d.state = "";
                        Print("SUMA PLN: " + Money(Amount(Param(r, "to"))), d.footer);
                        return RSP_STATUS_OK;
                    case "trcancel":
                        if (d.state != "receipt" && d.state != "invoice") return ERR_ORDER;
                        d.state = "";
                        Print("ANULOWANO");
                        return RSP_STATUS_OK;
                    case "formstart":
                        if (d.state != "") return ERR_ORDER;
                        d.state = "form";
                        Print("WYDRUK NIEFISKALNY " + Param(r, "fn"));
                        return RSP_STATUS_OK;
                    case "formline":
                        if (d.state != "form") return ERR_ORDER;
                        Print(Param(r, "s1"));
                        return RSP_STATUS_OK;
                    case "formend":
                        if (d.state != "form") return ERR_ORDER;
                        d.state = "";
                        Print("KONIEC WYDRUKU " + Param(r, "fn"));
                        return RSP_STATUS_OK;
                    case "dailyrep":
                    case "periodicrepbydates":
                    case "monthlyrep":
                    case "shiftrep":
                    case "cashstaterep":
                    case "servicerep":
                        if (d.state != "") return ERR_ORDER;
                        var report = new StringBuilder("RAPORT " + r.name);
                        foreach (var kv in r.param) report.Append(" " + kv.Key + "=" + kv.Value);
                        Print(report.ToString());
                        return RSP_STATUS_OK;
                    case "scomm":
                        r.response.Enqueue(new KeyValuePair<string, string>("ts", d.state == "" ? "0" : "1"));
                        return RSP_STATUS_OK;
                    default:
                        return ERR_UNKNOWN;
                }
            }
            catch (FormatException)
            {
                return ERR_PARAM;
            }
            catch (ArgumentNullException)
            {
                return ERR_PARAM;
            }
        }
    }
}
