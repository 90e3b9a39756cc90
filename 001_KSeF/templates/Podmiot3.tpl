<section class="section-data"><div class="line-basic"></div>
  <span class="section-data__header">Podmiot Inny</span>
  <div><span class="label-data-info--name">NIPID: </span>NIPO</div>
  <div>NazwaO</div>
  <div>AdresO, Polska</div>
  <div><span class="label-data-info--name">Rola: </span>RolaO</div>
</section>
