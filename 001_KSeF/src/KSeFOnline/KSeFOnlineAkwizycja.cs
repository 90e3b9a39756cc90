/*
 * Declares Newtonsoft.Json data shapes for invoice metadata, a query date range, and a list of
 * authentication entries with a continuation token. The types hold no logic; their attributes
 * alone decide how each property is read and written. A key marked Required.DisallowNull may be
 * missing from incoming JSON, but a JSON null for it throws JsonSerializationException.
 * Required.Default with NullValueHandling.Ignore marks optional keys that are dropped from output
 * when null. Enums travel as their names via StringEnumConverter. In InvoiceMetadata only
 * IssueDate passes through DateFormatConverter, and the other dates use the serializer's default
 * handling. Seller, Buyer and FormCode start as new instances, so a missing key leaves an empty
 * object, not null.
 */
namespace KseF.KSeFOnline {
    using System = global::System;



    /// <summary>Metadane faktury</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public class InvoiceMetadata {
        /// <summary>Numer KSeF faktury</summary>
        [global::Newtonsoft.Json.JsonProperty("ksefNumber", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string KsefNumber { get; set; }
    
        ///<summary>Numer nadany fakturze przez wystawcę</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("invoiceNumber", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string InvoiceNumber { get; set; }
    
        ///<summary>Data wystawienia faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("issueDate", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::Newtonsoft.Json.JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset IssueDate { get; set; }
    
        ///<summary>Data przyjęcia faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("invoicingDate", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset InvoicingDate { get; set; }
    
        /// <summary>Data nabycia faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("acquisitionDate", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset AcquisitionDate { get; set; }
    
        /// <summary>Data trwałego zapisania faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("permanentStorageDate", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public System.DateTimeOffset PermanentStorageDate { get; set; }
    
        ///<summary>Kwota netto</summary>
        [global::Newtonsoft.Json.JsonProperty("netAmount", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public double NetAmount { get; set; }
    
        ///<summary>Kwota brutto</summary>
        [global::Newtonsoft.Json.JsonProperty("grossAmount", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public double GrossAmount { get; set; }
    
        /// <summary>Kwota podatku VAT</summary>
        [global::Newtonsoft.Json.JsonProperty("vatAmount", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public double VatAmount { get; set; }
    
        /// <summary>Waluta faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("currency", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string Currency { get; set; }
    
        /// <summary>Tryb wystawienia faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("invoicingMode", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        public InvoicingMode InvoicingMode { get; set; }
    
        /// <summary>Rodzaj faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("invoiceType", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        public InvoiceType InvoiceType { get; set; }
    
        /// <summary>Oznaczenie samofakturowania</summary>
        [global::Newtonsoft.Json.JsonProperty("isSelfInvoicing", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public bool IsSelfInvoicing { get; set; }
    
        /// <summary>Oznaczenie faktury z załącznikiem</summary>
        [global::Newtonsoft.Json.JsonProperty("hasAttachment", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public bool HasAttachment { get; set; }
    
        /// <summary>Skrót faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("invoiceHash", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public string InvoiceHash { get; set; }
    
        /// <summary>Skrót faktury korygowanej</summary>
        [global::Newtonsoft.Json.JsonProperty("hashOfCorrectedInvoice", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string HashOfCorrectedInvoice { get; set; }
    
        /// <summary>Lista podmiotów trzecich związanych z fakturą</summary>
        [global::Newtonsoft.Json.JsonProperty("thirdSubjects", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<InvoiceMetadataThirdSubject> ThirdSubjects { get; set; }
    
        /// <summary>Podmiot upoważniony</summary>
        [global::Newtonsoft.Json.JsonProperty("authorizedSubject", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public InvoiceMetadataAuthorizedSubject AuthorizedSubject { get; set; }
    
        /// <summary>Dane sprzedawcy</summary>
        [global::Newtonsoft.Json.JsonProperty("seller", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::System.ComponentModel.DataAnnotations.Required]
        public InvoiceMetadataSeller Seller { get; set; } = new InvoiceMetadataSeller();
    
        /// <summary>Dane nabywcy</summary>
        [global::System.ComponentModel.DataAnnotations.Required]
        [global::Newtonsoft.Json.JsonProperty("buyer", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public InvoiceMetadataBuyer Buyer { get; set; } = new InvoiceMetadataBuyer();
    
        /// <summary>Kod formularza faktury</summary>
        [global::System.ComponentModel.DataAnnotations.Required]
        [global::Newtonsoft.Json.JsonProperty("formCode", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        public FormCode FormCode { get; set; } = new FormCode();
    
    
    }

    /// <summary>
    /// Holds the date window of an invoice query: DateType selects which invoice date is filtered,
    /// From is the lower bound and To the upper one. To is nullable and is left out of the JSON
    /// when null, so a range with only From set is sent without a "to" key.
    /// RestrictToPermanentStorageHwmDate is a plain bool, so NullValueHandling.Ignore never applies
    /// to it and it is written as false even when untouched. The DataAnnotations Required on
    /// DateType and From can never fail, since value types are never null. An unset From serializes
    /// as DateTimeOffset.MinValue.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public class InvoiceQueryDateRange {
        ///<summary>Typ daty, który jest przedmiotem filtrowania zwracanych faktur</summary>
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [global::Newtonsoft.Json.JsonProperty("dateType", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        public InvoiceQueryDateType DateType { get; set; }
    
        ///<summary>Data inicjująca zakres jako granica dolna</summary>
        [global::Newtonsoft.Json.JsonProperty("from", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset From { get; set; }
    
        /// <summary>Data domykająca zakres jako granica górna</summary>
        [global::Newtonsoft.Json.JsonProperty("to", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? To { get; set; }
    
        /// <summary>Ograniczenie filtrowania do daty PermanentStorageHwmDate</summary>
        [global::Newtonsoft.Json.JsonProperty("restrictToPermanentStorageHwmDate", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool RestrictToPermanentStorageHwmDate { get; set; } = false;
    
    
    }

    /// <summary>
    /// Carries a collection of AuthenticationListItem entries together with an optional
    /// continuationToken string, as read from or written to JSON. Nothing here links the two
    /// values; the class only holds what the serializer or the caller sets.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v12.0.0.0))")]
    public class AuthenticationListResponse {
        /// <summary>
        /// Required.Default makes the key optional, so a response without it leaves
        /// ContinuationToken null, and NullValueHandling.Ignore drops a null token from output. An
        /// empty string is not null, so it is still written as "".
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("continuationToken", Required = global::Newtonsoft.Json.Required.Default, NullValueHandling = global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ContinuationToken { get; set; }
    
        /// <summary>
        /// Starts as an empty Collection, so a JSON object with no "items" key yields zero entries
        /// rather than null. An explicit "items": null throws JsonSerializationException under
        /// DisallowNull. The DataAnnotations Required attribute makes a validator reject Items set
        /// to null in code, though an empty collection passes it.
        /// </summary>
        [global::Newtonsoft.Json.JsonProperty("items", Required = global::Newtonsoft.Json.Required.DisallowNull)]
        [global::System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<AuthenticationListItem> Items { get; set; } = new System.Collections.ObjectModel.Collection<AuthenticationListItem>();
    
    
    }
}
