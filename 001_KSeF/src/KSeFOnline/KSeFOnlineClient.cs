//----------------------
// Client of the KSeF API 2.0 (the calls 001_KSeF makes), in the style of the NSwag-generated code
// beside it: Newtonsoft.Json attributes, async methods that check their arguments and throw
// ApiException on a status they do not expect.
//----------------------

namespace KseF.KSeFOnline
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class Client
    {
        private string _baseUrl;
        private System.Net.Http.HttpClient _httpClient;
        private static readonly Newtonsoft.Json.JsonSerializerSettings _settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
            DateParseHandling = Newtonsoft.Json.DateParseHandling.DateTimeOffset,
        };

        public Client(string baseUrl, System.Net.Http.HttpClient httpClient)
        {
            BaseUrl = baseUrl;
            _httpClient = httpClient;
        }

        public string BaseUrl
        {
            get { return _baseUrl; }
            set
            {
                _baseUrl = value;
                if (!string.IsNullOrEmpty(_baseUrl) && !_baseUrl.EndsWith("/"))
                    _baseUrl += '/';
            }
        }

        /// <summary>Certyfikaty kluczy publicznych KSeF (szyfrowanie tokenu i klucza symetrycznego)</summary>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PublicKeyCertificate>> ApiV2SecurityPublicKeyCertificatesAsync()
        {
            return SendAsync<System.Collections.Generic.ICollection<PublicKeyCertificate>>("GET", "api/v2/security/public-key-certificates", null, null, 200);
        }

        /// <summary>Wygenerowanie wyzwania uwierzytelniającego</summary>
        public virtual System.Threading.Tasks.Task<AuthenticationChallengeResponse> ApiV2AuthChallengeAsync()
        {
            return SendAsync<AuthenticationChallengeResponse>("POST", "api/v2/auth/challenge", null, null, 200);
        }

        /// <summary>Uwierzytelnienie tokenem KSeF</summary>
        public virtual async System.Threading.Tasks.Task<AuthenticationInitResponse> ApiV2AuthKsefTokenAsync(InitTokenAuthenticationRequest body)
        {
            if (body == null)
                throw new System.ArgumentNullException("body");
            return await SendAsync<AuthenticationInitResponse>("POST", "api/v2/auth/ksef-token", Json(body), null, 202).ConfigureAwait(false);
        }

        /// <summary>Uwierzytelnienie podpisanym dokumentem XAdES</summary>
        public virtual async System.Threading.Tasks.Task<AuthenticationInitResponse> ApiV2AuthXadesSignatureAsync(bool verifyCertificateChain, string body)
        {
            if (string.IsNullOrEmpty(body))
                throw new System.ArgumentNullException("body");
            var content = new System.Net.Http.StringContent(body, System.Text.Encoding.UTF8, "application/xml");
            return await SendAsync<AuthenticationInitResponse>("POST", "api/v2/auth/xades-signature?verifyCertificateChain=" + (verifyCertificateChain ? "true" : "false"), content, null, 202).ConfigureAwait(false);
        }

        /// <summary>Status operacji uwierzytelnienia</summary>
        public virtual async System.Threading.Tasks.Task<AuthenticationOperationStatusResponse> ApiV2AuthAsync(string referenceNumber)
        {
            if (referenceNumber == null)
                throw new System.ArgumentNullException("referenceNumber");
            return await SendAsync<AuthenticationOperationStatusResponse>("GET", "api/v2/auth/" + Path(referenceNumber), null, null, 200).ConfigureAwait(false);
        }

        /// <summary>Pobranie tokenów dostępowych</summary>
        public virtual System.Threading.Tasks.Task<AuthenticationTokensResponse> ApiV2AuthTokenRedeemAsync()
        {
            return SendAsync<AuthenticationTokensResponse>("POST", "api/v2/auth/token/redeem", null, null, 200);
        }

        /// <summary>Odświeżenie tokenu dostępowego</summary>
        public virtual System.Threading.Tasks.Task<AuthenticationTokenRefreshResponse> ApiV2AuthTokenRefreshAsync()
        {
            return SendAsync<AuthenticationTokenRefreshResponse>("POST", "api/v2/auth/token/refresh", null, null, 200);
        }

        /// <summary>Otwarcie sesji interaktywnej</summary>
        public virtual async System.Threading.Tasks.Task<OpenOnlineSessionResponse> ApiV2SessionsOnlineAsync(OpenOnlineSessionRequest body)
        {
            if (body == null)
                throw new System.ArgumentNullException("body");
            return await SendAsync<OpenOnlineSessionResponse>("POST", "api/v2/sessions/online", Json(body), null, 201).ConfigureAwait(false);
        }

        /// <summary>Wysłanie faktury w sesji interaktywnej</summary>
        public virtual async System.Threading.Tasks.Task<SendInvoiceResponse> ApiV2SessionsOnlineInvoicesAsync(string referenceNumber, SendInvoiceRequest body)
        {
            if (referenceNumber == null)
                throw new System.ArgumentNullException("referenceNumber");
            if (body == null)
                throw new System.ArgumentNullException("body");
            return await SendAsync<SendInvoiceResponse>("POST", "api/v2/sessions/online/" + Path(referenceNumber) + "/invoices", Json(body), null, 202).ConfigureAwait(false);
        }

        /// <summary>Zamknięcie sesji interaktywnej</summary>
        public virtual async System.Threading.Tasks.Task ApiV2SessionsOnlineCloseAsync(string referenceNumber)
        {
            if (referenceNumber == null)
                throw new System.ArgumentNullException("referenceNumber");
            await SendAsync<object>("POST", "api/v2/sessions/online/" + Path(referenceNumber) + "/close", null, null, 204).ConfigureAwait(false);
        }

        /// <summary>Status faktury z sesji</summary>
        public virtual async System.Threading.Tasks.Task<SessionInvoiceStatusResponse> ApiV2SessionsInvoicesGetAsync(string referenceNumber, string invoiceReferenceNumber)
        {
            if (referenceNumber == null)
                throw new System.ArgumentNullException("referenceNumber");
            if (invoiceReferenceNumber == null)
                throw new System.ArgumentNullException("invoiceReferenceNumber");
            return await SendAsync<SessionInvoiceStatusResponse>("GET", "api/v2/sessions/" + Path(referenceNumber) + "/invoices/" + Path(invoiceReferenceNumber), null, null, 200).ConfigureAwait(false);
        }

        /// <summary>UPO faktury z sesji po numerze KSeF; zapisuje XML do pliku i go zwraca</summary>
        public virtual async System.Threading.Tasks.Task<string> ApiV2SessionsInvoicesKsefUpoAsync(string referenceNumber, string ksefNumber, string file)
        {
            if (referenceNumber == null)
                throw new System.ArgumentNullException("referenceNumber");
            if (ksefNumber == null)
                throw new System.ArgumentNullException("ksefNumber");
            if (string.IsNullOrEmpty(file))
                throw new System.ArgumentNullException("file");
            return await SendAsync<string>("GET", "api/v2/sessions/" + Path(referenceNumber) + "/invoices/ksef/" + Path(ksefNumber) + "/upo", null, file, 200).ConfigureAwait(false);
        }

        /// <summary>Pobranie faktury po numerze KSeF; zapisuje XML do pliku i go zwraca</summary>
        public virtual async System.Threading.Tasks.Task<string> ApiV2InvoicesKsefAsync(string ksefNumber, string file)
        {
            if (ksefNumber == null)
                throw new System.ArgumentNullException("ksefNumber");
            if (string.IsNullOrEmpty(file))
                throw new System.ArgumentNullException("file");
            return await SendAsync<string>("GET", "api/v2/invoices/ksef/" + Path(ksefNumber), null, file, 200).ConfigureAwait(false);
        }

        /// <summary>Wyszukiwanie metadanych faktur</summary>
        public virtual async System.Threading.Tasks.Task<QueryInvoicesMetadataResponse> ApiV2InvoicesQueryMetadataAsync(int pageOffset, int pageSize, InvoiceQueryFilters body)
        {
            if (body == null)
                throw new System.ArgumentNullException("body");
            string url = "api/v2/invoices/query/metadata?pageOffset=" + pageOffset + "&pageSize=" + pageSize;
            return await SendAsync<QueryInvoicesMetadataResponse>("POST", url, Json(body), null, 200).ConfigureAwait(false);
        }

        private static string Path(string value)
        {
            return System.Uri.EscapeDataString(value);
        }

        private static System.Net.Http.HttpContent Json(object body)
        {
            return new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body, _settings), System.Text.Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Sends one request; on the expected status returns the answer read as T (a string answer
        /// is written to file when one is given), otherwise throws ApiException.
        /// </summary>
        private async System.Threading.Tasks.Task<T> SendAsync<T>(string method, string url, System.Net.Http.HttpContent content, string file, int expectedStatus)
        {
            using (var request = new System.Net.Http.HttpRequestMessage(new System.Net.Http.HttpMethod(method), new System.Uri(BaseUrl + url, System.UriKind.RelativeOrAbsolute)))
            {
                request.Content = content;
                request.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse(typeof(T) == typeof(string) ? "application/xml" : "application/json"));
                System.Net.Http.HttpResponseMessage response;
                try
                {
                    response = await _httpClient.SendAsync(request).ConfigureAwait(false);
                }
                catch (System.Net.Http.HttpRequestException ex)
                {
                    throw new ApiException("Brak połączenia z KSeF: " + ex.Message, 0, null, null, ex);
                }
                using (response)
                {
                    string text = response.Content == null ? "" : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    int status = (int)response.StatusCode;
                    if (status != expectedStatus)
                        throw new ApiException("The HTTP status code of the response was not expected (" + status + ").", status, text, null, null);
                    if (typeof(T) == typeof(string))
                    {
                        if (file != null)
                            System.IO.File.WriteAllText(file, text);
                        return (T)(object)text;
                    }
                    if (typeof(T) == typeof(object))
                        return default(T);
                    try
                    {
                        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(text, _settings);
                    }
                    catch (Newtonsoft.Json.JsonException ex)
                    {
                        throw new ApiException("Could not deserialize the response body string as " + typeof(T).FullName + ".", status, text, null, ex);
                    }
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class ApiException : System.Exception
    {
        public int StatusCode { get; private set; }

        public string Response { get; private set; }

        public System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> Headers { get; private set; }

        public ApiException(string message, int statusCode, string response, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> headers, System.Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + ((response == null) ? "(null)" : response.Substring(0, response.Length >= 512 ? 512 : response.Length)), innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }

        public override string ToString()
        {
            return string.Format("HTTP Response: \n\n{0}\n\n{1}", Response, base.ToString());
        }
    }
}
