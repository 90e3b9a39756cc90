<!DOCTYPE html>
<html lang="pl">
<head>
<meta charset="utf-8">
<title>Urzędowe poświadczenie odbioru</title>
<style>
  body { font-family: "DejaVu Sans", Arial, sans-serif; font-size: 10px; color: #222; margin: 24px; }
  h1 { font-size: 16px; }
  table { width: 100%; border-collapse: collapse; margin-top: 12px; }
  th, td { border: 1px solid #bbb; padding: 3px 4px; }
  td { overflow-wrap: anywhere; }
  td:nth-child(2), td:nth-child(3) { white-space: nowrap; }
  th { background: #eee; }
</style>
</head>
<body>
<h1>Urzędowe poświadczenie odbioru dokumentu elektronicznego</h1>
<div>Podmiot przyjmujący: PodmiotP</div>
<div>Numer referencyjny sesji: NrRefSesji</div>
<div>Identyfikator kontekstu: TypK IdKontekstuU</div>
<div>Nazwa struktury logicznej: NSL</div>
<div>Kod formularza: KodForm</div>
<table>
<tr><th>Lp.</th><th>Numer KSeF dokumentu</th><th>Numer faktury</th><th>NIP sprzedawcy</th><th>Data wystawienia</th><th>Data przesłania</th><th>Data nadania numeru KSeF</th><th>Skrót dokumentu</th></tr>
