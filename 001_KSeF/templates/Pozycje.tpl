<section class="section-data"><div class="line-basic"></div>
  <span class="section-data__header">Pozycje</span>
  <table class="table-basic">
    <thead>
      <tr>
        <th width="5%">Lp.</th>
        <th>Nazwa towaru lub usługi</th>
        <th>Cena jedn. brutto/netto</th>
        <th>Ilość</th>
        <th>Miara</th>
        <th>Stawka podatku</th>
        <th>Wartość PLN</th>
      </tr>
    </thead>
    <tbody>
