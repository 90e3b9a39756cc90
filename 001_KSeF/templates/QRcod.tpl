<section class="section-data"><div class="line-basic"></div>
  <span class="section-data__header">Sprawdź, czy Twoja faktura znajduje się w KSeF</span>
  <img src="data:image/png;base64,qrBase64" alt="kod weryfikujący" width="160" height="160"/>
  <div>NRKSeF</div>
  <div><span class="label-data-info--name">Adres weryfikacji: </span>verificationUrl</div>
</section>
