<!DOCTYPE html>
<html lang="pl">
<head>
<meta charset="utf-8">
<title>Faktura</title>
<style>
  body { font-family: "DejaVu Sans", Arial, sans-serif; font-size: 11px; color: #222; margin: 24px; }
  h1 { font-size: 18px; margin: 0 0 4px 0; }
  .section-data { margin: 10px 0; }
  .section-data__header { display: block; font-weight: bold; font-size: 13px; margin: 6px 0; }
  .line-basic { border-top: 1px solid #999; margin: 8px 0; }
  .table-basic, .table-basic1 { width: 100%; border-collapse: collapse; }
  .table-basic th, .table-basic td { border: 1px solid #bbb; padding: 3px 5px; }
  .table-basic th { background: #eee; }
  .table-basic1_th { text-align: left; font-weight: bold; padding: 3px 5px; }
  .table-basic1_td { text-align: left; padding: 3px 5px; }
  .text-right { text-align: right; }
  .total-line { text-align: right; font-size: 13px; margin: 8px 0; }
  .total-value { font-weight: bold; }
  .label-data-info--name { color: #555; }
  .parties { display: flex; gap: 24px; }
  .parties div { flex: 1; }
</style>
</head>
<body>
<section class="section-data">
  <h1>Faktura nr XX/YY</h1>
  <div>FARodzaj</div>
  <div><span class="label-data-info--name">Numer w Krajowym Systemie e-Faktur: </span>KSeFNr</div>
</section>
