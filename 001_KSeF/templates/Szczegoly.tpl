<section class="section-data"><div class="line-basic"></div>
  <span class="section-data__header">Szczegóły</span>
  <div><span class="label-data-info--name">Data wystawienia: </span>DataW</div>
  <div><span class="label-data-info--name">Data dostawy lub wykonania usługi: </span>DataS</div>
  <div>FP</div>
</section>
