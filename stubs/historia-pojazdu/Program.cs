// Stand-in for the government vehicle history site (moj.gov.pl, HistoriaPojazdu form), which cannot be
// had here. Built from BrowserForm's calls, not from the real site: the form with registrationNumber,
// VINNumber and firstRegistrationDate and an "nforms-button" that submits them; with all three filled
// a result page whose download-pdf-btn link downloads a PDF report holding the values, else the form
// again with an error. Served over HTTPS with a certificate made at start, on the address given by
// --urls (for example https://127.0.0.1:5443); a browser reaches it through
// --host-resolver-rules="MAP moj.gov.pl 127.0.0.1:5443" --ignore-certificate-errors.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = MakeCertificate()));
var app = builder.Build();

const string FormPath = "/nforms/engine/ng/index";
const string ReportPath = "/nforms/engine/ng/raport";

app.MapGet(FormPath, () => Page(Form("")));
app.MapPost(FormPath, async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string rej = form["registrationNumber"], vin = form["VINNumber"], date = form["firstRegistrationDate"];
    if (string.IsNullOrWhiteSpace(rej) || string.IsNullOrWhiteSpace(vin) || string.IsNullOrWhiteSpace(date))
        return Page(Form("<p class=\"error\">Uzupełnij wszystkie pola: numer rejestracyjny, VIN i datę pierwszej rejestracji.</p>"));
    string query = $"registrationNumber={Uri.EscapeDataString(rej)}&VINNumber={Uri.EscapeDataString(vin)}&firstRegistrationDate={Uri.EscapeDataString(date)}";
    return Page($"""
        <h1>Historia pojazdu</h1>
        <p>Numer rejestracyjny: <b id="rej">{Enc(rej)}</b></p>
        <p>VIN: <b id="vin">{Enc(vin)}</b></p>
        <p>Data pierwszej rejestracji: <b id="date">{Enc(date)}</b></p>
        <a class="download-pdf-btn nforms-default-text nforms-bold-text nforms-text-link" href="{ReportPath}?{query}">Pobierz raport PDF</a>
        """);
});
app.MapGet(ReportPath, (string registrationNumber, string VINNumber, string firstRegistrationDate) =>
    Results.File(Pdf("Raport historii pojazdu", "Numer rejestracyjny: " + registrationNumber, "VIN: " + VINNumber,
        "Data pierwszej rejestracji: " + firstRegistrationDate), "application/pdf", "raport-historia-pojazdu.pdf"));
app.Run();

static string Enc(string text) => WebUtility.HtmlEncode(text);

static string Form(string error) => $"""
    <h1>Sprawdź historię pojazdu</h1>
    {error}
    <form method="post">
      <label>Numer rejestracyjny <input type="text" id="registrationNumber" name="registrationNumber"></label><br>
      <label>Numer VIN <input type="text" id="VINNumber" name="VINNumber"></label><br>
      <label>Data pierwszej rejestracji <input type="text" id="firstRegistrationDate" name="firstRegistrationDate"></label><br>
      <button type="submit" class="nforms-button">Sprawdź historię pojazdu</button>
    </form>
    """;

static IResult Page(string body) =>
    Results.Content($"<!DOCTYPE html><html lang=\"pl\"><head><meta charset=\"utf-8\"><title>Historia pojazdu</title></head><body>{body}</body></html>",
        "text/html; charset=utf-8");

// A one-page PDF with one line of text each, in Helvetica (Latin-1 text).
static byte[] Pdf(params string[] lines)
{
    var text = new StringBuilder("BT /F1 12 Tf 50 780 Td 16 TL\n");
    foreach (string line in lines)
        text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
    text.Append("ET");
    string[] objects =
    {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        $"<< /Length {Encoding.Latin1.GetByteCount(text.ToString())} >>\nstream\n{text}\nendstream",
    };
    var pdf = new StringBuilder("%PDF-1.4\n");
    var offsets = new List<int>();
    foreach (var (body, i) in objects.Select((o, i) => (o, i)))
    {
        offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
        pdf.Append($"{i + 1} 0 obj\n{body}\nendobj\n");
    }
    int xref = Encoding.Latin1.GetByteCount(pdf.ToString());
    pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
    foreach (int offset in offsets)
        pdf.Append($"{offset:D10} 00000 n \n");
    pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
    return Encoding.Latin1.GetBytes(pdf.ToString());
}

static X509Certificate2 MakeCertificate()
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=moj.gov.pl", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("moj.gov.pl");
    names.AddIpAddress(IPAddress.Loopback);
    request.CertificateExtensions.Add(names.Build());
    using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
}
