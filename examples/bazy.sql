-- Sample rows for the host's Paradox tables (the database Bazy under the Jet/Paradox stand-in):
-- one VAT invoice, FV 1/12/2026, with lines at 23%, 8% and "zw.", paid by transfer in 14 days.
INSERT INTO odbiorca (ID, Firma, NIP, Ulica, Nr_posesji, Nr_lokalu, Kod_pocztowy, Miasto)
VALUES (1, 'Nabywca Przykładowy S.A.', '7740001454', 'ul. Długa', '2', '5', '31-001', 'Kraków');
INSERT INTO klient (ID, ID_ODBIORCA, ID_PLATNIK, KL_JST, KL_GV) VALUES (1, 1, NULL, FALSE, FALSE);
INSERT INTO magazyn (M_ID, M_Nazwa_towaru, M_Jm) VALUES (1, 'Usługa serwisowa', 'usł.'), (2, 'Książka', 'szt.'), (3, 'Szkolenie', 'godz.');
INSERT INTO dokument (ID, ID_odbiorca, Typ_dokumentu, Data_wystawienia, Data_sprzedazy, Nr_dokumentu, Termin_platnosci, Przelew, Zaplacono)
VALUES (1, 1, 2, '2026-12-01', '2026-11-30', 'FV 1/12/2026', '2026-12-15', TRUE, FALSE);
INSERT INTO sprzedaz (ID, ID_dokument, ID_towar, Info, Ilosc, Stawka_VAT, Cena_jednostkowa)
VALUES (1, 1, 1, '', 1, '23', 123.00), (2, 1, 2, '', 2, '8', 54.00), (3, 1, 3, '', 1, 'zw.', 200.00);
