/*
 * Exposes the KSeF online API and local invoice processing as static methods that take and return
 * strings, with marshalling attributes that describe each string as a UTF-16 pointer for native
 * callers. GetCert, Initcom or InitcomXaDES must run first, because they create the shared
 * HttpClient and API client that every network method reuses. Authentication then continues
 * through GetStatusSesji and GetAccesToken, which turn the session token into the access token
 * that session, invoice, UPO and query calls send as a bearer header. Separately, genFA3 builds an
 * FA (3) invoice XML from Paradox tables, and GenFAPDF, GenUPOPDF and GenQRCode render invoices,
 * receipts and verification codes from XML files and HTML templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using KseF.KSeFOnline;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Data;
using System.Data.OleDb;
using QRCoder;
using Microsoft.Web.WebView2.WinForms;
using System.IO;
using System.Threading;
using System.Drawing;

namespace KSeF
{
    /// <summary>
    /// All state lives in static fields, so the class holds one client, one set of tokens and one
    /// session reference at a time, and every caller in the process shares and overwrites them.
    /// </summary>
    static class KSeF
    {
        /// <summary>
        /// Challenge text from the most recent Initcom or InitcomXaDES call, copied into the
        /// authentication request.
        /// </summary>
        static string challenge;

        /// <summary>
        /// API client bound to httpCli and the base URL. It is null until GetCert, Initcom or
        /// InitcomXaDES creates it, and each of those replaces it.
        /// </summary>
        static KseF.KSeFOnline.Client Client;

        /// <summary>
        /// Shared HTTP client whose DefaultRequestHeaders.Authorization is overwritten before most
        /// requests, so the bearer it carries is whatever the last method set.
        /// </summary>
        static HttpClient httpCli;

        /// <summary>
        /// Challenge timestamp, passed to Create_EncryptedToken together with the token and the
        /// public key file.
        /// </summary>
        static DateTimeOffset? stempel;

        /// <summary>
        /// Reference number returned by authentication. Term and the error paths of the init
        /// methods pass it to the session close call.
        /// </summary>
        static string RefNrSesji;

        /// <summary>
        /// Session reference returned by SendFA.
        /// </summary>
        static string ElRefNr;

        /// <summary>
        /// Authentication token from Initcom or InitcomXaDES. It is the bearer for GetStatusSesji
        /// and GetAccesToken, until GetAccesToken exchanges it for AuthToken.
        /// </summary>
        static string SessionToken;

        /// <summary>
        /// Encrypted KSeF token set by Initcom. InitcomXaDES also reads it when it builds its
        /// request.
        /// </summary>
        static string EncryptedToken;
         
        static string _URL;

        /// <summary>
        /// Task of the last close request. It is never awaited, so only its Status at the moment of
        /// reading is reported.
        /// </summary>
        static Task sesjaTerm;
        
        /// <summary>
        /// The last task of each kind is kept in a field, so the status value can still be read
        /// after the call returns.
        /// </summary>
        static Task<AuthenticationOperationStatusResponse> statusSesji;

        static Task<OpenOnlineSessionResponse> statusSend;

        static Task<AuthenticationTokensResponse> token;

        static Task<AuthenticationTokenRefreshResponse> RToken;

        /// <summary>
        /// Access token from GetAccesToken or RefreshToken. It is the bearer for Term,
        /// InitOnlineFA, StatusSesiiFA, the download methods and the metadata query.
        /// </summary>
        static string AuthToken;

        /// <summary>
        /// Task of the most recent download. GetUPOAsync and PobierzFAAsync both assign it, and
        /// GetUPO and PobierzFA read its final status.
        /// </summary>
        private static Task<string> upo;

        /// <summary>
        /// Key and IV of the most recent OpenSesion call. The same values are encrypted or encoded
        /// into the open-session request.
        /// </summary>
        static byte[] AESKey;
        static byte[] AESIV;

        #region " ASW "

        /// <summary>
        /// Task of the latest metadata query made by PobierzFAOdDoAsync.
        /// </summary>
        static Task<KseF.KSeFOnline.QueryInvoicesMetadataResponse> metadaneFaktur;

        #endregion


        #region "  --- " 

        /// <summary>
        /// Creates a fresh client for URL and fetches the service's public-key certificates,
        /// writing the first to tokenPEM and the second to symPEM as text. Returns "Ważne do: "
        /// followed by the second certificate's expiry, or "Błąd API" or "Błąd" after logging.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetCert([MarshalAs(UnmanagedType.LPWStr)] string tokenPEM, [MarshalAs(UnmanagedType.LPWStr)] string symPEM, [MarshalAs(UnmanagedType.LPWStr)] string URL)
        {
            _URL = URL;
            try
            {

                // The protocol list is process-wide and applies to every later connection. Each
                // network method repeats the same assignment, so the value does not depend on
                // which method runs first.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;


                // A new HttpClient and Client replace any earlier ones, and with them any
                // Authorization header set before.
                httpCli = new HttpClient();

                Client = new KseF.KSeFOnline.Client(_URL, httpCli);

                // Result blocks until the list arrives. Copying the list into an array gives index
                // access to the first and second entries.
                Task<ICollection<PublicKeyCertificate>> certPubKey = Client.ApiV2SecurityPublicKeyCertificatesAsync();
                PublicKeyCertificate[] cert = new PublicKeyCertificate[certPubKey.Result.Count];
                certPubKey.Result.CopyTo(cert,0);

                // Certificates are taken in the order the service lists them. A list with fewer
                // than two entries throws IndexOutOfRangeException, which ends in the general
                // catch as "Błąd".
                File.WriteAllText(tokenPEM,cert[0].Certificate);
                File.WriteAllText(symPEM, cert[1].Certificate);


                return "Ważne do: " + cert[1].ValidTo.ToString();
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                return "Błąd API";
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.Message);
                return "Błąd";
            }

        }


        #endregion

        #region "   Inicjalizacja com  bez UPO  "
        /// <summary>
        /// Starts token authentication. It creates a fresh client for URL, fetches a challenge,
        /// encrypts the KSeF token with the key file plikPEM and the challenge timestamp, and
        /// submits the result for context NIP. Returns the authentication reference for
        /// GetStatusSesji, or "Błąd API" or "Błąd" after logging.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string Initcom([MarshalAs(UnmanagedType.LPWStr)] string plikPEM, [MarshalAs(UnmanagedType.LPWStr)] string URL, [MarshalAs(UnmanagedType.LPWStr)] string token, [MarshalAs(UnmanagedType.LPWStr)] string NIP)
        
        {
            

            // An identifier longer than ten characters is sent as an internal identifier,
            // otherwise as a NIP. For example, the 10-character "1234567890" gives Nip, while any
            // value of 11 or more characters gives InternalId.
            AuthenticationContextIdentifierType CIT = new AuthenticationContextIdentifierType();
            if (NIP.Length > 10)
            {
                CIT = AuthenticationContextIdentifierType.InternalId;
            }
            else { CIT = AuthenticationContextIdentifierType.Nip;}

            _URL = URL;
            try
            {

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;


                httpCli = new HttpClient();

                Client = new KseF.KSeFOnline.Client(_URL, httpCli);



                // Result blocks until the challenge arrives. Challenge and timestamp are read from
                // the same response, so they always belong together.
                Task<AuthenticationChallengeResponse> sesja = Client.ApiV2AuthChallengeAsync();

                AuthenticationContextIdentifier ID = new AuthenticationContextIdentifier();

                ID.Type = CIT;
                ID.Value = NIP;



                challenge = sesja.Result.Challenge;

                stempel = sesja.Result.Timestamp;

                // The token is encrypted with the challenge timestamp, so a token encrypted for
                // one challenge cannot be reused with a later one obtained by another call.
                EncryptedToken = KSeFHelpers.Create_EncryptedToken(token, plikPEM, stempel);

                // The request carries the context identifier, the encrypted token and the
                // challenge it was built for. AuthorizationPolicy stays null.
                InitTokenAuthenticationRequest InitReqST = new InitTokenAuthenticationRequest();
                InitReqST.ContextIdentifier = ID;
                InitReqST.EncryptedToken = EncryptedToken;
                InitReqST.Challenge = challenge;
                InitReqST.AuthorizationPolicy = null;



                Task<AuthenticationInitResponse> ST = Client.ApiV2AuthKsefTokenAsync(InitReqST);

                // The returned token becomes the bearer for GetStatusSesji and GetAccesToken. The
                // reference number is what GetStatusSesji polls until authentication finishes.
                SessionToken = ST.Result.AuthenticationToken.Token;
                RefNrSesji = ST.Result.ReferenceNumber;



                return RefNrSesji;
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                // On failure a close request is started for the reference currently in RefNrSesji,
                // without waiting for it, and a fixed failure text is returned.
                sesjaTerm = Client.ApiV2SessionsOnlineCloseAsync(RefNrSesji);
                return "Błąd API";
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.Message);
                sesjaTerm = Client.ApiV2SessionsOnlineCloseAsync(RefNrSesji);
                return "Błąd";
            }


        }
        #endregion

        #region "   Inicjalizacja com XaDES  "
        /// <summary>
        /// Authenticates with a XAdES-signed request instead of a KSeF token. It writes
        /// AuthToken.xml and AuthToken.xml.xades to the current working directory and signs with
        /// the certificate file plikPEM. Returns the authentication reference, or on failure the
        /// status name of the close task followed by ";", such as "WaitingForActivation;".
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string InitcomXaDES([MarshalAs(UnmanagedType.LPWStr)] string plikPEM, [MarshalAs(UnmanagedType.LPWStr)] string URL,[MarshalAs(UnmanagedType.LPWStr)] string NIP)

        {


            AuthenticationContextIdentifierType CIT = new AuthenticationContextIdentifierType();
            if (NIP.Length > 10)
            {
                CIT = AuthenticationContextIdentifierType.InternalId;
            }
            else { CIT = AuthenticationContextIdentifierType.Nip; }

            _URL = URL;
            string retXaDES = "";
            try
            {

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;


                httpCli = new HttpClient();

                Client = new KseF.KSeFOnline.Client(_URL, httpCli);



                Task<AuthenticationChallengeResponse> sesja = Client.ApiV2AuthChallengeAsync();

                AuthenticationContextIdentifier ID = new AuthenticationContextIdentifier();

                ID.Type = CIT;
                ID.Value = NIP;



                challenge = sesja.Result.Challenge;

                // Builds the unsigned request from the challenge, the NIP and the EncryptedToken
                // field as the last Initcom call left it.
                Stream stream = KSeFHelpers.Create_InitSessionTokenRequest(challenge, NIP, EncryptedToken);

                // The request is saved as a file because the signing steps below load it from disk
                // by name.
                using (FileStream fileStream = new FileStream("AuthToken.xml", FileMode.Create, FileAccess.Write))

                {
                    Byte[] request = new Byte[stream.Length];

                    stream.Read(request, 0, (int)stream.Length);

                    fileStream.Write(request, 0, request.Length);
                    stream.Close();
                }


                // Exportable marks the loaded private key as exportable, so the signing code can
                // use it in whatever form it needs.
                var certFile = new X509Certificate2(plikPEM, "<CERTIFICATE_PASSWORD>", X509KeyStorageFlags.Exportable);

                var doc = new XmlDocument();
                // PreserveWhitespace keeps the text exactly as loaded. An XML signature covers the
                // signed content as it stands, so reformatting it would break the signature.
                doc.PreserveWhitespace = true;
                doc.LoadXml(File.ReadAllText("AuthToken.xml"));


                var xades = new XAdESSignature();

                // SignXml returns a signature element. It is imported into doc and appended as the
                // last child of the root, giving an enveloped signature, and the result is saved
                // as the .xades file.
                var sig = xades.SignXml(certFile, doc);

                doc.DocumentElement.AppendChild(doc.ImportNode(sig, true));

                File.WriteAllText("AuthToken.xml.xades", doc.OuterXml);
              
                // KSeFHelpers.sign receives both file names, the certificate file and its
                // password. The .xades text is read back for sending only when it returns true;
                // otherwise retXaDES stays empty.
                if(KSeFHelpers.sign("AuthToken.xml", "AuthToken.xml.xades", plikPEM,"<CERTIFICATE_PASSWORD>"))
                { retXaDES = File.ReadAllText("AuthToken.xml.xades"); };

                // The signed XML is sent as a string, with false as the first argument of the
                // call.
                Task<AuthenticationInitResponse> ST = Client.ApiV2AuthXadesSignatureAsync(false,retXaDES);

                // As in Initcom, the token and reference feed GetStatusSesji and GetAccesToken.
                // The validity of the token is also logged.
                SessionToken = ST.Result.AuthenticationToken.Token;
                RefNrSesji = ST.Result.ReferenceNumber;


                KSeFHelpers.Log2("RefSesji: " + RefNrSesji);
                KSeFHelpers.Log2("DataSesji: " + ST.Result.AuthenticationToken.ValidUntil.ToString());

                return RefNrSesji;
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                sesjaTerm = Client.ApiV2SessionsOnlineCloseAsync(RefNrSesji);
                // The close task has only just started, so its Status name, with ";" appended, is
                // returned as the failure marker instead of a reference number.
                return sesjaTerm.Status.ToString()+";";
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX msg: " + ex.Message);
                KSeFHelpers.Log2("EX Stack: " + ex.StackTrace);
                sesjaTerm = Client.ApiV2SessionsOnlineCloseAsync(RefNrSesji);


                return sesjaTerm.Status.ToString()+";";
            }


        }
        #endregion


        #region "   Wyslanie Faktury  "
        /// <summary>
        /// Calls Faktura on plik, which needs plik and plik + ".aes" on disk. It then opens an
        /// online session for form FA (3), schema 1-0E, using whatever bearer header the last
        /// method left in place. Returns the session reference, also kept in ElRefNr, or "Błąd API"
        /// or "Błąd".
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string SendFA([MarshalAs(UnmanagedType.LPWStr)] string plik)
        {
            try
             {

                Faktura(plik);
                OpenOnlineSessionRequest oosr = new OpenOnlineSessionRequest();
                oosr.FormCode.SystemCode = "FA (3)";
                oosr.FormCode.SchemaVersion = "1-0E";
                oosr.FormCode.Value = "FA";

                statusSend = Client.ApiV2SessionsOnlineAsync(oosr);



                 ElRefNr = statusSend.Result.ReferenceNumber;

                 return ElRefNr;
              }
            catch (ApiException ex)
            {
                 KSeFHelpers.Log2("API EX: " + ex.Message);
                 return "Błąd API";
             }
             catch (Exception ex)
             {
                 KSeFHelpers.Log2("EX: " + ex.Message);
                 return "Błąd";
            }
            }
        #endregion


        #region "   Terminacja Sesji  "
        /// <summary>
        /// Closes the online session whose reference is in RefNrSesji, with AuthToken as bearer.
        /// The request is not awaited, so the result is the task's status at that moment, such as
        /// "WaitingForActivation" or "RanToCompletion", not the service's answer. "Błąd" comes back
        /// only when starting the call throws, for example when no init method has created httpCli
        /// yet.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string Term()
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthToken);
                sesjaTerm = Client.ApiV2SessionsOnlineCloseAsync(RefNrSesji);
                return sesjaTerm.Status.ToString();
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);

            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.Message);
            }

           return "Błąd";
        }
        #endregion


        #region "   Pobranie Faktury  "
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetFA([MarshalAs(UnmanagedType.LPWStr)] string KSefRef, [MarshalAs(UnmanagedType.LPWStr)] string URL)
        {
            _URL = URL;

            return "ttt";
        }

        #endregion


        #region "   Status sesji  "

        /// <summary>
        /// Polls the authentication operation named by NrRefSesji, with SessionToken as bearer, and
        /// returns the status description. Call it after Initcom or InitcomXaDES and before
        /// GetAccesToken. On failure the exception message is returned in place of a description.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetStatusSesji([MarshalAs(UnmanagedType.LPWStr)] string NrRefSesji)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                // Authorization is a default header of the shared client, so it stays in place for
                // every later request until another method replaces it.
                httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SessionToken);





                statusSesji = Client.ApiV2AuthAsync(NrRefSesji);

                return statusSesji.Result.Status.Description;
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                KSeFHelpers.Log2("API EX: " + statusSesji.Result.Status.Code.ToString());
                KSeFHelpers.Log2(statusSesji.Result.Status.Details.ToString());
                return ex.Message;
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.StackTrace);
                return ex.Message;
            }


        }
        #endregion


        #region "   Pobranie accesToken sesji  "

        /// <summary>
        /// Exchanges the session token for an access token and a refresh token. The access token
        /// goes to AuthToken for the later session, invoice, UPO and query calls. The refresh token
        /// goes to the out parameter, and the return value is its expiry as text. On failure the
        /// out value is null and the exception message is returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetAccesToken([MarshalAs(UnmanagedType.LPWStr)] out string RefreshToken) 
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SessionToken);

                // Uses SessionToken, set just above. Calling this before authentication has
                // completed yields an error message rather than tokens.
                token = Client.ApiV2AuthTokenRedeemAsync();

                AuthToken = token.Result.AccessToken.Token;

                RefreshToken = token.Result.RefreshToken.Token;

                return token.Result.RefreshToken.ValidUntil.ToString() ;
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                RefreshToken = null;
                return ex.Message;
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.StackTrace);
                RefreshToken = null;
                return ex.Message;
            }

        }



        #endregion


        #region "   Pobranie RefereshToken  "

        /// <summary>
        /// Sends RefToken, a refresh token from GetAccesToken, as the bearer to obtain a new access
        /// token. The new token is stored in AuthToken and returned. The default header keeps the
        /// refresh token until the next method sets AuthToken again, which each AuthToken-based
        /// method does before its request.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string RefreshToken([MarshalAs(UnmanagedType.LPWStr)] string RefToken)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", RefToken);




                RToken = Client.ApiV2AuthTokenRefreshAsync();



                    AuthToken = RToken.Result.AccessToken.Token;





                return RToken.Result.AccessToken.Token;
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                return ex.Message;
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.StackTrace);
                return ex.Message;
            }

        }



        #endregion

        #region "   Pobranie UPO Faktury z ZASOBU  "
        /// <summary>
        /// Downloads the receipt for invoice NrKSeFFa in session NrRefSesji to sciezka + "UPO-" +
        /// NrKSeFFa + ".xml". The path is joined as plain text, so sciezka needs a trailing
        /// separator: "upo\\" with "123" gives "upo\\UPO-123.xml". Blocks until the download ends
        /// and returns "OK" only when the task completed and the file exists.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetUPO([MarshalAs(UnmanagedType.LPWStr)] string NrRefSesji,
                                    [MarshalAs(UnmanagedType.LPWStr)] string NrKSeFFa,
                                    [MarshalAs(UnmanagedType.LPWStr)] string sciezka
            )
        {
            string plik = sciezka + "UPO-" + NrKSeFFa + ".xml";
            // GetUPOAsync catches its own exceptions, so Wait returns normally on failure. The
            // outcome is therefore read from the upo field and from the file's presence.
            GetUPOAsync(NrRefSesji, NrKSeFFa, plik ).Wait();
            if (File.Exists(plik) && upo?.Status == TaskStatus.RanToCompletion) { return "OK"; } else { return "Błąd"; }

        }

        /// <summary>
        /// Sets AuthToken as bearer and starts the download, passing the target path to the client.
        /// The task is kept in upo so the blocking caller can check how it ended. Exceptions are
        /// logged and not rethrown.
        /// </summary>
        public static async Task GetUPOAsync(string NrRefSesji,
                            string NrKSeFFa,
                            string plik

            )
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthToken);

                upo = Client.ApiV2SessionsInvoicesKsefUpoAsync(NrRefSesji,
                                                               NrKSeFFa, plik
                                                               );
                // ConfigureAwait(false) lets the rest of the method resume off the captured
                // context, which the caller's blocking Wait would otherwise be holding.
                await upo.ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                KSeFHelpers.Log2("API EX: " + ex.InnerException?.ToString());

            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.Message);
                KSeFHelpers.Log2("EX: " + ex.StackTrace);
            }
        }
        #endregion


        #region "   Pobranie Faktury z ZASOBU  "
        /// <summary>
        /// Same pattern as GetUPO, for the invoice itself. The file is sciezka + "FA-" + NrKSeFFa +
        /// ".xml", and success is judged from upo, which PobierzFAAsync assigns.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string PobierzFA(                                    
                                    [MarshalAs(UnmanagedType.LPWStr)] string NrKSeFFa,
                                    [MarshalAs(UnmanagedType.LPWStr)] string sciezka
            )
        {
            string plik = sciezka + "FA-" + NrKSeFFa + ".xml";
            PobierzFAAsync(NrKSeFFa, plik).Wait();
            if (File.Exists(plik) && upo?.Status == TaskStatus.RanToCompletion) { return "OK"; } else { return "Błąd"; }

        }

        /// <summary>
        /// Downloads invoice NrKSeFFa to plik, with AuthToken as bearer, storing the task in upo.
        /// Errors are logged, not thrown, so PobierzFAOdDo keeps going after a failed single
        /// download.
        /// </summary>
        public static async Task PobierzFAAsync(
                             string NrKSeFFa,
                             string plik

)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthToken);

                upo = Client.ApiV2InvoicesKsefAsync(NrKSeFFa, plik
                                                    );

                await upo.ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                KSeFHelpers.Log2("API EX: " + ex.InnerException?.ToString());

            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.Message);
                KSeFHelpers.Log2("EX: " + ex.StackTrace);
            }
        }
        #endregion



        #region "   Wyslanie faktury Online z plików  "
        /// <summary>
        /// Sends one invoice file in its own online session. It encrypts plikFA with a fresh AES
        /// key wrapped by the public key in plikpem, opens the session, sends the invoice and
        /// starts the close request. The out values give the session and invoice references for
        /// StatusSesiiFA. The return value is the session's expiry as text, or "Błąd" with both out
        /// values empty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string InitOnlineFA(
            [MarshalAs(UnmanagedType.LPWStr)] string plikpem,
            [MarshalAs(UnmanagedType.LPWStr)] string plikFA,
            [MarshalAs(UnmanagedType.LPWStr)] out string SesionRefNr,
            [MarshalAs(UnmanagedType.LPWStr)] out string FaRefNr)
        {
            try
            {
                // OpenSesion must run before Faktura, because it writes plikFA + ".aes", which
                // Faktura reads for its size, hash and content.
                OpenOnlineSessionRequest openreq = OpenSesion(plikpem, plikFA);

                SendInvoiceRequest sendinvreq = Faktura(plikFA);


                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthToken);

                // The session is opened only after the bearer is set, because the open call sends
                // AuthToken from the shared header.
                Task<OpenOnlineSessionResponse> retStatus = Client.ApiV2SessionsOnlineAsync(openreq);

                SesionRefNr = retStatus.Result.ReferenceNumber;

                // The invoice goes into the session just opened, identified by its reference.
                Task<SendInvoiceResponse> retFAstatus = Client.ApiV2SessionsOnlineInvoicesAsync(SesionRefNr, sendinvreq);

                FaRefNr = retFAstatus.Result.ReferenceNumber;


                // The close call is started but not awaited. The invoice reference is already
                // known, and its processing result is fetched later through StatusSesiiFA.
                Client.ApiV2SessionsOnlineCloseAsync(SesionRefNr);

                return retStatus.Result.ValidUntil.ToString();
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2(ex.Message);
                SesionRefNr = "";
                FaRefNr = "";
                return "Błąd";
            }

        }

        /// <summary>
        /// Asks for the processing status of invoice FaRefNr in session SesionRefNr, with AuthToken
        /// as bearer. The status code is returned as an unsigned 32-bit value, and the KSeF number
        /// and invoice hash come back as out values. Exceptions are not caught here, so a failed
        /// request, or a null httpCli before any init, reaches the caller as an exception.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U4)]
        public static int StatusSesiiFA(
            [MarshalAs(UnmanagedType.LPWStr)] string SesionRefNr,
            [MarshalAs(UnmanagedType.LPWStr)] string FaRefNr,
            [MarshalAs(UnmanagedType.LPWStr)] out string InvoiceKSeFNr,
            [MarshalAs(UnmanagedType.LPWStr)] out string InvoiceHash)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthToken);

            Task<SessionInvoiceStatusResponse> retFAstatus = Client.ApiV2SessionsInvoicesGetAsync(SesionRefNr, FaRefNr);

            InvoiceKSeFNr = retFAstatus.Result.KsefNumber;

            InvoiceHash = retFAstatus.Result.InvoiceHash;

            return retFAstatus.Result.Status.Code;

        }

        /// <summary>
        /// Generates a random AES key and IV, encrypts plikFA into plikFA + ".aes", and returns an
        /// open-session request. The request carries the form code, the key encrypted with the RSA
        /// public key from plikpem, and the IV, both Base64. Returns null after logging if any step
        /// fails.
        /// </summary>
        private static OpenOnlineSessionRequest OpenSesion(string plikpem, string plikFA)
        {
            OpenOnlineSessionRequest openreq = new OpenOnlineSessionRequest();
            try
            {
                openreq.FormCode.SystemCode = "FA (3)";
                openreq.FormCode.SchemaVersion = "1-0E";
                openreq.FormCode.Value = "FA";
                using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
                {
                    // Generate AES symetric encryption key and encryption data
                    aes.GenerateKey();
                    // AesCryptoServiceProvider defaults to a 256-bit key and a 128-bit block, so
                    // GenerateKey gives 32 bytes and GenerateIV 16 bytes.
                    aes.GenerateIV();
                    AESKey = aes.Key;
                    AESIV = aes.IV;
                    using (FileStream encrStream = new FileStream(plikFA + ".aes", FileMode.Create))
                    {
                        // A separate AesManaged instance encrypts with the same key and IV. Its
                        // default mode is CBC with PKCS7 padding, which adds 1 to 16 bytes: a
                        // 1000-byte file becomes 1008 bytes, and a 1024-byte file becomes 1040.
                        using (var aesCryptoProvider = new AesManaged())
                        {
                            // The CryptoStream writes its final padded block when it is disposed.
                            // The .aes file is therefore complete only after this using block
                            // ends, which happens before Faktura reads it.
                            using (CryptoStream cryptoStream = new CryptoStream(encrStream, aesCryptoProvider.CreateEncryptor(AESKey, AESIV), CryptoStreamMode.Write))
                            {
                                using (FileStream fileStream = new FileStream(plikFA, FileMode.Open))
                                {
                                    aesCryptoProvider.KeySize = 256;
                                    aesCryptoProvider.BlockSize = 128;

                                    int dataByte;
                                    // Copies the source one byte at a time into the encrypting
                                    // stream, until ReadByte returns -1 at end of file.
                                    while ((dataByte = fileStream.ReadByte()) != -1)
                                        cryptoStream.WriteByte((byte)dataByte);
                                }
                            }
                        }
                    }
                    // Only the AES key is RSA-encrypted. The IV is sent as plain Base64 next to
                    // it.
                    openreq.Encryption.EncryptedSymmetricKey = Convert.ToBase64String(KSeFHelpers.EncryptRSA(aes.Key, plikpem));
                    openreq.Encryption.InitializationVector = Convert.ToBase64String(aes.IV);
                }
                return openreq;
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the invoice-send request from plikFA and its encrypted copy plikFA + ".aes": the
        /// size of each, the SHA-256 of each in Base64, and the encrypted bytes as Base64 content.
        /// Returns null after logging when either file cannot be read.
        /// </summary>
        private static SendInvoiceRequest Faktura(string plikFA)
        {
            SendInvoiceRequest recinv = new SendInvoiceRequest();
            try
            {
                byte[] encryptedBytes = File.ReadAllBytes(plikFA + ".aes");
                byte[] clearBytes = File.ReadAllBytes(plikFA);


               // The two sizes differ only by the padding. A 1000-byte invoice gives InvoiceSize
               // 1000 and EncryptedInvoiceSize 1008.
               recinv.InvoiceSize = clearBytes.Length;
               recinv.EncryptedInvoiceSize = encryptedBytes.Length;

                using (SHA256 mySHA256 = SHA256.Create())
                {
                    // One SHA256 instance hashes both arrays. ComputeHash starts afresh on each
                    // call, so each hash covers only its own bytes.
                    recinv.InvoiceHash = Convert.ToBase64String(mySHA256.ComputeHash(clearBytes));

                    recinv.EncryptedInvoiceHash = Convert.ToBase64String(mySHA256.ComputeHash(encryptedBytes));
                };


                    recinv.EncryptedInvoiceContent = Convert.ToBase64String(encryptedBytes);

                return recinv;

            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2(ex.Message);
                KSeFHelpers.Log2("FaEx" + plikFA);
                recinv = null;

            }

            return recinv;
        }

        #endregion

        #region "   Generuj PDF z plik XML i zdjęcie QR  okrojone o QR"

        /// <summary>
        /// Renders an invoice XML as a PDF at plik. It hashes the XML file and builds a
        /// verification link from url, the Podmiot1 NIP, the issue date and the hash, then encodes
        /// that link as a PNG QR code. It assembles an HTML page from .tpl templates by replacing
        /// placeholder words and hands the page to WebView2Pdf.GeneratePdf. Returns "OK", or an
        /// error text after logging.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GenFAPDF([MarshalAs(UnmanagedType.LPWStr)] string plik,
                                      [MarshalAs(UnmanagedType.LPWStr)] string plikxml,
                                      [MarshalAs(UnmanagedType.LPWStr)] string url,
                                      [MarshalAs(UnmanagedType.LPWStr)] string InvoiceKSeFNr)
        {
            string hash ="";
            // FormyPlat is indexed by FormaPlatnosci: 1 is "Gotówka", 2 "Karta płatnicza", 6
            // "Przelew". Index 0 is empty, matching the 0 that genFA3 writes when no payment form
            // was chosen.
            string[] FormyPlat = { "", "Gotówka", "Karta płatnicza", "Bon", "Czek", "Kredyt", "Przelew", "Mobilna" };
            string FARodz = "Faktura";
            string Adnot1 = "Faktura, o której mowa w art. 109 ust. 3d ustawy";
            // Podmiot3IDetails is indexed by a third party's Rola, from 0 (empty) to 11. genFA3
            // writes 0 when the payer row has no role.
            string[] Podmiot3IDetails = { "", "Faktor", "Odbiorca", "Podmiot pierwotny", "Dodatkowy nabywca", "Wystawca faktury", "Dokonujący płatności", "Jednostka samorządu terytorialnego - wystawca", "Jednostka samorządu terytorialnego - odbiorca", "Członek grupy VAT - wystawca", "Członek grupy VAT - odbiorca", "Pracownik" };
            // Labels for a third party's identifier kind, in the order NIP, EU VAT number,
            // internal identifier, other tax identifier, no identifier.
            string[] znaleziono = { "NIP", "Numer VAT-UE", "Identyfikator wewnętrzny", "Identyfikator podatkowy inny", "Brak identyfikatora" };
            // Labels for the four summary groups P_13_1 to P_13_4, which genFA3 fills from rates
            // 22/23, 7/8, 5 and 3/4 percent.
            string VAT_23_22 = "23% lub 22%";
            string VAT_8_7 = "8% lub 7%";
            string VAT_5 = "5%";
            string VAT_4_3_OO = "4% lub 3% lub OO";


            try
            {
                byte[] clearBytes = File.ReadAllBytes(plikxml);
                using (SHA256 mySHA256 = SHA256.Create())
                {
                    // Base64 of the SHA-256 of the raw file bytes, with "/" turned into "_" and
                    // "+" into "-"; the trailing "=" padding stays. The hash covers the exact
                    // file, so any change to it, even whitespace, gives a different link.
                    hash = Convert.ToBase64String(mySHA256.ComputeHash(clearBytes)).Replace('/', '_').Replace('+', '-');
                };





                string retqr;
                string header,  Emitent, Szczegoly, Pozycje, signX;

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Faktura));

                Faktura faktura = new Faktura();

                // The whole file is deserialized into Faktura. Any mismatch with the schema
                // classes throws and ends in the outer catch.
                using (FileStream fileStream = new FileStream(plikxml, FileMode.Open))
                {
                    faktura = (Faktura)xmlSerializer.Deserialize(fileStream);

                }

                // Link layout: url + Podmiot1 NIP + "/" + P_1 as dd-MM-yyyy + "/" + hash. Nothing
                // is inserted between url and the NIP, so url must end with "/".
                string weryfikacja = url + faktura.Podmiot1.DaneIdentyfikacyjne.NIP + "/" + faktura.Fa.P_1.ToString("dd-MM-yyyy") + "/" + hash;
                // ECC level H tolerates the most damage of the four correction levels, and
                // GetGraphic(6) draws 6 pixels per module. The PNG is embedded as Base64 through
                // the qrBase64 placeholder.
                retqr = Convert.ToBase64String(new PngByteQRCode(QRCodeGenerator.GenerateQrCode(new PayloadGenerator.Url(weryfikacja), QRCodeGenerator.ECCLevel.H)).GetGraphic(6));


                // Templates are opened by bare file name, so they resolve against the process's
                // current directory.
                header = File.ReadAllText("header.tpl");
                Emitent = File.ReadAllText("Sp_na.tpl");


                // Codes not listed keep the default label "Faktura".
                switch (faktura.Fa.RodzajFaktury)
                {
                    case "VAT":
                        FARodz = "Faktura podstawowa";
                        break;
                    case "KOR":
                        FARodz = "Faktura korygująca";
                        break;
                    case "ZAL":
                        FARodz = "Faktura zaliczkowa";
                        break;
                    case "ROZ":
                        FARodz = "Faktura wystawiona w związku z art. 106f ust. 3 ustawy.";
                        break;
                    case "UPR":
                        FARodz = "Faktura, o której mowa w art. 106e ust. 5 pkt 3 ustawy.";
                        break;
                    case "KOR_ZAL":
                        FARodz = "Faktura korygująca fakturę zaliczkową";
                        break;
                    case "KOR_ROZ":
                        FARodz = "Faktura korygująca fakturę wystawioną w związku z art. 106f ust. 3 ustawy.";
                        break;
                }


                // String.Replace changes every occurrence and is case-sensitive. Each call in a
                // chain also acts on text inserted by earlier calls, so placeholder words must not
                // occur elsewhere in a template or in the inserted values.
                header = header.Replace("XX/YY", WebUtility.HtmlEncode(faktura.Fa.P_2)).Replace("FARodzaj", FARodz).Replace("KSeFNr", InvoiceKSeFNr);

                // Correction details are added only for code KOR. KOR_ZAL and KOR_ROZ get their
                // own label but no correction section.
                if (FARodz == "Faktura korygująca")
                {
                    String PrzyczynaKor = "Typ skutku korekty";
                        // TypKorekty "1" to "3" map to their descriptions; any other value keeps
                        // the generic label set just above.
                        switch (faktura.Fa.TypKorekty)
                    {
                        case "1":
                            PrzyczynaKor = "Korekta skutkująca w dacie ujęcia faktury pierwotnej";
                            break;
                        case "2":
                            PrzyczynaKor = "Korekta skutkująca w dacie wystawienia faktury korygującej";
                            break;
                        case "3":
                            PrzyczynaKor = "Korekta skutkująca w dacie innej, w tym gdy dla różnych pozycji faktury korygującej daty te są różne";

                            break;

                    }
                    string Korekta = File.ReadAllText("Korekta.tpl");
                    string bufor="";
                    string bufor2 = "";
                    // A missing DaneFaKorygowanej throws NullReferenceException, which is caught
                    // to leave both texts empty. When the corrected invoice has a KSeF number, the
                    // label and the number fill the KSEF and NRKSeF placeholders.
                    try
                    {
                        if (faktura.Fa.DaneFaKorygowanej.NrKSeFFaKorygowanej != null)
                        {
                            bufor2 = "Numer KSeF faktury korygowanej:";
                            bufor = faktura.Fa.DaneFaKorygowanej.NrKSeFFaKorygowanej;
                        }
                        else
                        { bufor2 = "";
                          bufor = "";
                        }
                    }
                    catch(NullReferenceException) 
                    {
                       bufor2 = "";
                       bufor = "";
                    }
                    // The corrected invoice's issue date is formatted as yyyy-MM-dd. Only
                    // free-text values are HTML-encoded.
                    header = header + Korekta.Replace("PKOREKTY", WebUtility.HtmlEncode(faktura.Fa.PrzyczynaKorekty)).Replace("TSKOREKTY", PrzyczynaKor).Replace("DataW", faktura.Fa.DaneFaKorygowanej.DataWystFaKorygowanej.ToString("yyyy-MM-dd")).Replace("NRKOR", WebUtility.HtmlEncode(faktura.Fa.DaneFaKorygowanej.NrFaKorygowanej)).Replace("KSEF", bufor2).Replace("NRKSeF", WebUtility.HtmlEncode(bufor));

                }
               


                String TS = "";
                String TS2 = "";
                // Phone numbers are optional. A missing DaneKontaktowe throws
                // NullReferenceException, which is turned into an empty string.
                try
                {
                    TS = faktura.Podmiot1.DaneKontaktowe.Telefon;
                }
                catch (NullReferenceException) { TS = ""; }
                try
                {
                    TS2 = faktura.Podmiot2.DaneKontaktowe.Telefon;
                }
                catch (NullReferenceException) { TS2 = ""; }

                // Label printed for the Podmiot2 identifier kind. The IDWew block prints index 1,
                // NrVatUE index 2, NrID index 3 and BrakID index 4.
                string[] szukane = { "NIP","IDWew", "NrVatUE", "NrID", "BrakID" };
                string Uwagi="";
                string JSTGV = "";
                // GV and JST use "1" for yes, and any other value prints NIE. When both are "2",
                // the remark lines are dropped entirely. For example, GV "1" with JST "2" prints
                // the JST NIE line followed by the GV TAK line.
                if (faktura.Podmiot2.GV == "1")
                {
                    Uwagi = "Faktura dotyczy członka grupy GV: TAK";
                } else { Uwagi = "Faktura dotyczy członka grupy GV: NIE"; }
                if (faktura.Podmiot2.JST == "1")
                {
                    JSTGV = "Faktura dotyczy jednostki podrzędnej JST: TAK <br/>";
                }
                else { JSTGV = "Faktura dotyczy jednostki podrzędnej JST: NIE <br/>"; }
                if (faktura.Podmiot2.GV == "2" && faktura.Podmiot2.JST == "2") { Uwagi = ""; JSTGV = ""; }



                // Each identifier flag set on Podmiot2 appends its own copy of the Sp_na block.
                // One flag gives one block, none gives no party section, and several give several
                // blocks.
                if (faktura.Podmiot2.DaneIdentyfikacyjne.NIPSpecified == true)

                {
                    header = header + Emitent.Replace("NIPS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.NIP)).Replace("NazwaS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.Nazwa)).Replace("AdresS", WebUtility.HtmlEncode(faktura.Podmiot1.Adres.AdresL1 + ", " + faktura.Podmiot1.Adres.AdresL2))
                                                                        .Replace("NIPN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.NIP)).Replace("NIP#N",  szukane [0]).Replace("NazwaN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.Nazwa))
                                                                        .Replace("AdresN", WebUtility.HtmlEncode(faktura.Podmiot2.Adres.AdresL1 + ", " + faktura.Podmiot2.Adres.AdresL2))
                                                                        .Replace("TELS", WebUtility.HtmlEncode(TS)).Replace("TELN", WebUtility.HtmlEncode(TS2)).Replace("Polska",  WebUtility.HtmlEncode(CountryUtils.PobierzNazweKraju(faktura.Podmiot2.Adres.KodKraju))).Replace("<br/>JST/GV",JSTGV+Uwagi);
                }

                if (faktura.Podmiot2.DaneIdentyfikacyjne.IDWewSpecified == true)

                {
                    header = header + Emitent.Replace("NIPS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.NIP)).Replace("NazwaS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.Nazwa)).Replace("AdresS", WebUtility.HtmlEncode(faktura.Podmiot1.Adres.AdresL1 + ", " + faktura.Podmiot1.Adres.AdresL2))
                .Replace("NIPN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.IDWew)).Replace("NIP#N", szukane[1]).Replace("NazwaN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.Nazwa))
                .Replace("AdresN", WebUtility.HtmlEncode(faktura.Podmiot2.Adres.AdresL1 + ", " + faktura.Podmiot2.Adres.AdresL2))
                .Replace("TELS", WebUtility.HtmlEncode(TS)).Replace("TELN", WebUtility.HtmlEncode(TS2)).Replace("Polska", WebUtility.HtmlEncode(CountryUtils.PobierzNazweKraju(faktura.Podmiot2.Adres.KodKraju))).Replace("<br/>JST/GV", JSTGV + Uwagi);
                }      
                if (faktura.Podmiot2.DaneIdentyfikacyjne.NrVatUESpecified == true)

                {
                    header = header + Emitent.Replace("NIPS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.NIP)).Replace("NazwaS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.Nazwa)).Replace("AdresS", WebUtility.HtmlEncode(faktura.Podmiot1.Adres.AdresL1 + ", " + faktura.Podmiot1.Adres.AdresL2))
                .Replace("NIPN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.NrVatUE)).Replace("NIP#N", szukane[2]).Replace("NazwaN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.Nazwa))
                .Replace("AdresN", WebUtility.HtmlEncode(faktura.Podmiot2.Adres.AdresL1 + ", " + faktura.Podmiot2.Adres.AdresL2))
                .Replace("TELS", WebUtility.HtmlEncode(TS)).Replace("TELN", WebUtility.HtmlEncode(TS2)).Replace("Polska", WebUtility.HtmlEncode(CountryUtils.PobierzNazweKraju(faktura.Podmiot2.Adres.KodKraju))).Replace("<br/>JST/GV", JSTGV + Uwagi);
                }
                if (faktura.Podmiot2.DaneIdentyfikacyjne.NrIDSpecified == true)

                {
                    header = header + Emitent.Replace("NIPS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.NIP)).Replace("NazwaS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.Nazwa)).Replace("AdresS", WebUtility.HtmlEncode(faktura.Podmiot1.Adres.AdresL1 + ", " + faktura.Podmiot1.Adres.AdresL2))
                .Replace("NIPN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.NrID)).Replace("NIP#N", szukane[3]).Replace("NazwaN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.Nazwa))
                .Replace("AdresN", WebUtility.HtmlEncode(faktura.Podmiot2.Adres.AdresL1 + ", " + faktura.Podmiot2.Adres.AdresL2))
                .Replace("TELS", WebUtility.HtmlEncode(TS)).Replace("TELN", WebUtility.HtmlEncode(TS2)).Replace("Polska", WebUtility.HtmlEncode(CountryUtils.PobierzNazweKraju(faktura.Podmiot2.Adres.KodKraju))).Replace("<br/>JST/GV", JSTGV + Uwagi);
                }
                if (faktura.Podmiot2.DaneIdentyfikacyjne.BrakIDSpecified == true)

                {
                    // With no identifier, the number placeholder is blanked and only the label
                    // BrakID is printed.
                    header = header + Emitent.Replace("NIPS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.NIP)).Replace("NazwaS", WebUtility.HtmlEncode(faktura.Podmiot1.DaneIdentyfikacyjne.Nazwa)).Replace("AdresS", WebUtility.HtmlEncode(faktura.Podmiot1.Adres.AdresL1 + ", " + faktura.Podmiot1.Adres.AdresL2))
                .Replace("NIPN", "").Replace("NIP#N", szukane[4]).Replace("NazwaN", WebUtility.HtmlEncode(faktura.Podmiot2.DaneIdentyfikacyjne.Nazwa))
                .Replace("AdresN", WebUtility.HtmlEncode(faktura.Podmiot2.Adres.AdresL1 + ", " + faktura.Podmiot2.Adres.AdresL2))
                .Replace("TELS", WebUtility.HtmlEncode(TS)).Replace("TELN", WebUtility.HtmlEncode(TS2)).Replace("Polska", WebUtility.HtmlEncode(CountryUtils.PobierzNazweKraju(faktura.Podmiot2.Adres.KodKraju))).Replace("<br/>JST/GV", JSTGV + Uwagi);
                }

                // Third parties: a null Podmiot3 array, or a null element in it, throws
                // NullReferenceException. The empty catch then skips that element and every one
                // after it.
                try
                {
                    string rodzajId = "";
                    string identyfikator = "";
                    for (int i = 0; i <= faktura.Podmiot3.Length - 1; i++)
                    {
                        // The identifier checks run one after another without else, so when
                        // several flags are set the last one wins: BrakID over NrID over IDWew
                        // over NrVatUE over NIP.
                        if (faktura.Podmiot3[i].DaneIdentyfikacyjne.NIPSpecified)
                        {
                            rodzajId = znaleziono[0];
                            identyfikator = faktura.Podmiot3[i].DaneIdentyfikacyjne.NIP;
                        }
                        if (faktura.Podmiot3[i].DaneIdentyfikacyjne.NrVatUESpecified)
                        {
                            rodzajId = znaleziono[1];
                            identyfikator = faktura.Podmiot3[i].DaneIdentyfikacyjne.NrVatUE;
                        }
                        if (faktura.Podmiot3[i].DaneIdentyfikacyjne.IDWewSpecified)
                        {
                            rodzajId = znaleziono[2];
                            identyfikator = faktura.Podmiot3[i].DaneIdentyfikacyjne.IDWew;
                        }
                        if (faktura.Podmiot3[i].DaneIdentyfikacyjne.NrIDSpecified)
                        {
                            rodzajId = znaleziono[3];
                            identyfikator = faktura.Podmiot3[i].DaneIdentyfikacyjne.NrID;
                        }
                        if (faktura.Podmiot3[i].DaneIdentyfikacyjne.BrakIDSpecified)
                        {
                            rodzajId = znaleziono[4];
                            identyfikator = faktura.Podmiot3[i].DaneIdentyfikacyjne.BrakID;
                        }
                        string adresik="";
                        // A missing address gives an empty address line instead of stopping the
                        // party block.
                        try
                        {
                          adresik = faktura.Podmiot3[i].Adres.AdresL1 + ", " + faktura.Podmiot3[i].Adres.AdresL2;

                        }
                        catch {adresik = ""; }
                        // The template is reread for each party, so every iteration starts from
                        // placeholders that have not been replaced yet.
                        string Podmiot3 = File.ReadAllText("Podmiot3.tpl");
                        // A party is printed only when its identification country code is not
                        // "PL"; a null code also passes. Headings are numbered from 1, and Rola
                        // picks the role label. A Rola above 11 throws IndexOutOfRangeException,
                        // which escapes this catch and fails the whole PDF.
                        if (faktura.Podmiot3[i].DaneIdentyfikacyjne.KodKraju != "PL")
                        { string bufor = Podmiot3.Replace("Podmiot Inny", "Podmiot Inny " + (i + 1).ToString()).Replace("NIPID", rodzajId).Replace("NIPO", WebUtility.HtmlEncode(identyfikator)).Replace("NazwaO", WebUtility.HtmlEncode(faktura.Podmiot3[i].DaneIdentyfikacyjne.Nazwa))
                        .Replace("AdresO", WebUtility.HtmlEncode(adresik)).Replace("Polska", WebUtility.HtmlEncode(CountryUtils.PobierzNazweKraju(faktura.Podmiot3[i].Adres.KodKraju))).Replace("RolaO", Podmiot3IDetails[faktura.Podmiot3[i].Rola]);
                        header = header + bufor;
                        }
                    }
                }
                catch (NullReferenceException) { }


                // The dates block has four cases: a billing period prints "from:to", otherwise the
                // sale date P_6, otherwise an empty sale date. In each case FPSpecified puts the
                // annotation text Adnot1 into the FP placeholder, or blanks it.
                Szczegoly = File.ReadAllText("Szczegoly.tpl");
                if(faktura.Fa.OkresFaSpecified)
                {
                    if (faktura.Fa.FPSpecified)
                    {
                        header = header + Szczegoly.Replace("DataW", faktura.Fa.P_1.ToString("yyyy-MM-dd")).Replace("DataS", faktura.Fa.OkresFa.P_6_Od.ToString("yyyy-MM-dd")+":"+faktura.Fa.OkresFa.P_6_Do.ToString("yyyy-MM-dd")).Replace("FP", Adnot1);
                    }
                    else
                    {
                        header = header + Szczegoly.Replace("DataW", faktura.Fa.P_1.ToString("yyyy-MM-dd")).Replace("DataS", faktura.Fa.OkresFa.P_6_Od.ToString("yyyy-MM-dd") + ":" + faktura.Fa.OkresFa.P_6_Do.ToString("yyyy-MM-dd")).Replace("FP", "");
                    }
                    
                }
                else if (faktura.Fa.P_6Specified)
                {
                    if (faktura.Fa.FPSpecified)
                    {
                        header = header + Szczegoly.Replace("DataW", faktura.Fa.P_1.ToString("yyyy-MM-dd")).Replace("DataS", faktura.Fa.P_6.ToString("yyyy-MM-dd")).Replace("FP", Adnot1);
                    }
                    else
                    {
                        header = header + Szczegoly.Replace("DataW", faktura.Fa.P_1.ToString("yyyy-MM-dd")).Replace("DataS", faktura.Fa.P_6.ToString("yyyy-MM-dd")).Replace("FP", "");
                    }
                    
                }
                else if (faktura.Fa.FPSpecified)
                {
                    header = header + Szczegoly.Replace("DataW", faktura.Fa.P_1.ToString("yyyy-MM-dd")).Replace("DataS", "").Replace("FP", Adnot1);
                }
                else
                {
                    header = header + Szczegoly.Replace("DataW", faktura.Fa.P_1.ToString("yyyy-MM-dd")).Replace("DataS", "").Replace("FP", "");
                }




                // The column header variant follows the first line only: P_9B set means the gross
                // layout, P_9A set means net. genFA3 always sets P_9B, so its invoices get the
                // brutto layout. An empty FaWiersz array throws IndexOutOfRangeException here and
                // the PDF fails.
                Pozycje = File.ReadAllText("Pozycje.tpl");
                if (faktura.Fa.FaWiersz[0].P_9BSpecified) { header = header + Pozycje.Replace("PLN", WebUtility.HtmlEncode(faktura.Fa.KodWaluty)).Replace("brutto/netto", "brutto"); }
                if (faktura.Fa.FaWiersz[0].P_9ASpecified) { header = header + Pozycje.Replace("PLN", WebUtility.HtmlEncode(faktura.Fa.KodWaluty)).Replace("brutto/netto", "netto"); }

               string   Wpis = "";
                // Each row also follows the first line's flags. The gross layout prints unit price
                // P_9B and total P_11A, the net layout P_9A and P_11. Amounts use "0.00", and
                // quantity uses its default decimal text.
                for (int i = 0; i < faktura.Fa.FaWiersz.Length; i++)
                {
                    Wpis = "<tr>\r\n                            <td>Lp</td>\r\n                            <td>NazwaT</td>\r\n                            <td class=\"text-right\">Cena</td>\r\n                            <td class=\"text-right\">Ilosc</td>\r\n                            <td class=\"text-right\">JM</td>\r\n                            <td class=\"text-right\">VAT</td>\r\n                            <td class=\"text-right\">Razem</td>\r\n                            </tr>";
                    if (faktura.Fa.FaWiersz[0].P_9BSpecified) { header = header + Wpis.Replace("Lp", faktura.Fa.FaWiersz[i].NrWierszaFa.ToString()).Replace("NazwaT", WebUtility.HtmlEncode(faktura.Fa.FaWiersz[i].P_7)).Replace("Cena", faktura.Fa.FaWiersz[i].P_9B.ToString("0.00")).Replace("Ilosc", faktura.Fa.FaWiersz[i].P_8B.ToString()).Replace("JM", WebUtility.HtmlEncode(faktura.Fa.FaWiersz[i].P_8A)).Replace("VAT", WebUtility.HtmlEncode(faktura.Fa.FaWiersz[i].P_12)).Replace("Razem", faktura.Fa.FaWiersz[i].P_11A.ToString("0.00")); Wpis = ""; }
                    if (faktura.Fa.FaWiersz[0].P_9ASpecified) { header = header + Wpis.Replace("Lp", faktura.Fa.FaWiersz[i].NrWierszaFa.ToString()).Replace("NazwaT", WebUtility.HtmlEncode(faktura.Fa.FaWiersz[i].P_7)).Replace("Cena", faktura.Fa.FaWiersz[i].P_9A.ToString("0.00")).Replace("Ilosc", faktura.Fa.FaWiersz[i].P_8B.ToString()).Replace("JM", WebUtility.HtmlEncode(faktura.Fa.FaWiersz[i].P_8A)).Replace("VAT", WebUtility.HtmlEncode(faktura.Fa.FaWiersz[i].P_12)).Replace("Razem", faktura.Fa.FaWiersz[i].P_11.ToString("0.00")); Wpis = ""; }
                }

                    // Closes the items table opened by the Pozycje template.
                    header = header + "</tbody></table></section>";

                    signX = "<!-- ====================== Ogółem ======================= -->\r\n                                <section class=\"section-data\"><div class=\"total-line\">\r\n                                <span class=\"label-data-info--name\">Kwota należności ogółem: </span>\r\n                                <span class=\"total-value\">KwotaO PLN</span>\r\n                                </div></section>";

                    // P_15 is the gross total. For one 23% line with net 100.00 it is 123.00.
                    header = header + signX.Replace("KwotaO", faktura.Fa.P_15.ToString("0.00")).Replace("PLN",WebUtility.HtmlEncode(faktura.Fa.KodWaluty));
                
                        header = header + "<!-- ================= PODSUMOWANIE VAT ================= -->\r\n                            <section class=\"section-data\"><div class=\"line-basic\"></div>\r\n                            <span class=\"section-data__header\">Podsumowanie stawek podatku</span>\r\n                            <table class=\"table-basic\">\r\n                            <thead>\r\n                            <tr>\r\n                            <th width=\"5%\">Lp.</th>\r\n                            <th>Stawka VAT</th>\r\n                            <th>Podstawa netto</th>\r\n                            <th>Kwota VAT</th>\r\n                            <th>Wartość brutto</th>\r\n                            </tr>\r\n                            </thead>\r\n                            <tbody>";
                        
                        int numerWiersza = 1;
                        string Podsumowanie = "";
                        

                        // A summary row is written for each of the four groups whose net text is
                        // not "0". Rows are numbered consecutively, so groups 1 and 3 alone get Lp
                        // 1 and 2. Brutto is net plus VAT: 100.00 and 23.00 give 123.00.
                        if (faktura.Fa.P_13_1.ToString() != "0")
                        { 
                            faktura.Fa.P_13_1Specified=true;
                            Podsumowanie = "<tr><td>LP</td><td class=\"text-right\">SVAT</td><td class=\"text-right\">Netto</td>\r\n                     <td class=\"text-right\">KVAT</td>\r\n                   <td class=\"text-right\">Brutto</td></tr>";
                            header = header + Podsumowanie.Replace("LP", numerWiersza.ToString()).Replace("SVAT", VAT_23_22).Replace("Netto", faktura.Fa.P_13_1.ToString()).Replace("KVAT", faktura.Fa.P_14_1.ToString()).Replace("Brutto", (faktura.Fa.P_13_1+faktura.Fa.P_14_1).ToString());
                            Podsumowanie = "";
                            numerWiersza++;
                        }
                        if (faktura.Fa.P_13_2.ToString() != "0")
                        {
                            faktura.Fa.P_13_2Specified = true;
                            Podsumowanie = "<tr><td>LP</td><td class=\"text-right\">SVAT</td><td class=\"text-right\">Netto</td>\r\n                     <td class=\"text-right\">KVAT</td>\r\n                   <td class=\"text-right\">Brutto</td></tr>";
                            header = header + Podsumowanie.Replace("LP", numerWiersza.ToString()).Replace("SVAT", VAT_8_7).Replace("Netto", faktura.Fa.P_13_2.ToString()).Replace("KVAT", faktura.Fa.P_14_2.ToString()).Replace("Brutto", (faktura.Fa.P_13_2+faktura.Fa.P_14_2).ToString());
                            Podsumowanie = "";
                            numerWiersza++;
                        }
                        if (faktura.Fa.P_13_3.ToString() != "0")
                        {
                            faktura.Fa.P_13_3Specified = true;
                            Podsumowanie = "<tr><td>LP</td><td class=\"text-right\">SVAT</td><td class=\"text-right\">Netto</td>\r\n                    <td class=\"text-right\">KVAT</td>\r\n                    <td class=\"text-right\">Brutto</td></tr>";
                            header = header + Podsumowanie.Replace("LP", numerWiersza.ToString()).Replace("SVAT", VAT_5).Replace("Netto", faktura.Fa.P_13_3.ToString()).Replace("KVAT", faktura.Fa.P_14_3.ToString()).Replace("Brutto", (faktura.Fa.P_13_3 + faktura.Fa.P_14_3).ToString());
                            Podsumowanie = "";
                            numerWiersza++;
                        }
                        if (faktura.Fa.P_13_4.ToString() != "0")
                        {
                            faktura.Fa.P_13_4Specified = true;
                            Podsumowanie = "<tr><td>LP</td><td class=\"text-right\">SVAT</td><td class=\"text-right\">Netto</td>\r\n                    <td class=\"text-right\">KVAT</td>\r\n                    <td class=\"text-right\">Brutto</td></tr>";
                            header = header + Podsumowanie.Replace("LP", numerWiersza.ToString()).Replace("SVAT", VAT_4_3_OO).Replace("Netto", faktura.Fa.P_13_4.ToString()).Replace("KVAT", faktura.Fa.P_14_4.ToString()).Replace("Brutto", (faktura.Fa.P_13_4 + faktura.Fa.P_14_4).ToString());
                            Podsumowanie = "";
                            numerWiersza++;
                        }
                        header = header + "</tbody></table>";


                        // The additional-description table head is written only when the array
                        // exists. Its rows are numbered from 1. A null array throws inside the try
                        // below, so neither rows nor closing tags are written.
                        if (faktura.Fa.DodatkowyOpis != null)
                        { 
                        header = header + "<!-- ================= Dodatkowy opis ================= -->\r\n                            <section class=\"section-data\"><div class=\"line-basic\"></div>\r\n                            <span class=\"section-data__header\">Dodatkowy opis</span>\r\n                            <table class=\"table-basic\">\r\n                            <thead>\r\n                            <tr>\r\n                            <th width=\"5%\">Lp.</th>\r\n                            <th>Nr wiersza</th>\r\n                            <th>Rodzaj informacji</th>\r\n                            <th>Treść informacji</th>\r\n                            </tr>\r\n                            </thead>\r\n                            <tbody>";
                        }
                        Podsumowanie = "";
                        try
                        {
                            for (int l = 0; l <= faktura.Fa.DodatkowyOpis.Length - 1; l++)
                            {
                                Podsumowanie = "<tr><td>LP</td><td class=\"text-right\">NRW</td><td class=\"text-right\">RINFO</td>\r\n                                  <td class=\"text-right\">TINFO</td></tr>";
                                            header = header + Podsumowanie.Replace("LP", (l + 1).ToString()).Replace("NRW", WebUtility.HtmlEncode(faktura.Fa.DodatkowyOpis[l].NrWiersza)).Replace("RINFO", WebUtility.HtmlEncode(faktura.Fa.DodatkowyOpis[l].Klucz)).Replace("TINFO", WebUtility.HtmlEncode(faktura.Fa.DodatkowyOpis[l].Wartosc));
                            }
                            header = header + "</tbody></table>";
                        }
                        catch (NullReferenceException) { }


                    // Everything from payment to the registers sits in one try. A
                    // NullReferenceException anywhere in it, for example no Platnosc, no
                    // TerminOpis or no Stopka, keeps what was already appended and jumps to the
                    // catch, which adds only the QR block and the closing tags.
                    try
                    {
                        string bufor;
                        // Zaplacono 0 selects the unpaid layout, with due date, payment form, term
                        // description and bank account. Any other value selects the paid layout,
                        // with payment date and form.
                        if (faktura.Fa.Platnosc.Zaplacono == 0)
                        {
                            bufor = "Brak zapłaty";
                            string SigBuilder = "<!-- ================= PAYMENT Przelew ================= -->\r\n                        <section class=\"section-data\"><div class=\"line-basic\"></div><span class=\"section-data__header\">Płatność</span>\r\n                        <table class=\"table-basic1\">\r\n                        <thead><tr>\r\n\t\t                <th class=\"table-basic1_th\">Status: </th><th class=\"table-basic1_td\">StatusZ</th><th style=\"border-top-style: hidden; width: 5%;\"></th><th style=\"border-top-style: hidden; width: 5%;\"></th>\t\t                \r\n\t\t                <th class=\"table-basic1_th\">Termin płatności: </th>\r\n\t\t                <th class=\"table-basic1_th\">Opis płatności: </th></tr></thead>\r\n                        <tbody><tr><td class=\"table-basic1_th\">Forma płatności:</td>\r\n                        <td class=\"table-basic1_td\">FormaP</td><td style=\"border-bottom-style: hidden;\"></td><td style=\"border-bottom-style: hidden;\"></td>\r\n\t\t                <td class=\"table-basic1_td\">DataT</td>\r\n                        <td class=\"table-basic1_td\">OpisP</td></tr></tbody></table></section>\r\n                        <div class=\"line-basic\"></div>\r\n                        <span class=\"section-data__header\">Numer rachunku bankowego</span>\r\n                        <table class=\"table-basic1\"><thead><tr>\r\n                        <th class=\"table-basic1_th\">Pełny numer rachunku: </th>\r\n                        <th class=\"table-basic1_td\">NrRachunkuB</th></tr></thead>\r\n                        <tbody><tr>\r\n\t\t                <td class=\"table-basic1_th\">Nazwa banku:</td>\r\n                        <td class=\"table-basic1_td\">NazwaB</td></tr><tr>\r\n\t\t                <td class=\"table-basic1_th\">Opis rachunku:</td>\r\n                        <td class=\"table-basic1_td\">OpisR</td></tr></tbody></table></section>";
                            // The term description reads "Ilosc Jednostka, ZdarzeniePoczatkowe".
                            // For genFA3's data with a due date 14 days after issue, that is "14
                            // Dni, Wystawienie faktury".
                            header = header + SigBuilder.Replace("StatusZ", bufor).Replace("DataT", faktura.Fa.Platnosc.TerminPlatnosci.Termin.ToString("yyyy-MM-dd")).Replace("FormaP", FormyPlat[faktura.Fa.Platnosc.FormaPlatnosci]).Replace("OpisP", WebUtility.HtmlEncode(faktura.Fa.Platnosc.TerminPlatnosci.TerminOpis.Ilosc.ToString() + " " + faktura.Fa.Platnosc.TerminPlatnosci.TerminOpis.Jednostka + ", " + faktura.Fa.Platnosc.TerminPlatnosci.TerminOpis.ZdarzeniePoczatkowe)).Replace("NrRachunkuB", WebUtility.HtmlEncode(faktura.Fa.Platnosc.RachunekBankowy.NrRB)).Replace("NazwaB", WebUtility.HtmlEncode(faktura.Fa.Platnosc.RachunekBankowy.NazwaBanku)).Replace("OpisR", WebUtility.HtmlEncode(faktura.Fa.Platnosc.RachunekBankowy.OpisRachunku));

                        }
                        else
                        { bufor = "Zapłacono";
                            string SigBuilder="<!-- ================= PAYMENT Gotówka ================= -->\r\n                    <section class=\"section-data\"><div class=\"line-basic\"></div><span class=\"section-data__header\">Płatność</span>\r\n                    <table class=\"table-basic1\"><thead><tr>\r\n\t\t            <th class=\"table-basic1_th\">Status: </th>\r\n                    <th class=\"table-basic1_td\">StatusZ</th>\r\n                    </tr></thead><tbody><tr>\r\n\t\t            <td class=\"table-basic1_th\">Data zapłaty:</td>\r\n                    <td class=\"table-basic1_td\">DataZ</td>\r\n\t\t            </tr><tr>\r\n\t\t            <td class=\"table-basic1_th\">Forma płatności:</td>\r\n                    <td class=\"table-basic1_td\">FormaZ</td>\r\n                    </tr></tbody></table></section>";
                            header = header + SigBuilder.Replace("StatusZ",bufor).Replace("DataZ", faktura.Fa.Platnosc.DataZaplaty.ToString("yyyy-MM-dd")).Replace("FormaZ", FormyPlat[faktura.Fa.Platnosc.FormaPlatnosci]);
}


                        string brejestry = "<!-- ================= REJESTRY ================= -->\r\n                            <section class=\"section-data\"><div class=\"line-basic\"></div>\r\n                            <span class=\"section-data__header\">Rejestry</span>\r\n                            <table class=\"table-basic\">\r\n                            <thead><tr><th>KRS</th><th>REGON</th><th>BDO</th></tr></thead>\r\n                            <tbody><tr><td>WKRS</td><td>WREGON</td><td>WBDO</td></tr>";
                        // The KRS, REGON and BDO cells come from Stopka.Rejestry. A missing footer
                        // throws here and takes the catch path.
                        header = header + brejestry.Replace("WKRS", WebUtility.HtmlEncode(faktura.Stopka.Rejestry.KRS)).Replace("WREGON", WebUtility.HtmlEncode(faktura.Stopka.Rejestry.REGON))
                               .Replace("WBDO", WebUtility.HtmlEncode(faktura.Stopka.Rejestry.BDO));
                        header = header + "</tbody></table>";
                        // The QR template receives the image, the KSeF number and the same
                        // verification link, HTML-encoded for display.
                        signX = File.ReadAllText("QRcod.tpl");
                        header = header + signX.Replace("qrBase64", retqr).Replace("NRKSeF", InvoiceKSeFNr)
                               .Replace("verificationUrl", WebUtility.HtmlEncode(url + faktura.Podmiot1.DaneIdentyfikacyjne.NIP + "/" + faktura.Fa.P_1.ToString("dd-MM-yyyy") + "/" + hash));
                        header = header + "</body></html>";
                    }
                    catch (NullReferenceException)
                    {
                        signX = File.ReadAllText("QRcod.tpl");
                        header = header + signX.Replace("qrBase64", retqr).Replace("NRKSeF", InvoiceKSeFNr)
                               .Replace("verificationUrl", WebUtility.HtmlEncode(url + faktura.Podmiot1.DaneIdentyfikacyjne.NIP + "/" + faktura.Fa.P_1.ToString("dd-MM-yyyy") + "/" + hash));
                        header = header + "</body></html>";
                    }

                        // The finished HTML string and the output path go to
                        // WebView2Pdf.GeneratePdf. Any exception it raises ends in the outer
                        // catch.
                        WebView2Pdf.GeneratePdf(header, plik);
                  
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2(ex.Message);
                KSeFHelpers.Log2(ex.StackTrace);
                return "Bląd";
            }

        return "OK";
        }
        #endregion

        #region "   Generuj PDF z plik UPO "

        /// <summary>
        /// Deserializes a receipt XML into Potwierdzenie and renders it to plikpdf from Upo.tpl
        /// plus one document row. The context type is always printed as NIP, dates use dd-MM-yyyy,
        /// and only the invoice number is HTML-encoded. Returns "OK", or "Błąd" after logging.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GenUPOPDF([MarshalAs(UnmanagedType.LPWStr)] string plikxml,
                                       [MarshalAs(UnmanagedType.LPWStr)] string plikpdf)
        {

            try
            {
                           
                Potwierdzenie p;

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Potwierdzenie));

               

                using (FileStream fileStream = new FileStream(plikxml, FileMode.Open))
                {
                    p = (Potwierdzenie)xmlSerializer.Deserialize(fileStream);

                }


                // Upo.tpl supplies the page head and the opening of the document table. The single
                // row and the closing tags are appended below.
                string upo = File.ReadAllText("Upo.tpl").Replace("PodmiotP", p.NazwaPodmiotuPrzyjmujacego).Replace("NrRefSesji",p.NumerReferencyjnySesji).Replace("TypK","NIP").Replace("IdKontekstuU",p.Uwierzytelnienie.IdKontekstu.Nip.ToString()).Replace("NSL", 
                                                                                                                                                                                                                                                            p.NazwaStrukturyLogicznej)
                                                                         .Replace("KodForm", p.KodFormularza);
                // One row per receipt. Its cells, in order: number, KSeF number, invoice number,
                // seller NIP, issue date, transmission date, KSeF assignment date and document
                // digest.
                string upo2 = "<tr><td>LPD</td><td>NrKSeFD</td><td>NrFaD</td><td>NIPD</td><td>DataWD</td><td>DataPD</td><td>DataND</td><td>SkrotD</td>";
                  WebView2Pdf.GeneratePdf((upo+ upo2.Replace("LPD","1").Replace("NrKSeFD",p.Dokument.NumerKSeFDokumentu).Replace("NrFaD",WebUtility.HtmlEncode(p.Dokument.NumerFaktury)).Replace("NIPD", p.Dokument.NipSprzedawcy.ToString()).Replace("DataWD", p.Dokument.DataWystawieniaFaktury.ToString("dd-MM-yyyy")).
                                                                                Replace("DataPD", p.Dokument.DataPrzeslaniaDokumentu.ToString("dd-MM-yyyy")).Replace("DataND", p.Dokument.DataNadaniaNumeruKSeF.ToString("dd-MM-yyyy")).Replace("SkrotD", p.Dokument.SkrotDokumentu)
                                                                               +
                                                                               "</tr>"+
                                                                                "</table></body></html>"
                                                                                ),
                                                                                plikpdf);


            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2(ex.Message);

                return "Błąd";
            }


            return "OK";

        }
        #endregion


        #region "   Generuj QR code "

        /// <summary>
        /// Draws an invoice's verification QR code to an image file. The link is url + NIP + "/" +
        /// DataW + "/" + InvoiceHash, with "/" and "+" in the hash replaced as in GenFAPDF. DataW
        /// is used as given, so it must already be in the date form the link expects, such as
        /// dd-MM-yyyy.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GenQRCode(
            [MarshalAs(UnmanagedType.LPWStr)] string plik,
            [MarshalAs(UnmanagedType.LPWStr)] string url,
            [MarshalAs(UnmanagedType.LPWStr)] string NIP,
            [MarshalAs(UnmanagedType.LPWStr)] string DataW,
            [MarshalAs(UnmanagedType.LPWStr)] string InvoiceHash)
        {

            try
            {
                // Same symbol settings as GenFAPDF: error correction level H and 6 pixels per
                // module, rendered as PNG bytes.
                byte[] retqr = new PngByteQRCode(QRCodeGenerator.GenerateQrCode(new PayloadGenerator.Url(url + NIP + "/" + DataW + "/" + InvoiceHash.Replace('/', '_').Replace('+', '-')), QRCodeGenerator.ECCLevel.H)).GetGraphic(6);

                using (Image qrImage = Image.FromStream(new MemoryStream(retqr)))
                {
                    string[] czesci;
                    // The format follows the text after the last dot, compared case-sensitively:
                    // "png", "jpg" or "bmp". Any other ending, such as "jpeg" or "PNG", saves
                    // nothing and still returns "Ok".
                    czesci = plik.Split('.');
                    if (czesci[czesci.Length - 1] == "png") qrImage.Save(plik, System.Drawing.Imaging.ImageFormat.Png);
                    if (czesci[czesci.Length - 1] == "jpg") qrImage.Save(plik, System.Drawing.Imaging.ImageFormat.Jpeg);
                    if (czesci[czesci.Length - 1] == "bmp") qrImage.Save(plik, System.Drawing.Imaging.ImageFormat.Bmp);

                }




                return "Ok";
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2(ex.Message);
                return "Błąd";
            }

        }
        #endregion

        #region "   Pobranie Faktur z łączem do katalogu XML "

        /// <summary>
        /// Downloads every invoice with a permanent-storage date from DataOd to DataDo, queried as
        /// subject kto, into directory gdzie as FA-&lt;KSeF number&gt;.xml. It pages through the
        /// metadata ten items at a time and downloads each listed invoice. Returns "OK" when the
        /// listing succeeds, even if single downloads fail. A failed metadata query returns "Błąd".
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string PobierzFAOdDo(
            [MarshalAs(UnmanagedType.LPWStr)] string DataOd,
            [MarshalAs(UnmanagedType.LPWStr)] string DataDo,
            [MarshalAs(UnmanagedType.LPWStr)] string kto,
            [MarshalAs(UnmanagedType.LPWStr)] string gdzie)
           
        {
            try
            {
            // Replaces the calling thread's culture with a clone that uses "yyyy.MM.dd" and "-" as
            // separator. The change stays on the thread after return and affects later date
            // formatting and parsing there.
            System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            customCulture.DateTimeFormat.ShortDatePattern = "yyyy.MM.dd";
            customCulture.DateTimeFormat.DateSeparator = "-";
            System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = customCulture;
           
            
            KseF.KSeFOnline.InvoiceQueryFilters fakturki = new KseF.KSeFOnline.InvoiceQueryFilters();
            // Dates are expected as yyyy-MM-dd text. Appending the times and "Z" gives a UTC range
            // from 00:00:00 on DataOd to 23:59:59 on DataDo.
            fakturki.DateRange.From = DateTimeOffset.Parse(DataOd + "T00:00:00Z", null, System.Globalization.DateTimeStyles.RoundtripKind);
            fakturki.DateRange.To = DateTimeOffset.Parse(DataDo + "T23:59:59Z", null, System.Globalization.DateTimeStyles.RoundtripKind);
            fakturki.DateRange.DateType = KseF.KSeFOnline.InvoiceQueryDateType.PermanentStorage;
            fakturki.DateRange.RestrictToPermanentStorageHwmDate = true;
            // kto must be exactly "Subject1", "Subject2" or "Subject3". Any other text leaves
            // SubjectType at its default.
            if (kto == "Subject2")
            { fakturki.SubjectType = KseF.KSeFOnline.InvoiceQuerySubjectType.Subject2; }
            else if (kto == "Subject1")
            { fakturki.SubjectType = KseF.KSeFOnline.InvoiceQuerySubjectType.Subject1; }
            else if (kto == "Subject3")
            { fakturki.SubjectType = KseF.KSeFOnline.InvoiceQuerySubjectType.Subject3; }

                
            // ofset starts at 0 and grows by one for each further request, with 10 passed as the
            // page size.
            int ofset=0;

            Task<QueryInvoicesMetadataResponse> wynik = PobierzFAOdDoAsync(ofset, 10, fakturki);
                // Result blocks until the first page arrives. A query failure rethrown by
                // PobierzFAOdDoAsync surfaces here and ends in the outer catch.
                InvoiceMetadata[] faktury = wynik.Result.Invoices;
                for (int i = 0; i <= wynik.Result.Invoices.Count() - 1; i++)
                {
                    string nazwaFA = "FA-" + faktury[i].KsefNumber + ".xml";
                    // The KSeF number becomes part of a file name, so a number containing
                    // characters not allowed in file names is logged and skipped.
                    if (!NazwaPlikuPoprawna(nazwaFA))
                    {
                        KSeFHelpers.Log2("Niepoprawny numer KSeF: " + faktury[i].KsefNumber);
                        continue;
                    }
                    // Each download blocks until it is done and is followed by a 250 ms pause, so
                    // a full page of ten takes at least 2.5 seconds.
                    PobierzFAAsync(faktury[i].KsefNumber, gdzie + nazwaFA).Wait();
                    Thread.Sleep(250);
                }
                // Further pages are requested as long as the last response reports HasMore.
                while (wynik.Result.HasMore == true)
                {
                    wynik = PobierzFAOdDoAsync(++ofset, 10, fakturki);
                    faktury = wynik.Result.Invoices;
                    for (int i = 0; i <= wynik.Result.Invoices.Count() - 1; i++)
                    {
                        string nazwaFA = "FA-" + faktury[i].KsefNumber + ".xml";
                        if (!NazwaPlikuPoprawna(nazwaFA))
                        {
                            KSeFHelpers.Log2("Niepoprawny numer KSeF: " + faktury[i].KsefNumber);
                            continue;
                        }
                        PobierzFAAsync(faktury[i].KsefNumber, gdzie + nazwaFA).Wait();
                        Thread.Sleep(250);
                    }
                    if (wynik.Result.HasMore == false) break;
                }
                return "OK";
         
            }
            catch (Exception ex)
        {
            KSeFHelpers.Log2(ex.Message);

            return "Błąd";
        }

    }

        /// <summary>
        /// True when nazwa contains none of the characters Path.GetInvalidFileNameChars returns.
        /// For example, "FA-1/2.xml" is rejected because of "/".
        /// </summary>
        private static bool NazwaPlikuPoprawna(string nazwa)
        {
            return nazwa.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }


        

    /// <summary>
    /// Queries invoice metadata with AuthToken as bearer, passing ofset, page size strona and the
    /// filters, and returns the response. The task is kept in metadaneFaktur. Errors are logged and
    /// rethrown, so PobierzFAOdDo sees a failed page as an exception.
    /// </summary>
    public static async Task<KseF.KSeFOnline.QueryInvoicesMetadataResponse> PobierzFAOdDoAsync(
                                                                                                int ofset,
                                                                                                int strona,
                                                                                                KseF.KSeFOnline.InvoiceQueryFilters infl)
        
    {

            QueryInvoicesMetadataResponse f;

            try
        {

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            httpCli.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthToken);

            // Awaiting unwraps a failure, so an ApiException arrives as itself and reaches the
            // first catch.
            await (metadaneFaktur = Client.ApiV2InvoicesQueryMetadataAsync(ofset,
                                                                    strona, 
                                                                 infl));
                f = metadaneFaktur.Result;
            }

            
            catch (ApiException ex)
            {
                KSeFHelpers.Log2("API EX: " + ex.Message);
                KSeFHelpers.Log2("API EX: " + ex.Response);


                throw;
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.Message);
                KSeFHelpers.Log2("EX: " + ex.StackTrace);

                throw;
            }

        return f;
    }

        #endregion


        /// <summary>
        /// Builds an FA (3) invoice XML at plikXml for document number FaNr from Paradox tables
        /// under sciezkaDB + "Bazy\\". Podmiot1, an optional third party, currency, bank account
        /// and register numbers come from the 22-element Adres array; Podmiot2, the payer, the
        /// lines and the payment come from the database. Line prices are treated as gross and split
        /// into net and VAT per rate. Returns 0 on success and -1 after logging any exception.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U4)]
        public static int genFA3([MarshalAs(UnmanagedType.LPWStr)] string sciezkaDB,
                                    [MarshalAs(UnmanagedType.LPWStr)] string plikXml,
                                    [MarshalAs(UnmanagedType.LPWStr)] string FaNr,
                                    [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr , SizeConst = 22)] string[] Adres)
        {


            // pod3 is the third party described in Adres, and pod32 the payer of a JST or GV
            // client. The is3 and is32 flags record which of them exist.
            FAPodmiot3 pod3 = null;
            FAPodmiot3 pod32 = null;

            Boolean is3 = false;
            Boolean is32 = false;

           
            // Same culture change as in PobierzFAOdDo. DateTime.Parse and the date texts below
            // depend on it.
            System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            customCulture.DateTimeFormat.ShortDatePattern = "yyyy.MM.dd";
            customCulture.DateTimeFormat.DateSeparator = "-";
            System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = customCulture;

           
            Faktura faktura = new Faktura();

            try
            {

                string bazy = "";

                bool isFA3 = false;

                Byte formaPlat = 0;

                // sciezkaDB is joined without a separator, so a non-empty value needs a trailing
                // backslash. An empty value gives the relative directory Bazy\\.
                if (sciezkaDB != "")
                { bazy = sciezkaDB = sciezkaDB + "Bazy\\"; }
                else
                { bazy = @"Bazy\"; }



                // Main query: the current sale document with number FaNr and type 1 or higher,
                // left-joined to odbiorca, klient and platnik. Missing joins give DBNull, which
                // ToString turns into empty text.
                string SELECTString = "SELECT\r\n    d.ID AS DID,\r\n    d.ID_odbiorca,\r\n    d.Typ_dokumentu,\r\n    d.Data_wystawienia,\r\n    d.Data_sprzedazy,\r\n    d.Nr_dokumentu,\r\n    d.ID_korygowanego,\r\n    d.Czy_korygujaca,\r\n    d.Adnotacja,\r\n    d.Termin_platnosci,\r\n    d.Karta_platnicza,\r\n    d.Gotowka,\r\n    d.Przelew,\r\n    d.Data_zaplaty,\r\n    d.Zaplacono,\r\n    d.D_NrKSeF,\r\n\r\n    o.ID AS OID,\r\n    o.Firma,\r\n    o.NIP,\r\n    o.Ulica,\r\n    o.Nr_posesji,\r\n    o.Nr_lokalu,\r\n    o.Kod_pocztowy,\r\n    o.Miasto,\r\n\r\n    k.KL_JST,\r\n    k.KL_GV,\r\n\r\n    p.NIP AS PNIP,\r\n    p.Firma AS PFirma,\r\n    p.Ulica AS PUlica,\r\n    p.Nr_posesji AS PNr_posesji,\r\n    p.Nr_lokalu AS PNr_lokalu,\r\n    p.Kod_pocztowy AS PKod_pocztowy,\r\n    p.Miasto AS PMiasto,\r\n    p.PL_Rola\r\n\r\nFROM (((\r\n    dokument AS d\r\n    LEFT JOIN odbiorca AS o ON d.ID_odbiorca = o.ID\r\n)\r\n    LEFT JOIN klient AS k ON o.ID = k.ID_ODBIORCA\r\n)\r\n    LEFT JOIN platnik AS p ON p.ID = k.ID_PLATNIK\r\n)\r\n\r\nWHERE\r\n    d.Nr_dokumentu = @FaNr\r\n    AND d.Typ_dokumentu >= 1\r\n    AND d.D_Aktualny = True\r\n    AND d.Sprzedaz = True;\r\n";

                // Loads every current sale line of every document, with product name and unit. The
                // relation built later narrows them to this document.
                string SELECTString2 = "SELECT s.ID_dokument, s.Info, s.Ilosc, s.Stawka_VAT, s.Cena_jednostkowa, m.M_Nazwa_towaru, m.M_Jm FROM sprzedaz.db s, magazyn.db m Where s.S_Aktualny = True and m.M_ID = s.ID_towar;";

                // Every document, used to look up by ID the one a correction refers to.
                string SELECTString3 = "SELECT ID, Nr_dokumentu, Data_wystawienia, D_NrKSeF FROM dokument.db;";


                StringBuilder sb = new StringBuilder("");

                // The Jet 4.0 provider in Paradox 5.x mode treats the Data Source directory as the
                // database and each .db file in it as a table.
                sb.Append("Provider=Microsoft.Jet.OLEDB.4.0;");
                sb.Append("Extended Properties=Paradox 5.x;");
                sb.AppendFormat("Data Source={0};", bazy);

                OleDbConnection conn = new OleDbConnection(sb.ToString());

                conn.Open();


                DataSet dataSet = new DataSet();

                DataTable dokumenty = new DataTable("dokumnety");
                DataTable sprzedaz = new DataTable("sprzedaz");
                DataTable korekta = new DataTable("korekta");
                dataSet.Tables.Add(dokumenty);
                dataSet.Tables.Add(sprzedaz);
                dataSet.Tables.Add(korekta);
                // Constraint checking is off, so the relation added below can link the single
                // selected document to a sales table that also holds lines of other documents.
                dataSet.EnforceConstraints = false;

                OleDbCommand cmd = new OleDbCommand();

                cmd.Connection = conn;

                using (conn)
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(SELECTString, conn))
                {

                    // OLE DB binds parameters by position, so the one value added here fills
                    // @FaNr, whatever the name given.
                    adapter.SelectCommand.Parameters.AddWithValue("FaNr", FaNr);


                    adapter.Fill(dokumenty);

                    // The same adapter is reused with cmd, which has no parameters, for the two
                    // remaining queries. The using block closes the connection afterwards.
                    cmd.CommandText = SELECTString2;
                    adapter.SelectCommand = cmd;

                    adapter.Fill(sprzedaz);

                    cmd.CommandText = SELECTString3;
                    adapter.SelectCommand = cmd;

                    adapter.Fill(korekta);

                    conn.Close();
                }

                // Nagłówek tworzenie 

                FANaglowek Naglowek = new FANaglowek();
                // The creation time is formatted as UTC with a Z suffix and then parsed back.
                // Parsing a Z-suffixed string yields the equivalent local time with
                // DateTimeKind.Local.
                Naglowek.DataWytworzeniaFa = Convert.ToDateTime(DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffZ"));
                Naglowek.WariantFormularza = 3;
                FAKodFormularza Kod = new FAKodFormularza();
                Kod.kodSystemowy = "FA (3)";
                Kod.wersjaSchemy = "1-0E";
                Kod.Value = "FA";
                Naglowek.KodFormularza = Kod;
                Naglowek.SystemInfo = "BRASATOR CALMEFEN SOFTWARE";

                faktura.Naglowek = Naglowek;

                // Podmiot1

                FAPodmiot1 Podmiot1 = new FAPodmiot1();
                FADaneIdentyfikacyjne P1DI = new FADaneIdentyfikacyjne();
                FAAdres P1adr = new FAAdres();

                // Adres layout for Podmiot1: 0 is the NIP, 1 the name, 2 the country code, 3 and 4
                // the two address lines.
                P1DI.NIP = Adres[0];
                P1DI.Nazwa = Adres[1];
                Podmiot1.DaneIdentyfikacyjne = P1DI;

                P1adr.KodKraju = Adres[2];
                P1adr.AdresL1 = Adres[3];
                P1adr.AdresL2 = Adres[4];

                Podmiot1.Adres = P1adr;

                faktura.Podmiot1 = Podmiot1;

                // Podmiot3
                if (Adres[8] != null)
                {
                    // A third party exists when Adres[8] is set. An identifier longer than ten
                    // characters becomes IDWew, otherwise NIP. 9 holds its name, 10 to 12 its
                    // country and address, and 13 its role, where Convert.ToInt32 turns null into
                    // 0 and throws on text that is not a number.
                    is3 = true;
                    pod3 = new FAPodmiot3();




                    FADaneIdentyfikacyjneP3 P3DI = new FADaneIdentyfikacyjneP3();

                    if (Adres[8].Length > 10) { P3DI.IDWewSpecified = true; P3DI.NIPSpecified = false; P3DI.IDWew = Adres[8]; }
                    else { P3DI.IDWewSpecified = false; P3DI.NIPSpecified = true; P3DI.NIP = Adres[8]; }


                    P3DI.Nazwa = Adres[9];

                    
                    pod3.DaneIdentyfikacyjne = P3DI;


                    FAAdres P3adr = new FAAdres();

                    P3adr.KodKraju = Adres[10];
                    P3adr.AdresL1 = Adres[11];
                    P3adr.AdresL2 = Adres[12];

                    pod3.Adres = P3adr;


                   pod3.Rola = Convert.ToInt32(Adres[13]); 

                }


                // With no matching document, only the header and Podmiot1 are filled, and the XML
                // is still written with return value 0.
                if (dokumenty.Rows.Count != 0)
                {

                    // Relation dok_s links DID to ID_dokument. bs2 follows it from bs's current
                    // row, so bs2 lists only this document's lines.
                    dataSet.Relations.Add(new DataRelation("dok_s",
                        dokumenty.Columns["DID"],
                        sprzedaz.Columns["ID_dokument"]));

                    dataSet.Relations["dok_s"].Nested = true;

                    BindingSource bs = new BindingSource();
                    bs.DataSource = dataSet;
                    bs.DataMember = dokumenty.TableName;

                    BindingSource bs2 = new BindingSource();
                    bs2.DataSource = bs;
                    bs2.DataMember = "dok_s";

                    FakturaFA fa = new FakturaFA();

                    // Only the first row is used. If the left joins yield several rows for one
                    // document, the others are ignored.
                    bs.MoveFirst();

                    // Rate texts accepted for lines, as stored in Stawka_VAT. Any other text
                    // leaves a line uncalculated.
                    string[] stawki = { "0", "3", "4", "5", "7", "8", "22", "23", "oo", "zw.", "nie podlega" };

                    bs.Position = 0;

                    // Adres[14] is the currency code.
                    fa.KodWaluty = Adres[14];
                    fa.P_1 = DateTime.Parse(((DataRowView)bs.Current).Row["Data_wystawienia"].ToString());
                    fa.P_2 = ((DataRowView)bs.Current).Row["Nr_dokumentu"].ToString();

                    FAPodmiot2 Podmiot2 = new FAPodmiot2();
                    FADaneIdentyfikacyjneP3 P2DI = new FADaneIdentyfikacyjneP3();
                    FAAdres P2adr = new FAAdres();

                    String nipNabywcy = ((DataRowView)bs.Current).Row["NIP"].ToString();

                    // VatUtils.CzyVATZUE decides whether the NIP text is an EU VAT number and
                    // returns its country prefix in nab. "PL" gives a NIP with "PL" removed.
                    // Another prefix, such as "DE" for "DE123456789", gives KodUE "DE" and NrVatUE
                    // "123456789". A false result gives a NIP, with the identification country set
                    // to nab.
                    if (nipNabywcy != "")
                    {
                        String nab;
                        if (VatUtils.CzyVATZUE(nipNabywcy, out nab))
                        {
                            if (nab == "PL")
                            {
                                P2DI.NrVatUESpecified = false;
                                P2DI.NIPSpecified = true;
                                P2DI.KodUESpecified = false;
                                P2DI.NIP = ((DataRowView)bs.Current).Row["NIP"].ToString().Replace("PL", "");
                                P2DI.Nazwa = ((DataRowView)bs.Current).Row["Firma"].ToString();
                                P2adr.KodKraju = nab;
                            }
                            else
                            {
                                P2DI.NrVatUESpecified = true;
                                P2DI.NIPSpecified = false;
                                P2DI.KodUESpecified = true;

                                P2DI.KodUE = nab;
                                P2DI.NrVatUE = ((DataRowView)bs.Current).Row["NIP"].ToString().Replace(nab, "");
                                P2DI.Nazwa = ((DataRowView)bs.Current).Row["Firma"].ToString();
                                P2adr.KodKraju = nab;
                            }
                        }
                        else
                        {
                            P2DI.NrVatUESpecified = false;
                            P2DI.NIPSpecified = true;
                            P2DI.NrIDSpecified = false;
                            P2DI.KodKraju = nab;


                            P2DI.NIP = ((DataRowView)bs.Current).Row["NIP"].ToString().Replace("PL", "");
                            P2DI.Nazwa = ((DataRowView)bs.Current).Row["Firma"].ToString();
                            P2adr.KodKraju = "PL";

                        }
                    }
                    else
                    {
                        // An empty NIP column gives BrakID "1" with the company name and country
                        // PL.
                        P2DI.NrVatUESpecified = false;
                        P2DI.NIPSpecified = false;
                        P2DI.NrIDSpecified = false;
                        P2DI.BrakIDSpecified = true;
                        P2DI.BrakID = "1";
                        P2DI.Nazwa = ((DataRowView)bs.Current).Row["Firma"].ToString();
                        P2adr.KodKraju = "PL";



                    }
                    Podmiot2.DaneIdentyfikacyjne = P2DI;

                    // Address lines: AdresL2 is postal code then city, AdresL1 is street then
                    // number, with the flat after "/". For example, street "A", number "5", flat
                    // "3", postal "K" and city "M" give "A 5/3" and "K M". Missing parts are
                    // simply left out.
                    if (((DataRowView)bs.Current).Row["Kod_pocztowy"].ToString() != "")
                    {
                        P2adr.AdresL2 = ((DataRowView)bs.Current).Row["Kod_pocztowy"].ToString() + " ";
                    }

                    if (((DataRowView)bs.Current).Row["Miasto"].ToString() != "")
                    {
                        P2adr.AdresL2 = P2adr.AdresL2 + ((DataRowView)bs.Current).Row["Miasto"].ToString();
                    }

                    if (((DataRowView)bs.Current).Row["Ulica"].ToString() != "")
                    {
                        P2adr.AdresL1 = ((DataRowView)bs.Current).Row["Ulica"].ToString() + " ";
                    }
                    if (((DataRowView)bs.Current).Row["Nr_posesji"].ToString() != "" && ((DataRowView)bs.Current).Row["Nr_lokalu"].ToString() != "")
                    {
                        P2adr.AdresL1 = P2adr.AdresL1 + ((DataRowView)bs.Current).Row["Nr_posesji"].ToString() + "/" + ((DataRowView)bs.Current).Row["Nr_lokalu"].ToString();
                    }
                    else if (((DataRowView)bs.Current).Row["Nr_posesji"].ToString() != "")
                    {
                        P2adr.AdresL1 = P2adr.AdresL1 + ((DataRowView)bs.Current).Row["Nr_posesji"].ToString();
                    }
                    else
                    {
                        P2adr.AdresL1 = P2adr.AdresL1 + ((DataRowView)bs.Current).Row["Nr_lokalu"].ToString();
                    }

                    Podmiot2.Adres = P2adr;

                    faktura.Podmiot2 = Podmiot2;

                    // A JST or GV client adds the payer as a second third party. JST sets JST "1"
                    // and GV "2" and takes the payer's NIP. GV sets JST "2" and GV "1" and
                    // classifies the payer's identifier below.
                    if ((((DataRowView)bs.Current).Row["KL_JST"].ToString() == "True") || (((DataRowView)bs.Current).Row["KL_GV"].ToString() == "True"))
                    {
                        is32 = true;
                        pod32 = new FAPodmiot3();
                        FADaneIdentyfikacyjneP3 P32DI = new FADaneIdentyfikacyjneP3();

                        FAAdres P32adr = new FAAdres();

                        if (((DataRowView)bs.Current).Row["KL_JST"].ToString() == "True")
                        {
                            Podmiot2.JST = "1";
                            Podmiot2.GV = "2";
                            P32DI.IDWewSpecified = false;
                            P32DI.NIPSpecified = true;
                            P32DI.NIP = ((DataRowView)bs.Current).Row["PNIP"].ToString().Replace("PL", "");

                            P32adr.KodKraju = Adres[2];
                        }
                        else
                        {
                            Podmiot2.JST = "2";
                            Podmiot2.GV = "1";

                            
                            String nab2;
                            // Payer classification for GV: an EU result with "PL" gives IDWew, and
                            // another EU prefix gives NrVatUE without the prefix. Outside the EU,
                            // text longer than ten characters gives IDWew if it contains "-" and
                            // NrID otherwise; ten or fewer characters give a NIP.
                            if (VatUtils.CzyVATZUE((((DataRowView)bs.Current).Row["PNIP"].ToString()), out nab2))
                            {
                                if (nab2 == "PL")
                                {
                                    P32DI.NrVatUESpecified = false;
                                    P32DI.IDWewSpecified = true;
                                    P32DI.KodUESpecified = false;
                                    P32DI.IDWew = ((DataRowView)bs.Current).Row["PNIP"].ToString().Replace("PL", "");
                                    P32adr.KodKraju = nab2;
                                }
                                else
                                {
                                    P32DI.NrVatUESpecified = true;
                                    P32DI.NIPSpecified = false;
                                    P32DI.KodUESpecified = true;
                                    P32DI.NrVatUE = ((DataRowView)bs.Current).Row["PNIP"].ToString().Replace(nab2, "");
                                    P32DI.KodUE = nab2;
                                    P32adr.KodKraju = nab2;
                                }
                            }
                            else
                            {
                                P32DI.NrVatUESpecified = false;
                                if (((DataRowView)bs.Current).Row["PNIP"].ToString().Length > 10)
                                {
                                    if (((DataRowView)bs.Current).Row["PNIP"].ToString().Contains("-"))
                                    {
                                        P32DI.NIPSpecified = false;
                                        P32DI.NrIDSpecified = false;
                                        P32DI.IDWewSpecified = true;
                                        P32DI.IDWew = ((DataRowView)bs.Current).Row["PNIP"].ToString().Replace("PL", "");
                                    }
                                    else
                                    {
                                        P32DI.NIPSpecified = false;
                                        P32DI.NrIDSpecified = true;
                                        P32DI.IDWewSpecified = false;
                                        P32DI.NrID = ((DataRowView)bs.Current).Row["PNIP"].ToString().Replace(nab2, "");
                                    }
                                }
                                else
                                {
                                    P32DI.NIPSpecified = true;
                                    P32DI.NrIDSpecified = false;
                                    P32DI.NIP = ((DataRowView)bs.Current).Row["PNIP"].ToString().Replace("PL", "");
                                }

                                
                                P32DI.KodKraju = nab2;

                                P32adr.KodKraju = "PL";
                            }
                        }

                        P32DI.Nazwa = ((DataRowView)bs.Current).Row["PFirma"].ToString();

                        pod32.DaneIdentyfikacyjne = P32DI;

                        // The payer's address lines are built the same way as the address lines of
                        // Podmiot2 above.
                        if (((DataRowView)bs.Current).Row["PKod_pocztowy"].ToString() != "")
                        {
                            P32adr.AdresL2 = ((DataRowView)bs.Current).Row["PKod_pocztowy"].ToString() + " ";
                        }

                        if (((DataRowView)bs.Current).Row["PMiasto"].ToString() != "")
                        {
                            P32adr.AdresL2 = P32adr.AdresL2 + ((DataRowView)bs.Current).Row["PMiasto"].ToString();
                        }

                        if (((DataRowView)bs.Current).Row["PUlica"].ToString() != "")
                        {
                            P32adr.AdresL1 = ((DataRowView)bs.Current).Row["PUlica"].ToString() + " ";
                        }
                        if (((DataRowView)bs.Current).Row["PNr_posesji"].ToString() != "" && ((DataRowView)bs.Current).Row["PNr_lokalu"].ToString() != "")
                        {
                            P32adr.AdresL1 = P32adr.AdresL1 + ((DataRowView)bs.Current).Row["PNr_posesji"].ToString() + "/" + ((DataRowView)bs.Current).Row["PNr_lokalu"].ToString();
                        }
                        else if (((DataRowView)bs.Current).Row["PNr_posesji"].ToString() != "")
                        {
                            P32adr.AdresL1 = P32adr.AdresL1 + ((DataRowView)bs.Current).Row["PNr_posesji"].ToString();
                        }
                        else
                        {
                            P32adr.AdresL1 = P32adr.AdresL1 + ((DataRowView)bs.Current).Row["PNr_lokalu"].ToString();
                        }

                        // PL_Rola selects the role label in GenFAPDF. A missing value becomes 0,
                        // which prints as an empty role.
                        if (((DataRowView)bs.Current).Row["PL_Rola"] != DBNull.Value)
                        {
                            pod32.Rola = Convert.ToInt32(((DataRowView)bs.Current).Row["PL_Rola"]);
                        }
                        else { pod32.Rola = 0; }

                        pod32.Adres = P32adr;
                    }
                    else
                    {
                        // Neither JST nor GV: both are "2", so GenFAPDF leaves out the remark
                        // lines.
                        Podmiot2.JST = "2";
                        Podmiot2.GV = "2";
                    }

                    // The party from Adres comes first, then the payer. When neither exists, the
                    // array still has one element, pod32, which is null.
                    if (is3 & is32)
                    {
                        faktura.Podmiot3 = new FAPodmiot3[2];
                        faktura.Podmiot3[0] = pod3;
                        faktura.Podmiot3[1] = pod32;
                    }
                    else if (is3)
                    {
                        faktura.Podmiot3 = new FAPodmiot3[1];
                        faktura.Podmiot3[0] = pod3;
                    }
                    else
                    {
                        faktura.Podmiot3 = new FAPodmiot3[1];
                        faktura.Podmiot3[0] = pod32;
                    }

                    // The sale date is always written, so GenFAPDF shows P_6 and not a billing
                    // period.
                    fa.P_6 = DateTime.Parse(((DataRowView)bs.Current).Row["Data_sprzedazy"].ToString());
                    fa.P_6Specified = true;

                        // Correction: code KOR, reason taken from Adnotacja, and the corrected
                        // document looked up by ID in korekta. No match makes result[0] throw
                        // IndexOutOfRangeException, and the method returns -1.
                        if (Convert.ToBoolean(((DataRowView)bs.Current).Row["Czy_korygujaca"]) == true)
                        {
                            fa.RodzajFaktury = "KOR";
                            fa.PrzyczynaKorekty = ((DataRowView)bs.Current).Row["Adnotacja"].ToString();
                            DaneFaKorygowanej f = new DaneFaKorygowanej();

                            DataRow[] result = korekta.Select("ID =" + ((DataRowView)bs.Current).Row["ID_korygowanego"].ToString());

                            f.NrFaKorygowanej = result[0]["Nr_dokumentu"].ToString();

                            f.DataWystFaKorygowanej = DateTime.Parse(result[0]["Data_wystawienia"].ToString());

                            // A corrected document with a KSeF number sets flag NrKSeF "1" and the
                            // number; one without sets NrKSeFN "1". TypKorekty is always "3".
                            if (result[0]["D_NrKSeF"].ToString() != "")
                            {
                                f.NrKSeF = "1";
                                f.NrKSeFFaKorygowanej = result[0]["D_NrKSeF"].ToString();

                            }
                            else
                            {
                                f.NrKSeFN = "1";
                            }

                            fa.TypKorekty = "3";

                            fa.DaneFaKorygowanej = f;

                            // isFA3 is false on both paths, so every line uses the gross layout:
                            // P_9B and P_11A specified.
                            isFA3 = false;

                        }

                        else
                        {
                            fa.RodzajFaktury = "VAT";
                            isFA3 = false;
                        }

                        // Document type 1 sets FP, which GenFAPDF prints as the annotation text.
                        if (((DataRowView)bs.Current).Row["Typ_dokumentu"].ToString() == "1")
                        {
                            fa.FP = "1";
                            fa.FPSpecified = true;
                        }





                        // The annotations are fixed constants, identical for every document.
                        Adnotacje ANOT = new Adnotacje();
                        ANOT.P_16 = 2;
                        ANOT.P_17 = 2;
                        ANOT.P_18 = 2;
                        ANOT.P_18A = 2;
                        ANOT.P_23 = 2;

                        AdnotacjeNoweSrodkiTransportu nsr = new AdnotacjeNoweSrodkiTransportu();

                        nsr.P_22N = 1;


                        AdnotacjePMarzy marza = new AdnotacjePMarzy();
                        marza.P_PMarzyN = 1;

                        ANOT.PMarzy = marza;


                        AdnotacjeZwolnienie zwol = new AdnotacjeZwolnienie();
                        zwol.P_19N = 1;

                        ANOT.Zwolnienie = zwol;

                        ANOT.NoweSrodkiTransportu = nsr;


                        fa.Adnotacje = ANOT;

                    // Płatność

                    FAPlatnosc Platnosc = new FAPlatnosc();
                    PlatnoscTerminPlatnosci TerminP = new PlatnoscTerminPlatnosci();

                    // A payment date is written only when the column has a value. An empty text
                    // leaves it unspecified.
                    if (((DataRowView)bs.Current).Row["Data_zaplaty"].ToString() != "")
                    {
                        Platnosc.DataZaplatySpecified = true;
                        Platnosc.DataZaplaty = DateTime.Parse(((DataRowView)bs.Current).Row["Data_zaplaty"].ToString());
                    }
                    else
                    {
                        Platnosc.DataZaplatySpecified = false;
                    }

                    // Paid documents check the payment forms in order: cash gives 1, transfer 6,
                    // card 2, each later one overriding the earlier. A document flagged for both
                    // cash and card therefore gets 2. Transfer also attaches account Adres[7] and
                    // the due date.
                    if (((DataRowView)bs.Current).Row["Zaplacono"].ToString() == "True")
                    {
                        Platnosc.ZaplaconoSpecified = true;
                        Platnosc.Zaplacono = 1;

                        if (((DataRowView)bs.Current).Row["Gotowka"].ToString() == "True")
                        {
                            formaPlat = 1;
                        }

                        if (((DataRowView)bs.Current).Row["Przelew"].ToString() == "True")
                        {
                            PlatnoscRachunekBankowy RB = new PlatnoscRachunekBankowy();
                            RB.NrRB = Adres[7];
                            // The cast needs a non-null Termin_platnosci. DBNull throws
                            // InvalidCastException, and the method returns -1.
                            TerminP.Termin = (DateTime)((DataRowView)bs.Current).Row["Termin_platnosci"];
                            formaPlat = 6;
                            Platnosc.RachunekBankowy = RB;
                            Platnosc.TerminPlatnosci = TerminP;
                        }

                        if (((DataRowView)bs.Current).Row["Karta_platnicza"].ToString() == "True")
                        {
                            formaPlat = 2;
                        }
                    }
                    else
                    {
                        // Unpaid documents count whole days from issue to due date, truncating the
                        // fraction; a due date 14 days after issue gives Ilosc 14. Zero or
                        // negative leaves the description out. The term is attached only for
                        // transfers; otherwise formaPlat stays 0.
                        PlatnoscTerminPlatnosciTerminOpis TerminOpis = new PlatnoscTerminPlatnosciTerminOpis();
                        Platnosc.ZaplaconoSpecified = false;
                        TerminP.Termin = (DateTime)((DataRowView)bs.Current).Row["Termin_platnosci"];

                        DateTime dataTerminu = (DateTime)((DataRowView)bs.Current).Row["Termin_platnosci"];
                        DateTime dataWyst = (DateTime)((DataRowView)bs.Current).Row["Data_wystawienia"];

                        TerminOpis.Ilosc = (int)dataTerminu.Subtract(dataWyst).TotalDays;
                        TerminOpis.Jednostka = "Dni";
                        TerminOpis.ZdarzeniePoczatkowe = "Wystawienie faktury";

                        if (TerminOpis.Ilosc > 0)
                        {
                            TerminP.TerminOpisFieldSpecified = true;
                            TerminP.TerminOpis = TerminOpis;
                        }
                        else
                        {
                            TerminP.TerminOpisFieldSpecified = false;
                        }

                        if (((DataRowView)bs.Current).Row["Przelew"].ToString() == "True")
                        {
                            PlatnoscRachunekBankowy RB = new PlatnoscRachunekBankowy();
                            RB.NrRB = Adres[7];
                            formaPlat = 6;
                            Platnosc.RachunekBankowy = RB;
                            Platnosc.TerminPlatnosci = TerminP;
                        }
                    }

                    Platnosc.ZnacznikZaplatyCzesciowejSpecified = false;
                    Platnosc.FormaPlatnosci = formaPlat;

                    fa.Platnosc = Platnosc;

                    String stawka;

                        // One entry per line of this document, in bs2 order, numbered from 1.
                        FAFaWiersz[] FAW = new FAFaWiersz[bs2.Count];
                        for (int p = 0; p <= bs2.Count - 1; p++)
                        {
                            bs2.Position = p;
                            FAFaWiersz Wiersz = new FAFaWiersz();

                            stawka = ((DataRowView)bs2.Current).Row["Stawka_VAT"].ToString();

                            // A line with a rate outside stawki skips the calculation and is
                            // stored as an empty FAFaWiersz.
                            if (stawki.Contains(stawka))
                            {
                                decimal Ilosc = Convert.ToDecimal(((DataRowView)bs2.Current).Row["Ilosc"]);

                                decimal CenaJ = Convert.ToDecimal(((DataRowView)bs2.Current).Row["Cena_jednostkowa"]);



                                decimal procVAT;
                                // Exempt and out-of-scope rates count as 0%, so net equals gross
                                // for them.
                                if ((stawka == "zw.") || (stawka == "nie podlega") || (stawka == "oo"))
                                    procVAT = 0;
                                else
                                    procVAT = Convert.ToDecimal(stawka);

                                // Cena_jednostkowa is gross: VAT = gross × rate / (100 + rate) and
                                // net = gross × 100 / (100 + rate), each rounded to two places to
                                // even. For example, 2 × 61.50 at 23 gives 123.00, VAT 23.00 and
                                // net 100.00, while 1 × 10.00 at 23 gives VAT 1.87 and net 8.13.
                                decimal WartoscWiersza = Ilosc * CenaJ;

                                decimal WartoscVAT = Math.Round((WartoscWiersza * procVAT / (100 + procVAT)), 2, MidpointRounding.ToEven);

                                decimal WartoscNetto = Math.Round((WartoscWiersza * 100 / (100 + procVAT)), 2, MidpointRounding.ToEven);

                                // Gross is recomputed from the rounded parts, so net plus VAT
                                // always equals the stored gross: 8.13 + 1.87 = 10.00.
                                WartoscWiersza = Math.Round(WartoscNetto + WartoscVAT, 2, MidpointRounding.ToEven);



                                CenaJ = Math.Round(CenaJ, 2, MidpointRounding.ToEven);

                                // A negative quantity moves the sign onto the amounts. -2 × 61.50
                                // becomes quantity 2 and price -61.50, with gross -123.00, VAT
                                // -23.00 and net -100.00.
                                if (Ilosc < 0)
                                {
                                    CenaJ = Math.Abs(CenaJ) * (-1);
                                    WartoscWiersza = Math.Abs(WartoscWiersza) * (-1);
                                    WartoscVAT = Math.Abs(WartoscVAT) * (-1);
                                    WartoscNetto = Math.Abs(WartoscNetto) * (-1);
                                    Ilosc = Math.Abs(Ilosc);
                                }

                                Wiersz.NrWierszaFa = p+1;

                                Wiersz.P_7 = ((DataRowView)bs2.Current).Row["M_Nazwa_towaru"]?.ToString() + " " + ((DataRowView)bs2.Current).Row["Info"]?.ToString();
                                Wiersz.P_8A = ((DataRowView)bs2.Current).Row["M_Jm"]?.ToString();
                                // P_8B is the quantity to four places. P_9A receives the line's
                                // net value and P_9B the gross unit price; P_11 is net and P_11A
                                // gross.
                                Wiersz.P_8B = Math.Round(Ilosc, 4);
                                Wiersz.P_9A = Math.Round(WartoscNetto, 2);
                                Wiersz.P_9B = Math.Round(CenaJ, 2);
                                Wiersz.P_11 = Math.Round(WartoscNetto, 2);
                                Wiersz.P_11A = Math.Round(WartoscNetto + WartoscVAT, 2);
                                Ilosc = 0;
                                CenaJ = 0;

                                if (isFA3)
                                {
                                    Wiersz.P_11Specified = true;
                                    Wiersz.P_9ASpecified = true;
                                    Wiersz.P_9BSpecified = false;
                                    Wiersz.P_11ASpecified = false;
                                }
                                else
                                {
                                    Wiersz.P_11Specified = false;
                                    Wiersz.P_9ASpecified = false;
                                    Wiersz.P_9BSpecified = true;
                                    Wiersz.P_11ASpecified = true;
                                }

                                // Each rate adds gross to P_15 and its net and VAT to a group:
                                // 22/23 to P_13_1/P_14_1, 7/8 to _2, 5 to _3 and 3/4 to _4. Rate 0
                                // adds net to P_13_6_1 and "zw." to P_13_7. "nie podlega" and "oo"
                                // add only to P_15, and "oo" also sets P_14_4 to 0.
                                switch (stawka)
                                {
                                    case "0":

                                        Wiersz.P_12 = "0";
                                        fa.P_13_6_1 = fa.P_13_6_1 + WartoscNetto;
                                        fa.P_13_6_1Specified = true;
                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "3":

                                        Wiersz.P_12 = "3";
                                        fa.P_14_4 = fa.P_14_4 + WartoscVAT;
                                        fa.P_13_4 = fa.P_13_4 + WartoscNetto;

                                        fa.P_13_4Specified = true;
                                        fa.P_14_4Specified = true;

                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "4":

                                        Wiersz.P_12 = "4";
                                        fa.P_14_4 = fa.P_14_4 + WartoscVAT;
                                        fa.P_13_4 = fa.P_13_4 + WartoscNetto;

                                        fa.P_13_4Specified = true;
                                        fa.P_14_4Specified = true;

                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "5":

                                        Wiersz.P_12 = "5";
                                        fa.P_14_3 = fa.P_14_3 + WartoscVAT;
                                        fa.P_13_3 = fa.P_13_3 + WartoscNetto;

                                        fa.P_13_3Specified = true;
                                        fa.P_14_3Specified = true;

                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "7":

                                        Wiersz.P_12 = "7";
                                        fa.P_14_2 = fa.P_14_2 + WartoscVAT;
                                        fa.P_13_2 = fa.P_13_2 + WartoscNetto;

                                        fa.P_13_2Specified = true;
                                        fa.P_14_2Specified = true;

                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "8":

                                        Wiersz.P_12 = "8";
                                        fa.P_14_2 = fa.P_14_2 + WartoscVAT;
                                        fa.P_14_2Specified = true;
                                        fa.P_13_2 = fa.P_13_2 + WartoscNetto;
                                        fa.P_13_2Specified = true;

                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "22":

                                        Wiersz.P_12 = "22";
                                        fa.P_14_1 = fa.P_14_1 + WartoscVAT;

                                        fa.P_13_1Specified = true;
                                        fa.P_14_1Specified = true;

                                        fa.P_13_1 = fa.P_13_1 + WartoscNetto;
                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "23":

                                        Wiersz.P_12 = "23";
                                        fa.P_13_1Specified = true;
                                        fa.P_14_1Specified = true;
                                        fa.P_14_1 = fa.P_14_1 + WartoscVAT;

                                        fa.P_13_1 = fa.P_13_1 + WartoscNetto;
                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "oo":

                                        Wiersz.P_12 = "oo";
                                        fa.P_14_4 = 0;
                                        fa.P_14_4Specified = true;
                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    case "zw.":

                                        Wiersz.P_12 = "zw";
                                        fa.P_13_7 = fa.P_13_7 + WartoscNetto;
                                        fa.P_13_7Specified = true;
                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;


                                    case "nie podlega":

                                        Wiersz.P_12 = "np";
                                        fa.P_15 = fa.P_15 + WartoscWiersza;

                                        break;

                                    default:

                                        KSeFHelpers.Log2("Brak symbolu stawki VAT");

                                        break;
                                }
                                // The amounts are reset before the next line, although each
                                // iteration recomputes them anyway.
                                WartoscNetto = 0;
                                WartoscWiersza = 0;
                                WartoscVAT = 0;

                        }

                                FAW[p] = Wiersz;

                    }
                        fa.FaWiersz = FAW;

                    faktura.Fa = fa;

                    // Stopka - dane firmy

                    if ((Adres[16] != null) | (Adres[17] != null) | (Adres[18] != null))
                    {
                        // Adres 16 to 18 hold KRS, REGON and BDO for the footer. Only entries that
                        // are not null are marked as specified.
                        FakturaStopka StopkaP = new FakturaStopka();

                        StopkaRejestry SR = new StopkaRejestry();

                        if (Adres[16] != null)
                        {
                            SR.KRS = Adres[16];
                            SR.KRSSpecified = true;
                        }

                        if (Adres[17] != null)
                        {
                            SR.REGON = Adres[17];
                            SR.REGONSpecified = true;
                        }

                        if (Adres[18] != null)
                        {
                            SR.BDO = Adres[18];
                            SR.BDOSpecified = true;

                        }

                        StopkaP.Rejestry = SR;

                        faktura.Stopka = StopkaP;
                    }

                    if ((Adres[19] != null) | (Adres[20] != null) | (Adres[21] != null))
                    {
                        // Adres 19 to 21 build a second footer, which replaces the first whenever
                        // any of them is set.
                        FakturaStopka StopkaP2 = new FakturaStopka();

                        StopkaRejestry SR2 = new StopkaRejestry();

                        if (Adres[19] != null)
                        {
                            SR2.KRS = Adres[19];
                            SR2.KRSSpecified = true;
                        }

                        if (Adres[20] != null)
                        {
                            SR2.REGON = Adres[20];
                            SR2.REGONSpecified = true;
                        }

                        if (Adres[21] != null)
                        {
                            SR2.BDO = Adres[21];
                            SR2.BDOSpecified = true;
                        }
                        StopkaP2.Rejestry = SR2;

                        faktura.Stopka = StopkaP2;
                    }

                }

                XmlWriterSettings settings;
                settings = new XmlWriterSettings();
                // UTF-8 without a byte-order mark. The writer is disposed at the end of the using
                // block, which flushes and closes the file.
                settings.Encoding = new UTF8Encoding(false);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Faktura));

                using (XmlWriter writer = XmlWriter.Create(@plikXml,settings))
                {
                    xmlSerializer.Serialize(writer, faktura);
                }

            }

            catch (OleDbException e)
            {
                KSeFHelpers.Log2(e.Message);
                KSeFHelpers.Log2(e.StackTrace);
                // Database, index and all other failures are logged the same way and reported as
                // -1. A partly written XML file may remain if serialization itself failed.
                return -1;
            }
            catch (System.IndexOutOfRangeException e)
            {
                KSeFHelpers.Log2(e.Message);
                KSeFHelpers.Log2(e.StackTrace);
                return -1;
            }
            catch (Exception ex)
            {
                KSeFHelpers.Log2("EX: " + ex.Message);
                KSeFHelpers.Log2("Lokalizacja: " + ex.StackTrace);
                return -1;
            }


            return 0;
        }
    }
}
