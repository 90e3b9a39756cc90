-- Part of the Jet/Paradox stand-in (OleDb.cs): the six Paradox tables of the host's "Bazy" folder that
-- genFA3 reads, as MariaDB tables with the columns its SQL names.
CREATE TABLE dokument (
    ID INT PRIMARY KEY,
    ID_odbiorca INT,
    Typ_dokumentu INT NOT NULL DEFAULT 1,
    Data_wystawienia DATE,
    Data_sprzedazy DATE,
    Nr_dokumentu VARCHAR(40),
    ID_korygowanego INT,
    Czy_korygujaca BOOLEAN NOT NULL DEFAULT FALSE,
    Adnotacja VARCHAR(255),
    Termin_platnosci DATE,
    Karta_platnicza BOOLEAN NOT NULL DEFAULT FALSE,
    Gotowka BOOLEAN NOT NULL DEFAULT FALSE,
    Przelew BOOLEAN NOT NULL DEFAULT FALSE,
    Data_zaplaty DATE,
    Zaplacono BOOLEAN NOT NULL DEFAULT FALSE,
    D_NrKSeF VARCHAR(40),
    D_Aktualny BOOLEAN NOT NULL DEFAULT TRUE,
    Sprzedaz BOOLEAN NOT NULL DEFAULT TRUE
);

CREATE TABLE odbiorca (
    ID INT PRIMARY KEY,
    Firma VARCHAR(255),
    NIP VARCHAR(40),
    Ulica VARCHAR(100),
    Nr_posesji VARCHAR(20),
    Nr_lokalu VARCHAR(20),
    Kod_pocztowy VARCHAR(10),
    Miasto VARCHAR(100)
);

CREATE TABLE klient (
    ID INT PRIMARY KEY,
    ID_ODBIORCA INT,
    ID_PLATNIK INT,
    KL_JST BOOLEAN NOT NULL DEFAULT FALSE,
    KL_GV BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE platnik (
    ID INT PRIMARY KEY,
    NIP VARCHAR(40),
    Firma VARCHAR(255),
    Ulica VARCHAR(100),
    Nr_posesji VARCHAR(20),
    Nr_lokalu VARCHAR(20),
    Kod_pocztowy VARCHAR(10),
    Miasto VARCHAR(100),
    PL_Rola INT
);

CREATE TABLE magazyn (
    M_ID INT PRIMARY KEY,
    M_Nazwa_towaru VARCHAR(255),
    M_Jm VARCHAR(20)
);

CREATE TABLE sprzedaz (
    ID INT PRIMARY KEY,
    ID_dokument INT,
    ID_towar INT,
    Info VARCHAR(255),
    Ilosc DECIMAL(12,4),
    Stawka_VAT VARCHAR(20),
    Cena_jednostkowa DECIMAL(12,2),
    S_Aktualny BOOLEAN NOT NULL DEFAULT TRUE
);
