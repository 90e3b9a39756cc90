/*
 * Wraps a fiscal cash register reached through the posnet library: setCOM or setLAN opens the
 * device, each public command method sends one request to it, and closePOS releases it. The
 * connection lives in static fields, so the class drives one device per process, and every command
 * must run after a successful open and before closePOS. Each command creates a request named by a
 * command string, pushes string key/value parameters, posts it, waits a fixed number of
 * milliseconds and checks the request status. Results come back as a uint: 0 on success, 1 where
 * an exception was caught, otherwise the status the library reported. Failures along the way are
 * appended to posnet_log.txt through PrintStatus and Log2.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using posnetdll;

namespace posnet_cs
{
    /// <summary>
    /// All members are static, so the device handles and the current request are shared by every
    /// caller; commands must not overlap, because each one overwrites hRequest.
    /// </summary>
    class posnet_system
    {
        /// <summary>
        /// Managed mirror of the Winsock WSADATA structure that WSAStartup fills in; Sequential
        /// layout with Ansi strings keeps the fields at the offsets and byte width the native call
        /// writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct WSAData
        {
            public short wVersion;
            public short wHighVersion;
            /// <summary>
            /// 257 is the Winsock description buffer length (256 characters plus the terminating
            /// null); ByValTStr reads it as an inline fixed-size character array, not a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szDescription;
            /// <summary>
            /// System status buffer of 128 characters plus the terminating null, also stored inline
            /// in the structure.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (128 + 1))]
            public string szSystemStatus;
            public short iMaxSockets;
            public short iMaxUdpDg;
            public int lpVendorInfo;
        }

        /// <summary>
        /// SetLastError asks the marshaller to keep the thread's last Win32 error after the call,
        /// so Marshal.GetLastWin32Error can read it.
        /// </summary>
        [DllImport("wsock32.dll", SetLastError = true)]
        internal static extern int WSAStartup([In] Int16 wVersionRequested, out WSAData lpWSAData);

        /// <summary>
        /// Each successful WSAStartup is balanced by one WSACleanup; closePOS makes this call only
        /// when the LAN path was taken.
        /// </summary>
        [DllImport("wsock32.dll", SetLastError = true)]
        internal static extern int WSACleanup();

        /// <summary>
        /// WSAStartup returns zero on success and an error code otherwise.
        /// </summary>
        const int IP_SUCCESS = 0;
        /// <summary>
        /// The Winsock version word holds the major version in its low byte and the minor version
        /// in its high byte, so 2 requests version 2.0.
        /// </summary>
        const short VERSION = 2;

        /// <summary>
        /// Set by setLAN so that closePOS knows to call WSACleanup; setCOM leaves it unchanged.
        /// </summary>
        private static bool LAN = false;
        /// <summary>
        /// Handle from POS_CreateDeviceHandle; device parameters are set on it before opening, and
        /// closePOS destroys it after the local device is closed.
        /// </summary>
        private static IntPtr hDevice = IntPtr.Zero;
        /// <summary>
        /// Opened device returned by POS_OpenDevice; every command creates its request on this
        /// handle and reads errors from it when request creation fails.
        /// </summary>
        private static IntPtr hLocalDevice = IntPtr.Zero;
        /// <summary>
        /// Request handle of the command in progress, shared by the command methods; each one
        /// resets it, creates a new request and destroys it only when every check succeeds.
        /// </summary>
        private static IntPtr hRequest = IntPtr.Zero;

        /// <summary>
        /// Starts Winsock for the LAN connection and returns true only when WSAStartup reports
        /// success.
        /// </summary>
        public static bool SocketInitialize()
        {
            WSAData wsaData;

            if (WSAStartup(VERSION, out wsaData) == IP_SUCCESS)
            {
                // The description text Winsock returns is logged so the log shows which socket
                // implementation was loaded.
                Log2("WSAStartup: " + wsaData.szDescription);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes the status straight through to the caller and has a side effect only on failure:
        /// any value other than RSP_STATUS_OK is written to the log, so callers can wrap a call and
        /// compare the result in one expression.
        /// </summary>
        private static uint PrintStatus(uint status)
        {
            if (status != posnet.RSP_STATUS_OK)
            {
                string description = posnet.GetError(status);
                string strLog;
                // When the library has a text for the code, the line carries the number and the
                // text; without one it carries only the fixed fallback text and no number.
                if (description != null)
                {
                    strLog = String.Format("Błąd: {0} - {1}\n", status, description);
                }
                else
                {
                    strLog = String.Format("Błąd: {0}\n", "brak opisu błędu");
                }
                Log2(strLog);
            }
            return status;
        }

        /// <summary>
        /// Appends one line per call to posnet_log.txt, a relative path resolved against the
        /// process's current directory; the using block closes the file after each write, so
        /// nothing stays open between calls.
        /// </summary>
        private static void Log2(string text)
        {
            using (System.IO.StreamWriter file = new System.IO.StreamWriter("posnet_log.txt", true))
            {
                // DateTime.Now.ToString() uses the current culture's format, so the timestamp
                // layout depends on the machine's regional settings.
                file.WriteLine(DateTime.Now.ToString() + ": " + text);
            }
        }

        /// <summary>
        /// Blocks until the request finishes or the timeout in milliseconds runs out, and returns a
        /// status that the callers compare with RSP_STATUS_OK; the result has already been logged
        /// when it is not OK.
        /// </summary>
        private static uint WaitForCompleted(IntPtr hRequest, IntPtr hLocalDevice, uint timeout)
        {
            uint status;

            status = posnet.POS_WaitForRequestCompleted(hRequest, timeout);

            if (status != posnet.RSP_STATUS_OK)
            {
                // For this one status code the wait result is replaced by the printer status read
                // from the device, so the caller receives and logs that status instead of the
                // wait's own code.
                if (status == 0x10003)
                {
                    // Both codes start at zero and are passed by value, so the printer status call
                    // cannot hand values back through them.
                    int errCode = 0;
                    int extCode = 0;

                    return PrintStatus(posnet.POS_GetPrnDeviceStatus(hLocalDevice, '1', errCode, extCode));
                }
                else
                {
                    return PrintStatus(status);
                }
            }
            // Reached only with RSP_STATUS_OK, for which PrintStatus logs nothing and returns the
            // value unchanged.
            return PrintStatus(status);
        }

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setCOM([MarshalAs(UnmanagedType.LPWStr)] string port, [MarshalAs(UnmanagedType.LPWStr)] string pliklogu)
        {
            // An exception is shown to the user and the open reported as failed.
            try
            {
                //tworze uchwyt dla systemu
                hDevice = posnet.POS_CreateDeviceHandle(1);
                //wybieram port
                posnet.POS_SetDeviceParam(hDevice, 0x20001, port);
                //otwieram kase
                hLocalDevice = posnet.POS_OpenDevice(hDevice);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
                return 1;
            }
            // An open that returns a handle can still have failed, so the device's own error code
            // decides the result: 0 when it reports RSP_STATUS_OK, otherwise 1.
            if (posnet.POS_GetError(hLocalDevice) != posnet.RSP_STATUS_OK)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// The MarshalAs attributes describe how the result and strings cross a native boundary;
        /// for calls made from managed code they change nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setLAN([MarshalAs(UnmanagedType.LPWStr)] string IP, [MarshalAs(UnmanagedType.LPWStr)] string IPPORT, [MarshalAs(UnmanagedType.LPWStr)] string pliklogu)
        {
            // A Winsock start failure only shows a message; the method goes on and still tries to
            // open the device.
            if (!SocketInitialize())
            {
                MessageBox.Show("Socet error!!");
            }

            // Set before the open is attempted, so closePOS calls WSACleanup even when the open
            // below fails.
            LAN = true;

            try
            {
                // The handle kind passed here differs from the one setCOM uses for the serial
                // connection.
                hDevice = posnet.POS_CreateDeviceHandle(3);

                // uint.MaxValue sets every bit of the debug level.
                posnet.POS_SetDebugLevel(hDevice, uint.MaxValue);

                // The address and the port are passed as strings, under two parameter codes that
                // differ from the one setCOM uses for its port.
                posnet.POS_SetDeviceParam(hDevice, 0x20005, IP);
                posnet.POS_SetDeviceParam(hDevice, 0x20006, IPPORT);

                // Opening happens only after all device parameters are set, because the open reads
                // them from hDevice.
                hLocalDevice = posnet.POS_OpenDevice(hDevice);
            }
            catch (Exception x)
            {
                // Unlike setCOM, an exception here is written to the log, not shown in a message
                // box; both return 1.
                Log2(x.Message);
                return 1;
            }
            // Same result rule as setCOM: 0 only when the opened device reports RSP_STATUS_OK.
            if (posnet.POS_GetError(hLocalDevice) != posnet.RSP_STATUS_OK)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Releases resources in the reverse order of opening: the local device first, then the
        /// handle it was opened from, then Winsock for a LAN connection.
        /// </summary>
        public static void closePOS()
        {
            // Zwolnienie uchwytu urządzenia
            if (hLocalDevice != IntPtr.Zero)
            {
                // The handle is zeroed right after closing, so a second closePOS call skips this
                // block.
                posnet.POS_CloseDevice(hLocalDevice);
                hLocalDevice = IntPtr.Zero;
            }

            // Zwolnienie uchwytu obiektu
            if (hDevice != IntPtr.Zero)
            {
                // Destroyed only after the local device opened from it has been closed above.
                posnet.POS_DestroyDeviceHandle(hDevice);
                hDevice = IntPtr.Zero;
            }

            // Only the LAN path started Winsock, so only that path calls WSACleanup.
            if (LAN)
                WSACleanup();
        }

        // *******************    FUNKCJE      *************

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setHeader([MarshalAs(UnmanagedType.LPWStr)] string HeaderSet)
        {
            // Sends the command "hdrset" with the whole text under "tx" and waits up to 1000 ms;
            // returns 0 only when the post, the wait and the request status all report
            // RSP_STATUS_OK.
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "hdrset");
            posnet.POS_PushRequestParam(hRequest, "tx", HeaderSet);

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            // The second argument of POS_PostRequest is 0 in every command method of this class.
            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;

            // WaitForCompleted has already logged a failure, so its result is returned as is.
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 1000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            // A finished wait does not by itself mean the device accepted the command; the
            // request's own status is checked as well.
            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            // Returns literal 0 rather than RSP_STATUS_OK, so callers see 0 on success.
            return 0;
        }

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setFooter([MarshalAs(UnmanagedType.LPWStr)] string FooterSet)
        {
            // Same flow as setHeader, with the command "ftrinfoset" and the text under "tx"; the
            // handle is reset before a new request is created.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "ftrinfoset");
            posnet.POS_PushRequestParam(hRequest, "tx", FooterSet);

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            uint response = posnet.POS_PostRequest(hRequest, 0);

            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;
            // Waits up to 1000 ms, as setHeader does.
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 1000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }


            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setCfgFooter([MarshalAs(UnmanagedType.LPWStr)] string cc_kasjer, [MarshalAs(UnmanagedType.LPWStr)] string cn_nrkasy, [MarshalAs(UnmanagedType.LPWStr)] string ca_zakres,
            [MarshalAs(UnmanagedType.LPWStr)] string sn, [MarshalAs(UnmanagedType.LPWStr)] string bc_ean, [MarshalAs(UnmanagedType.LPWStr)] string bb_2d,
            [MarshalAs(UnmanagedType.LPWStr)] string ln_info, [MarshalAs(UnmanagedType.LPWStr)] string lb_zakres, [MarshalAs(UnmanagedType.LPWStr)] string fe)
        {
            // Every argument is pushed even when empty, unlike setStVAT or newPoz, which leave
            // empty values out.
            try
            {
                // This uses a local request rather than the shared hRequest. Any exception is
                // logged, and the method then returns 1.
                IntPtr request = posnet.POS_CreateRequest(hLocalDevice, "ftrcfg");

                // Each argument goes under its own two-letter key, in the order the parameters are
                // declared.
                posnet.POS_PushRequestParam(request, "cc", cc_kasjer);
                posnet.POS_PushRequestParam(request, "cn", cn_nrkasy);
                posnet.POS_PushRequestParam(request, "ca", ca_zakres);
                posnet.POS_PushRequestParam(request, "sn", sn);
                posnet.POS_PushRequestParam(request, "bc", bc_ean);
                posnet.POS_PushRequestParam(request, "bb", bb_2d);
                posnet.POS_PushRequestParam(request, "ln", ln_info);
                posnet.POS_PushRequestParam(request, "lb", lb_zakres);
                posnet.POS_PushRequestParam(request, "fe", fe);

                if (request == IntPtr.Zero)
                {
                    return PrintStatus(posnet.POS_GetError(hLocalDevice));
                }

                uint response = posnet.POS_PostRequest(request, 0);
                if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                    return response;

                uint waitResponse;
                // Waits up to 1000 ms on the local request; the shared hRequest is not touched by
                // this method.
                if ((waitResponse = WaitForCompleted(request, hLocalDevice, 1000)) != posnet.RSP_STATUS_OK)
                {
                    return waitResponse;
                }


                if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(request))) != posnet.RSP_STATUS_OK)
                    return waitResponse;

                // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
                posnet.POS_DestroyRequest(request);

            }
            catch (Exception x)
            {
                Log2(x.Message);
                return 1;
            }
            return 0;
        }

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setStVAT(
                    [MarshalAs(UnmanagedType.LPWStr)] string A,
                    [MarshalAs(UnmanagedType.LPWStr)] string B,
                    [MarshalAs(UnmanagedType.LPWStr)] string C,
                    [MarshalAs(UnmanagedType.LPWStr)] string D,
                    [MarshalAs(UnmanagedType.LPWStr)] string E,
                    [MarshalAs(UnmanagedType.LPWStr)] string F,
                    [MarshalAs(UnmanagedType.LPWStr)] string G,
                    [MarshalAs(UnmanagedType.LPWStr)] string data)
        {
            // Sends "vatset" with whichever of the seven values and the date are non-empty, and
            // waits up to 5000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "vatset");
            // An empty string leaves that key out of the request; null is not equal to "" and so
            // would still be pushed. For example, with A set and B to G empty, only "va" and any
            // "da" are sent.
            if (A != "") posnet.POS_PushRequestParam(hRequest, "va", A);
            if (B != "") posnet.POS_PushRequestParam(hRequest, "vb", B);
            if (C != "") posnet.POS_PushRequestParam(hRequest, "vc", C);
            if (D != "") posnet.POS_PushRequestParam(hRequest, "vd", D);
            if (E != "") posnet.POS_PushRequestParam(hRequest, "ve", E);
            if (F != "") posnet.POS_PushRequestParam(hRequest, "vf", F);
            if (G != "") posnet.POS_PushRequestParam(hRequest, "vg", G);
            if (data != "") posnet.POS_PushRequestParam(hRequest, "da", data);

            if (hRequest == IntPtr.Zero)

            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }



            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;
            uint waitResponse;
            // Waits up to 5000 ms, longer than the read-only getStVAT.
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }


            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint getStVAT(
                    [MarshalAs(UnmanagedType.LPWStr)] out string A,
                    [MarshalAs(UnmanagedType.LPWStr)] out string B,
                    [MarshalAs(UnmanagedType.LPWStr)] out string C,
                    [MarshalAs(UnmanagedType.LPWStr)] out string D,
                    [MarshalAs(UnmanagedType.LPWStr)] out string E,
                    [MarshalAs(UnmanagedType.LPWStr)] out string F,
                    [MarshalAs(UnmanagedType.LPWStr)] out string G)
        {
            // Each output starts as "0000" and keeps it when the response has no matching key,
            // including when the method returns early on a failure.
            A = "0000";
            B = "0000";
            C = "0000";
            D = "0000";
            E = "0000";
            F = "0000";
            G = "0000";

            // The key buffer holds up to 16 characters and the value buffer 250; the same capacity
            // of 250 is passed to POS_PopResponseValue below.
            StringBuilder key = new StringBuilder(16);
            StringBuilder data = new StringBuilder(250);
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "vatget");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            uint response = posnet.POS_PostRequest(hRequest, 0);

            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;

            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 1000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            // Response values are read after the wait finishes; a count of zero skips the read
            // loop and leaves the defaults.
            if (posnet.POS_GetResponseValueCount(hRequest) != 0)
            {
                // Pops key/value pairs until the call stops returning FPTR_E_OK, and so reads
                // every value the response holds.
                while (posnet.POS_PopResponseValue(hRequest, key, data, 250) == posnet.FPTR_E_OK)
                {
                    // Each key matches at most one output; keys other than "va" to "vg" are
                    // ignored, and a repeated key leaves the last value popped.
                    if (key.ToString() == "va") A = data.ToString();
                    if (key.ToString() == "vb") B = data.ToString();
                    if (key.ToString() == "vc") C = data.ToString();
                    if (key.ToString() == "vd") D = data.ToString();
                    if (key.ToString() == "ve") E = data.ToString();
                    if (key.ToString() == "vf") F = data.ToString();
                    if (key.ToString() == "vg") G = data.ToString();
                }
            }
            // The request status is checked after the outputs are filled, so on a failure the
            // caller gets a non-zero result alongside the values read.
            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setDateTime([MarshalAs(UnmanagedType.LPWStr)] string dataczas)
        {
            // Sends "rtcset" with the given string under "da" and waits up to 5000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "rtcset");
            posnet.POS_PushRequestParam(hRequest, "da", dataczas);
            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint getDateTime([MarshalAs(UnmanagedType.LPWStr)] out string data)
        {
            // Kept when the request fails or the response has no "da" value.
            data = "0000-00-00";

            // The key buffer holds 4 characters, enough for the two-letter key "da", and the value
            // buffer 25; 25 is also the capacity passed to the pop call.
            StringBuilder key = new StringBuilder(4);
            StringBuilder OutData = new StringBuilder(25);
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "rtcget");
            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }
            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 1000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }


            if (posnet.POS_GetResponseValueCount(hRequest) != 0)
            {
                // Reads every response value but keeps only the one under "da"; if it repeats, the
                // last one wins.
                while (posnet.POS_PopResponseValue(hRequest, key, OutData, 25) == posnet.FPTR_E_OK)
                {
                    if (key.ToString() == "da")
                    {
                        data = OutData.ToString();
                    }
                }
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setPTech([MarshalAs(UnmanagedType.LPWStr)] string Tekst, [MarshalAs(UnmanagedType.LPWStr)] string dataPT)
        {
            // Sends "maintenance" with the text under "te" and the date under "da", both always
            // pushed, and waits up to 5000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "maintenance");
            posnet.POS_PushRequestParam(hRequest, "te", Tekst);
            posnet.POS_PushRequestParam(hRequest, "da", dataPT);
            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }


            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //zwraca rezultat
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint setFisk([MarshalAs(UnmanagedType.LPWStr)] string nip_ni, [MarshalAs(UnmanagedType.LPWStr)] string typ_dl, [MarshalAs(UnmanagedType.LPWStr)] string data_da, [MarshalAs(UnmanagedType.LPWStr)] string kod_co)
        {
            // Sends "fiscalize" with the given string under "ni" and waits up to 1000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "fiscalize");
            posnet.POS_PushRequestParam(hRequest, "ni", nip_ni);

            // Only the exact string "true" is passed through; any other value, including "True",
            // "1" or "", is sent as "false", so "dl" is always present.
            if (typ_dl == "true")
            {
                posnet.POS_PushRequestParam(hRequest, "dl", typ_dl);
            }
            else
            {
                posnet.POS_PushRequestParam(hRequest, "dl", "false");
            }

            // "da" and "co" are left out when their arguments are empty.
            if (data_da != "")
                posnet.POS_PushRequestParam(hRequest, "da", data_da);
            if (kod_co != "")
                posnet.POS_PushRequestParam(hRequest, "co", kod_co);
            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 1000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }


            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint initPar([MarshalAs(UnmanagedType.LPWStr)] string blokowy)
        {
            // Sends "trinit" with the given string under "bm" and waits up to 5000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "trinit");
            posnet.POS_PushRequestParam(hRequest, "bm", blokowy);
            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            // The post result isn't examined here; the wait and the request status below determine
            // the return value.
            posnet.POS_PostRequest(hRequest, 0);


            // utworzenie metoda synchronii, czekanie na zakończenie zlecenia o danym identyfikatorze
            // parametry: identyfikator operacji, identyfikator urządzenia lokalnego, timeout w ms
            uint waitResponse;
            // When the wait fails, its code is replaced by the request's own status. For example,
            // if the wait reports a non-OK code but the request status is RSP_STATUS_OK, the
            // method goes on, destroys the request and returns 0.
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
            {
                waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest));
            }

            if (waitResponse != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);


            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint trnipset([MarshalAs(UnmanagedType.LPWStr)] string nip)
        {
            // Same flow as initPar, with the command "trnipset" and the given string under "ni",
            // inside a try block.
            hRequest = IntPtr.Zero;
            try
            {
                hRequest = posnet.POS_CreateRequest(hLocalDevice, "trnipset");
                posnet.POS_PushRequestParam(hRequest, "ni", nip);

                if (hRequest == IntPtr.Zero)
                {
                    return PrintStatus(posnet.POS_GetError(hLocalDevice));
                }

                posnet.POS_PostRequest(hRequest, 0);

                // utworzenie metoda synchronii, czekanie na zakończenie zlecenia o danym identyfikatorze
                // parametry: identyfikator operacji, identyfikator urządzenia lokalnego, timeout w ms
                uint waitResponse;
                if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
                {
                    waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest));
                }

                if (waitResponse != posnet.RSP_STATUS_OK)
                    return waitResponse;

                // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
                posnet.POS_DestroyRequest(hRequest);
            }
            catch (Exception x)
            {
                // Any exception from the library calls is logged with the error prefix, and the
                // method returns 1.
                Log2("Błąd: " + x.Message);
                return 1;
            }

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint newPoz([MarshalAs(UnmanagedType.LPWStr)] string na_nazwa, [MarshalAs(UnmanagedType.LPWStr)] string vt_stVAT, [MarshalAs(UnmanagedType.LPWStr)] string pr_cena,
            [MarshalAs(UnmanagedType.LPWStr)] string st_str, [MarshalAs(UnmanagedType.LPWStr)] string wa_kwota, [MarshalAs(UnmanagedType.LPWStr)] string il_ilosc, [MarshalAs(UnmanagedType.LPWStr)] string op_opis,
            [MarshalAs(UnmanagedType.LPWStr)] string jm, [MarshalAs(UnmanagedType.LPWStr)] string rd_rabat, [MarshalAs(UnmanagedType.LPWStr)] string rn_nazwa, [MarshalAs(UnmanagedType.LPWStr)] string rp_wartosc_p,
            [MarshalAs(UnmanagedType.LPWStr)] string rw_wartosc_w)
        {
            // Sends one "trline" request with up to twelve fields and waits up to 5000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "trline");

            // The creation check comes before any parameter is pushed, so the parameters always go
            // onto a request that exists.
            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            // "na", "vt", "pr" and "il" are always sent, even when empty.
            posnet.POS_PushRequestParam(hRequest, "na", na_nazwa);
            posnet.POS_PushRequestParam(hRequest, "vt", vt_stVAT);
            posnet.POS_PushRequestParam(hRequest, "pr", pr_cena);
            // "st", "wa", "op", "jm", "rd" and "rn" are left out when their arguments are empty.
            if (st_str != "")
                posnet.POS_PushRequestParam(hRequest, "st", st_str);
            if (wa_kwota != "")
                posnet.POS_PushRequestParam(hRequest, "wa", wa_kwota);
            posnet.POS_PushRequestParam(hRequest, "il", il_ilosc);
            if (op_opis != "")
                posnet.POS_PushRequestParam(hRequest, "op", op_opis);
            if (jm != "")
                posnet.POS_PushRequestParam(hRequest, "jm", jm);
            if (rd_rabat != "")
                posnet.POS_PushRequestParam(hRequest, "rd", rd_rabat);
            if (rn_nazwa != "")
                posnet.POS_PushRequestParam(hRequest, "rn", rn_nazwa);
            // "rp" and "rw" are left out only when the argument is exactly "0"; an empty string or
            // "0.00" is still pushed.
            if (rp_wartosc_p != "0")
                posnet.POS_PushRequestParam(hRequest, "rp", rp_wartosc_p);
            if (rw_wartosc_w != "0")
                posnet.POS_PushRequestParam(hRequest, "rw", rw_wartosc_w);


            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;
            // Waits up to 5000 ms for the line to be processed.
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint pokazSume()
        {
            // Sends "showsubtotal" with no parameters and waits up to 5000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "showsubtotal");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            uint response = posnet.POS_PostRequest(hRequest, 0);
            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint endTr([MarshalAs(UnmanagedType.LPWStr)] string to_kwota, [MarshalAs(UnmanagedType.LPWStr)] string op_kwota, [MarshalAs(UnmanagedType.LPWStr)] string om_kwota,
            [MarshalAs(UnmanagedType.LPWStr)] string fp_kwota, [MarshalAs(UnmanagedType.LPWStr)] string re_kwota)
        {

            // Sends "trend" with the given totals and waits up to 3000 ms; an exception from the
            // library is logged and gives 1.
            hRequest = IntPtr.Zero;
            try
            {
                hRequest = posnet.POS_CreateRequest(hLocalDevice, "trend");

                if (hRequest == IntPtr.Zero)
                {
                    return PrintStatus(posnet.POS_GetError(hLocalDevice));
                }

                // "fe" is always sent with the value "1", whatever the caller passes.
                posnet.POS_PushRequestParam(hRequest, "fe", "1");
                posnet.POS_PushRequestParam(hRequest, "to", to_kwota);//tu wynik
                // "op", "om" and "re" are left out only when the argument is exactly "0"; "to" is
                // always sent.
                if (op_kwota != "0")
                    posnet.POS_PushRequestParam(hRequest, "op", op_kwota);
                if (om_kwota != "0")
                    posnet.POS_PushRequestParam(hRequest, "om", om_kwota);
                // "fp" is left out when empty, unlike the three amounts around it, which are
                // compared with "0".
                if (fp_kwota != "")
                    posnet.POS_PushRequestParam(hRequest, "fp", fp_kwota);
                if (re_kwota != "0")
                    posnet.POS_PushRequestParam(hRequest, "re", re_kwota);

                uint response = posnet.POS_PostRequest(hRequest, 0);
                if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                    return response;

                uint waitResponse;
                // Waits up to 3000 ms; the failure has already been logged by WaitForCompleted.
                if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 3000)) != posnet.RSP_STATUS_OK)
                {
                    return waitResponse;
                }

                if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                    return waitResponse;

                // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
                posnet.POS_DestroyRequest(hRequest);
            }
            catch (Exception x)
            {
                // Only the exception message is logged, not the stack trace.
                Log2(x.Message);
                return 1;
            }
            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint endTrFv([MarshalAs(UnmanagedType.LPWStr)] string kwota)
        {
            // Sends "trend" with only "to", without the fixed "fe" that endTr adds, and waits up
            // to 10000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "trend");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }
            posnet.POS_PushRequestParam(hRequest, "to", kwota);//tu wynik
            // The post result is not checked; a failure shows up in the wait or the request
            // status.
            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            // 10000 ms is the longest wait used in this class, shared with the report commands.
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 10000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint cancelPar()
        {
            // Sends "trcancel" with no parameters and waits up to 3000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "trcancel");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 3000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint openSz()
        {
            // Sends "opendrwr" with no parameters, checks the post result and waits up to 2000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "opendrwr");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            uint response = posnet.POS_PostRequest(hRequest, 0);

            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;

            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint rapDobowy()
        {
            // Sends "dailyrep" for the current local date and waits up to 10000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "dailyrep");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }
            // The custom format gives a four-digit year, two-digit month and two-digit day joined
            // by hyphens, taken from the local clock at the moment of the call.
            posnet.POS_PushRequestParam(hRequest, "da", System.DateTime.Now.ToString("yyyy-MM-dd"));
            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 10000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint rapOkresowy([MarshalAs(UnmanagedType.LPWStr)] string dataOd, [MarshalAs(UnmanagedType.LPWStr)] string dataDo, [MarshalAs(UnmanagedType.LPWStr)] string sumaryczny)
        {
            // Sends "periodicrepbydates" with the three given strings and waits up to 10000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "periodicrepbydates");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            // All three values are pushed unchanged, even when empty.
            posnet.POS_PushRequestParam(hRequest, "fd", dataOd);
            posnet.POS_PushRequestParam(hRequest, "td", dataDo);
            posnet.POS_PushRequestParam(hRequest, "su", sumaryczny);
            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;

            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 10000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint rapMies([MarshalAs(UnmanagedType.LPWStr)] string dataOd, [MarshalAs(UnmanagedType.LPWStr)] string sumaryczny)
        {
            // Sends "monthlyrep" with the given date under "da" and the summary flag under "su",
            // and waits up to 10000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "monthlyrep");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }
            posnet.POS_PushRequestParam(hRequest, "da", dataOd);
            posnet.POS_PushRequestParam(hRequest, "su", sumaryczny);
            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 10000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint rapZm([MarshalAs(UnmanagedType.LPWStr)] string nazwazm, [MarshalAs(UnmanagedType.LPWStr)] string zerujacy)
        {
            // Sends "shiftrep" with the given name under "sh" and waits up to 10000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "shiftrep");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }
            posnet.POS_PushRequestParam(hRequest, "sh", nazwazm);
            // "zr" is sent only for the exact string "true"; any other value leaves the key out,
            // which differs from setFisk, where "false" is sent instead.
            if (zerujacy == "true")
                posnet.POS_PushRequestParam(hRequest, "zr", zerujacy);
            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 10000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint rapStKasy()
        {
            // Sends "cashstaterep" with no parameters and waits up to 3000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "cashstaterep");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 3000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint rapService()
        {
            // Sends "servicerep" with no parameters and waits up to 5000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "servicerep");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 5000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }


        // *****************************  FAKTURA

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint fvinit([MarshalAs(UnmanagedType.LPWStr)] string nrfv, [MarshalAs(UnmanagedType.LPWStr)] string nip, [MarshalAs(UnmanagedType.LPWStr)] string nazwa,
             [MarshalAs(UnmanagedType.LPWStr)] string termin_p, [MarshalAs(UnmanagedType.LPWStr)] string forma_p, [MarshalAs(UnmanagedType.LPWStr)] string nazwaimie_kl, [MarshalAs(UnmanagedType.LPWStr)] string nazwaimie_sp,
             [MarshalAs(UnmanagedType.LPWStr)] string l_kopii, [MarshalAs(UnmanagedType.LPWStr)] string wydruk_upr, [MarshalAs(UnmanagedType.LPWStr)] string format, [MarshalAs(UnmanagedType.LPWStr)] string w_org_kopia,
             [MarshalAs(UnmanagedType.LPWStr)] string w_kopia)
        {
            // Sends "trfvinit" with the given fields and waits up to 2000 ms; the post result is
            // not checked.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "trfvinit");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            // "nb", "ni", "na", "pd" and "pt" are always sent, even when empty.
            posnet.POS_PushRequestParam(hRequest, "nb", nrfv);
            posnet.POS_PushRequestParam(hRequest, "ni", nip);
            posnet.POS_PushRequestParam(hRequest, "na", nazwa);
            posnet.POS_PushRequestParam(hRequest, "pd", termin_p);
            posnet.POS_PushRequestParam(hRequest, "pt", forma_p);
            // "sc", "ss", "cc" and "ps" are left out when their arguments are empty.
            if (nazwaimie_kl != "")
                posnet.POS_PushRequestParam(hRequest, "sc", nazwaimie_kl);
            if (nazwaimie_sp != "")
                posnet.POS_PushRequestParam(hRequest, "ss", nazwaimie_sp);
            if (l_kopii != "")
                posnet.POS_PushRequestParam(hRequest, "cc", l_kopii);
            if (wydruk_upr != "")
                posnet.POS_PushRequestParam(hRequest, "ps", wydruk_upr);
            // "fo" is sent only when the argument is exactly "1"; any other value leaves the key
            // out.
            if (format == "1")
                posnet.POS_PushRequestParam(hRequest, "fo", format);
            // "co" and "cm" are sent only for the exact string "true", with that string as their
            // value.
            if (w_org_kopia == "true")
                posnet.POS_PushRequestParam(hRequest, "co", w_org_kopia);
            if (w_kopia == "true")
                posnet.POS_PushRequestParam(hRequest, "cm", w_kopia);



            posnet.POS_PostRequest(hRequest, 0);
            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint newPozFv([MarshalAs(UnmanagedType.LPWStr)] string na_nazwa, [MarshalAs(UnmanagedType.LPWStr)] string vt_stVAT, [MarshalAs(UnmanagedType.LPWStr)] string pr_cena,
            [MarshalAs(UnmanagedType.LPWStr)] string wa_kwota, [MarshalAs(UnmanagedType.LPWStr)] string il_ilosc, [MarshalAs(UnmanagedType.LPWStr)] string op_opis,
            [MarshalAs(UnmanagedType.LPWStr)] string jm, [MarshalAs(UnmanagedType.LPWStr)] string rd_rabat, [MarshalAs(UnmanagedType.LPWStr)] string rn_nazwa, [MarshalAs(UnmanagedType.LPWStr)] string rp_wartosc_p,
            [MarshalAs(UnmanagedType.LPWStr)] string rw_wartosc_w, [MarshalAs(UnmanagedType.LPWStr)] string np_pkwiu, [MarshalAs(UnmanagedType.LPWStr)] string nc_kod)
        {
            // Sends a "trline" request like newPoz, without "st" but with "np" and "nc", and waits
            // only 2000 ms; the post result is not checked.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "trline");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            // "na", "vt", "pr" and "il" are always sent; the empty and "0" rules for the other
            // keys match newPoz.
            posnet.POS_PushRequestParam(hRequest, "na", na_nazwa);
            posnet.POS_PushRequestParam(hRequest, "vt", vt_stVAT);
            posnet.POS_PushRequestParam(hRequest, "pr", pr_cena);
            if (wa_kwota != "")
                posnet.POS_PushRequestParam(hRequest, "wa", wa_kwota);
            posnet.POS_PushRequestParam(hRequest, "il", il_ilosc);
            if (op_opis != "")
                posnet.POS_PushRequestParam(hRequest, "op", op_opis);
            if (jm != "")
                posnet.POS_PushRequestParam(hRequest, "jm", jm);
            if (rd_rabat != "")
                posnet.POS_PushRequestParam(hRequest, "rd", rd_rabat);
            if (rn_nazwa != "")
                posnet.POS_PushRequestParam(hRequest, "rn", rn_nazwa);
            if (rp_wartosc_p != "0")
                posnet.POS_PushRequestParam(hRequest, "rp", rp_wartosc_p);
            if (rw_wartosc_w != "0")
                posnet.POS_PushRequestParam(hRequest, "rw", rw_wartosc_w);
            // "np" and "nc" are left out when their arguments are empty.
            if (np_pkwiu != "")
                posnet.POS_PushRequestParam(hRequest, "np", np_pkwiu);
            if (nc_kod != "")
                posnet.POS_PushRequestParam(hRequest, "nc", nc_kod);

            posnet.POS_PostRequest(hRequest, 0);


            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint trpayform([MarshalAs(UnmanagedType.LPWStr)] string ty, [MarshalAs(UnmanagedType.LPWStr)] string wa, [MarshalAs(UnmanagedType.LPWStr)] string na, [MarshalAs(UnmanagedType.LPWStr)] string re)
        {

            // Sends "trpayment" with all four given strings and returns the request's own status;
            // an exception is logged and gives 1.
            hRequest = IntPtr.Zero;
            try
            {
                hRequest = posnet.POS_CreateRequest(hLocalDevice, "trpayment");

                if (hRequest == IntPtr.Zero)
                {
                    return PrintStatus(posnet.POS_GetError(hLocalDevice));
                }

                posnet.POS_PushRequestParam(hRequest, "ty", ty);
                posnet.POS_PushRequestParam(hRequest, "wa", wa);//tu wynik
                posnet.POS_PushRequestParam(hRequest, "na", na);
                posnet.POS_PushRequestParam(hRequest, "re", re);

                posnet.POS_PostRequest(hRequest, 0);
                // The wait result is discarded, so a timeout or wait failure is only logged by
                // WaitForCompleted and the return value depends on the request status alone.
                WaitForCompleted(hRequest, hLocalDevice, 5000);
                // Logged when not OK and returned unchanged to the caller; on RSP_STATUS_OK the
                // request is destroyed and the method returns 0.
                uint waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest));

                if (waitResponse != posnet.RSP_STATUS_OK)
                    return waitResponse;

                // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
                posnet.POS_DestroyRequest(hRequest);
            }
            catch (Exception x)
            {
                Log2(x.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Starts the non-fiscal form that fmln and fmend continue. "fh" is left out when "0", and
        /// "al" is left out when empty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint fmstart([MarshalAs(UnmanagedType.LPWStr)] string numer, [MarshalAs(UnmanagedType.LPWStr)] string fh, [MarshalAs(UnmanagedType.LPWStr)] string al)
        {
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "formstart");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            posnet.POS_PushRequestParam(hRequest, "fn", numer);
            if (fh != "0")
            {
                posnet.POS_PushRequestParam(hRequest, "fh", fh);
            }
            if (al != "")
            {
                posnet.POS_PushRequestParam(hRequest, "al", al);
            }
            // The post result is not checked; the wait of up to 2000 ms and the request status
            // decide the result.
            posnet.POS_PostRequest(hRequest, 0);


            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //uwaga!!  uwaga!!
        //słowo ln mnie zabiło
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint fmln([MarshalAs(UnmanagedType.LPWStr)] string param, [MarshalAs(UnmanagedType.LPWStr)] string numer, [MarshalAs(UnmanagedType.LPWStr)] string numerln)
        {
            // Sends "formline" with the three given strings, all always pushed, and waits up to
            // 2000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "formline");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            // The given "param" string is sent under the key "s1"; the number under "fn" and the
            // line number under "fl".
            posnet.POS_PushRequestParam(hRequest, "s1", param);
            posnet.POS_PushRequestParam(hRequest, "fn", numer);
            posnet.POS_PushRequestParam(hRequest, "fl", numerln);
            posnet.POS_PostRequest(hRequest, 0);

            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        [return: MarshalAs(UnmanagedType.U4)]
        public static uint fmend([MarshalAs(UnmanagedType.LPWStr)] string numer)
        {
            // Sends "formend" with the given number under "fn" and waits up to 2000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "formend");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            posnet.POS_PushRequestParam(hRequest, "fn", numer);
            posnet.POS_PostRequest(hRequest, 0);

            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }


        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint beep()
        {
            // Sends "beep" with no parameters; once the request is created, the method always
            // returns 0.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "beep");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }


            // Neither the post result nor the wait result below changes the return value; a
            // failure is only logged by WaitForCompleted.
            posnet.POS_PostRequest(hRequest, 0);


            // utworzenie metoda synchronii, czekanie na zakończenie zlecenia o danym identyfikatorze
            // parametry: identyfikator operacji, identyfikator urządzenia lokalnego, timeout w ms
            WaitForCompleted(hRequest, hLocalDevice, 1000);



            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);



            // The request is destroyed after the wait on every path past the creation check, so
            // none is left open here.
            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint devstat([MarshalAs(UnmanagedType.LPWStr)] out string status)
        {
            // Starts empty and stays empty when the request fails or the response has no "ts"
            // value.
            status = String.Empty;

            // Buffers of 16 characters for the key and 250 for the value; the value capacity is
            // passed to the pop call as 250.
            StringBuilder key = new StringBuilder(16);
            StringBuilder data = new StringBuilder(250);
            hRequest = IntPtr.Zero;

            hRequest = posnet.POS_CreateRequest(hLocalDevice, "scomm");


            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            uint response = posnet.POS_PostRequest(hRequest, 0);

            if (PrintStatus(response) != posnet.RSP_STATUS_OK)
                return response;

            uint waitResponse;

            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if (posnet.POS_GetResponseValueCount(hRequest) != 0)
            {
                // Reads every response value in the order the library returns them.
                while (posnet.POS_PopResponseValue(hRequest, key, data, 250) == posnet.FPTR_E_OK)
                {
                    if (key.ToString() == "ts")
                    {
                        // Each "ts" value is appended to the previous ones without a separator, so
                        // two values "ab" and "cd" give "abcd".
                        status = status + data.ToString();
                    }
                }
            }
            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }

        //Zwraca wynik
        [return: MarshalAs(UnmanagedType.U4)]
        public static uint timesleep([MarshalAs(UnmanagedType.LPWStr)] string numer)
        {
            // Sends "timeoutcfgset" with the given string under "td" and waits up to 2000 ms.
            hRequest = IntPtr.Zero;
            hRequest = posnet.POS_CreateRequest(hLocalDevice, "timeoutcfgset");

            if (hRequest == IntPtr.Zero)
            {
                return PrintStatus(posnet.POS_GetError(hLocalDevice));
            }

            // The string is pushed unchanged, without the empty or "0" checks other methods apply.
            posnet.POS_PushRequestParam(hRequest, "td", numer);
            posnet.POS_PostRequest(hRequest, 0);


            uint waitResponse;
            if ((waitResponse = WaitForCompleted(hRequest, hLocalDevice, 2000)) != posnet.RSP_STATUS_OK)
            {
                return waitResponse;
            }

            if ((waitResponse = PrintStatus(posnet.POS_GetRequestStatus(hRequest))) != posnet.RSP_STATUS_OK)
                return waitResponse;

            // zwalniam zasoby obiektu skojarzonego z zapytaniem którego odpowiedź właśnie została odebrana
            posnet.POS_DestroyRequest(hRequest);

            return 0;
        }
    }
}
