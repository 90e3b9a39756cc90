<section class="section-data"><div class="line-basic"></div>
<div class="parties">
  <div>
    <span class="section-data__header">Sprzedawca</span>
    <div><span class="label-data-info--name">NIP: </span>NIPS</div>
    <div>NazwaS</div>
    <div>AdresS</div>
    <div><span class="label-data-info--name">Tel.: </span>TELS</div>
  </div>
  <div>
    <span class="section-data__header">Nabywca</span>
    <div><span class="label-data-info--name">NIP#N: </span>NIPN</div>
    <div>NazwaN</div>
    <div>AdresN, Polska</div>
    <div><span class="label-data-info--name">Tel.: </span>TELN</div>
    <div><br/>JST/GV</div>
  </div>
</div>
</section>
