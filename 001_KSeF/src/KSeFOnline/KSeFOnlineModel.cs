//----------------------
// Request and response types of the KSeF API 2.0 calls that 001_KSeF makes, and the types that
// KSeFOnlineAkwizycja.cs refers to, in the style of the NJsonSchema-generated code beside them.
//----------------------

namespace KseF.KSeFOnline
{
    using System = global::System;

    /// <summary>Certyfikat klucza publicznego KSeF</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class PublicKeyCertificate
    {
        [global::Newtonsoft.Json.JsonProperty("certificate", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Certificate { get; set; }

        [global::Newtonsoft.Json.JsonProperty("validFrom", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset ValidFrom { get; set; }

        [global::Newtonsoft.Json.JsonProperty("validTo", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset ValidTo { get; set; }

        [global::Newtonsoft.Json.JsonProperty("usage", Required = global::Newtonsoft.Json.Required.DisallowNull, ItemConverterType = typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        public System.Collections.Generic.ICollection<PublicKeyCertificateUsage> Usage { get; set; } = new System.Collections.ObjectModel.Collection<PublicKeyCertificateUsage>();
    }

    /// <summary>Przeznaczenie certyfikatu</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public enum PublicKeyCertificateUsage
    {
        [System.Runtime.Serialization.EnumMember(Value = @"KsefTokenEncryption")]
        KsefTokenEncryption = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"SymmetricKeyEncryption")]
        SymmetricKeyEncryption = 1,
    }

    /// <summary>Wyzwanie uwierzytelniające</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthenticationChallengeResponse
    {
        [global::Newtonsoft.Json.JsonProperty("challenge", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Challenge { get; set; }

        [global::Newtonsoft.Json.JsonProperty("timestamp", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset Timestamp { get; set; }
    }

    /// <summary>Typ identyfikatora kontekstu</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public enum AuthenticationContextIdentifierType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Nip")]
        Nip = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"InternalId")]
        InternalId = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"NipVatUe")]
        NipVatUe = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"PeppolId")]
        PeppolId = 3,
    }

    /// <summary>Identyfikator kontekstu uwierzytelnienia</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthenticationContextIdentifier
    {
        [global::Newtonsoft.Json.JsonProperty("type", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        public AuthenticationContextIdentifierType Type { get; set; }

        [global::Newtonsoft.Json.JsonProperty("value", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Value { get; set; }
    }

    /// <summary>Polityka autoryzacji żądania</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthorizationPolicy
    {
    }

    /// <summary>Żądanie uwierzytelnienia tokenem KSeF</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class InitTokenAuthenticationRequest
    {
        [global::Newtonsoft.Json.JsonProperty("challenge", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Challenge { get; set; }

        [global::Newtonsoft.Json.JsonProperty("contextIdentifier", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public AuthenticationContextIdentifier ContextIdentifier { get; set; } = new AuthenticationContextIdentifier();

        [global::Newtonsoft.Json.JsonProperty("encryptedToken", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string EncryptedToken { get; set; }

        [global::Newtonsoft.Json.JsonProperty("authorizationPolicy", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public AuthorizationPolicy AuthorizationPolicy { get; set; }
    }

    /// <summary>Token i jego ważność</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class TokenInfo
    {
        [global::Newtonsoft.Json.JsonProperty("token", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Token { get; set; }

        [global::Newtonsoft.Json.JsonProperty("validUntil", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset ValidUntil { get; set; }
    }

    /// <summary>Rozpoczęta operacja uwierzytelnienia</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthenticationInitResponse
    {
        [global::Newtonsoft.Json.JsonProperty("referenceNumber", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string ReferenceNumber { get; set; }

        [global::Newtonsoft.Json.JsonProperty("authenticationToken", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public TokenInfo AuthenticationToken { get; set; } = new TokenInfo();
    }

    /// <summary>Status operacji</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class StatusInfo
    {
        [global::Newtonsoft.Json.JsonProperty("code", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public int Code { get; set; }

        [global::Newtonsoft.Json.JsonProperty("description", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Description { get; set; }

        [global::Newtonsoft.Json.JsonProperty("details", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<string> Details { get; set; }
    }

    /// <summary>Status operacji uwierzytelnienia</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthenticationOperationStatusResponse
    {
        [global::Newtonsoft.Json.JsonProperty("startDate", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset StartDate { get; set; }

        [global::Newtonsoft.Json.JsonProperty("authenticationMethod", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AuthenticationMethod { get; set; }

        [global::Newtonsoft.Json.JsonProperty("status", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public StatusInfo Status { get; set; } = new StatusInfo();
    }

    /// <summary>Tokeny dostępowy i odświeżający</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthenticationTokensResponse
    {
        [global::Newtonsoft.Json.JsonProperty("accessToken", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public TokenInfo AccessToken { get; set; } = new TokenInfo();

        [global::Newtonsoft.Json.JsonProperty("refreshToken", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public TokenInfo RefreshToken { get; set; } = new TokenInfo();
    }

    /// <summary>Odświeżony token dostępowy</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthenticationTokenRefreshResponse
    {
        [global::Newtonsoft.Json.JsonProperty("accessToken", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public TokenInfo AccessToken { get; set; } = new TokenInfo();
    }

    /// <summary>Kod formularza</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class FormCode
    {
        [global::Newtonsoft.Json.JsonProperty("systemCode", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string SystemCode { get; set; }

        [global::Newtonsoft.Json.JsonProperty("schemaVersion", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string SchemaVersion { get; set; }

        [global::Newtonsoft.Json.JsonProperty("value", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Value { get; set; }
    }

    /// <summary>Zaszyfrowany klucz symetryczny i wektor inicjujący</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class EncryptionInfo
    {
        [global::Newtonsoft.Json.JsonProperty("encryptedSymmetricKey", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string EncryptedSymmetricKey { get; set; }

        [global::Newtonsoft.Json.JsonProperty("initializationVector", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string InitializationVector { get; set; }
    }

    /// <summary>Otwarcie sesji interaktywnej</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class OpenOnlineSessionRequest
    {
        [global::Newtonsoft.Json.JsonProperty("formCode", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public FormCode FormCode { get; set; } = new FormCode();

        [global::Newtonsoft.Json.JsonProperty("encryption", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public EncryptionInfo Encryption { get; set; } = new EncryptionInfo();
    }

    /// <summary>Otwarta sesja interaktywna</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class OpenOnlineSessionResponse
    {
        [global::Newtonsoft.Json.JsonProperty("referenceNumber", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string ReferenceNumber { get; set; }

        [global::Newtonsoft.Json.JsonProperty("validUntil", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset ValidUntil { get; set; }
    }

    /// <summary>Zaszyfrowana faktura</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class SendInvoiceRequest
    {
        [global::Newtonsoft.Json.JsonProperty("invoiceHash", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string InvoiceHash { get; set; }

        [global::Newtonsoft.Json.JsonProperty("invoiceSize", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public long InvoiceSize { get; set; }

        [global::Newtonsoft.Json.JsonProperty("encryptedInvoiceHash", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string EncryptedInvoiceHash { get; set; }

        [global::Newtonsoft.Json.JsonProperty("encryptedInvoiceSize", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public long EncryptedInvoiceSize { get; set; }

        [global::Newtonsoft.Json.JsonProperty("encryptedInvoiceContent", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string EncryptedInvoiceContent { get; set; }

        [global::Newtonsoft.Json.JsonProperty("offlineMode", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public bool OfflineMode { get; set; }
    }

    /// <summary>Przyjęta faktura</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class SendInvoiceResponse
    {
        [global::Newtonsoft.Json.JsonProperty("referenceNumber", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string ReferenceNumber { get; set; }
    }

    /// <summary>Status faktury w sesji</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class SessionInvoiceStatusResponse
    {
        [global::Newtonsoft.Json.JsonProperty("ordinalNumber", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public int OrdinalNumber { get; set; }

        [global::Newtonsoft.Json.JsonProperty("invoiceNumber", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceNumber { get; set; }

        [global::Newtonsoft.Json.JsonProperty("ksefNumber", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string KsefNumber { get; set; }

        [global::Newtonsoft.Json.JsonProperty("referenceNumber", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string ReferenceNumber { get; set; }

        [global::Newtonsoft.Json.JsonProperty("invoiceHash", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string InvoiceHash { get; set; }

        [global::Newtonsoft.Json.JsonProperty("acquisitionDate", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? AcquisitionDate { get; set; }

        [global::Newtonsoft.Json.JsonProperty("status", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public StatusInfo Status { get; set; } = new StatusInfo();
    }

    /// <summary>Filtry wyszukiwania faktur</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class InvoiceQueryFilters
    {
        [global::Newtonsoft.Json.JsonProperty("subjectType", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        public InvoiceQuerySubjectType SubjectType { get; set; }

        [global::Newtonsoft.Json.JsonProperty("dateRange", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public InvoiceQueryDateRange DateRange { get; set; } = new InvoiceQueryDateRange();
    }

    /// <summary>Strona metadanych faktur</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class QueryInvoicesMetadataResponse
    {
        [global::Newtonsoft.Json.JsonProperty("hasMore", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public bool HasMore { get; set; }

        [global::Newtonsoft.Json.JsonProperty("isTruncated", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public bool IsTruncated { get; set; }

        [global::Newtonsoft.Json.JsonProperty("invoices", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public InvoiceMetadata[] Invoices { get; set; } = new InvoiceMetadata[0];
    }

    /// <summary>Tryb wystawienia faktury</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public enum InvoicingMode
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Online")]
        Online = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Offline")]
        Offline = 1,
    }

    /// <summary>Rodzaj faktury</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public enum InvoiceType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Vat")]
        Vat = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Zal")]
        Zal = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Kor")]
        Kor = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Roz")]
        Roz = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"Upr")]
        Upr = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"KorZal")]
        KorZal = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"KorRoz")]
        KorRoz = 6,
    }

    /// <summary>Rodzaj daty w filtrze</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public enum InvoiceQueryDateType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Issue")]
        Issue = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Invoicing")]
        Invoicing = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"PermanentStorage")]
        PermanentStorage = 2,
    }

    /// <summary>Rola podmiotu w filtrze</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public enum InvoiceQuerySubjectType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Subject1")]
        Subject1 = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Subject2")]
        Subject2 = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Subject3")]
        Subject3 = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"SubjectAuthorized")]
        SubjectAuthorized = 3,
    }

    /// <summary>Sprzedawca</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class InvoiceMetadataSeller
    {
    }

    /// <summary>Nabywca</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class InvoiceMetadataBuyer
    {
    }

    /// <summary>Podmiot trzeci</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class InvoiceMetadataThirdSubject
    {
    }

    /// <summary>Podmiot upoważniony</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class InvoiceMetadataAuthorizedSubject
    {
    }

    /// <summary>Pozycja listy uwierzytelnień</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial class AuthenticationListItem
    {
    }

    /// <summary>Data bez czasu (yyyy-MM-dd)</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public class DateFormatConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public DateFormatConverter()
        {
            DateTimeFormat = "yyyy-MM-dd";
        }
    }
}
