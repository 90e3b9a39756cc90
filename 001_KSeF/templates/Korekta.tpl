<section class="section-data"><div class="line-basic"></div>
  <span class="section-data__header">Dane faktury korygowanej</span>
  <div><span class="label-data-info--name">Przyczyna korekty: </span>PKOREKTY</div>
  <div><span class="label-data-info--name">Typ skutku korekty: </span>TSKOREKTY</div>
  <div><span class="label-data-info--name">Data wystawienia faktury korygowanej: </span>DataW</div>
  <div><span class="label-data-info--name">Numer faktury korygowanej: </span>NRKOR</div>
  <div><span class="label-data-info--name">KSEF </span>NRKSeF</div>
</section>
