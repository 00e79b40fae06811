-- The program's local database: the tables and stored procedures that Lib uses.
-- Run it into an empty database, batch by batch (sqlcmd -i Sema.sql, or split at the GO lines).
-- Receipt types (frFis.Tip): 1 sale, 2 production, 7 return (its lines have Miktar below zero),
-- 8 count or held; any other type is an invoice of goods bought. Payment type 3 (frOdeme.OdemeTipiId) is bonus.
-- Stock of a product: what invoices and production bring in, less what sales take out (returns give back),
-- over active lines of active receipts; counts and held receipts change nothing.

CREATE TABLE frKullanici (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Aktif bit NOT NULL DEFAULT 1,
    Ad nvarchar(100) NULL,
    Parola nvarchar(100) NULL,
    PrimYuzde int NOT NULL DEFAULT 0,
    LocalIp nvarchar(50) NULL,
    PcKullanici nvarchar(100) NULL,
    PcAdi nvarchar(100) NULL
)
GO
CREATE TABLE frYetki (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Ad nvarchar(100) NULL,
    KullaniciId int NOT NULL,
    Durum bit NOT NULL DEFAULT 0
)
GO
-- Exactly Id, Ad and Aktif: Liste.Kategori selects k.* grouped by these three.
CREATE TABLE frKategori (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Ad nvarchar(100) NULL,
    Aktif bit NOT NULL DEFAULT 1
)
GO
CREATE TABLE frUrun (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Aktif bit NOT NULL DEFAULT 1,
    Ad nvarchar(200) NULL,
    KategoriId int NOT NULL DEFAULT 0,
    Dokunmatik bit NOT NULL DEFAULT 0,
    Tartim bit NOT NULL DEFAULT 0,
    AlisFiyat decimal(18,3) NOT NULL DEFAULT 0,
    SatisFiyat decimal(18,3) NOT NULL DEFAULT 0,
    SatisFiyat2 decimal(18,3) NOT NULL DEFAULT 0,
    SatisFiyat3 decimal(18,3) NOT NULL DEFAULT 0,
    Barkod nvarchar(50) NULL,
    KdvOrani int NOT NULL DEFAULT 0,
    PluNo int NOT NULL DEFAULT 0,
    Minimal int NOT NULL DEFAULT 0
)
GO
CREATE TABLE frCari (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Aktif bit NOT NULL DEFAULT 1,
    Ad nvarchar(200) NULL,
    Tip int NOT NULL DEFAULT 0,
    Telefon nvarchar(50) NULL,
    Barkod nvarchar(50) NULL DEFAULT ''
)
GO
CREATE TABLE frFis (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Aktif bit NOT NULL DEFAULT 1,
    KullaniciId int NOT NULL DEFAULT 0,
    Tarih datetime NOT NULL DEFAULT (getdate()),
    CariId int NOT NULL DEFAULT 0,
    BonusCariId int NOT NULL DEFAULT 0,
    Tip int NOT NULL DEFAULT 1,
    Aciklama nvarchar(500) NULL,
    FaturaNo nvarchar(50) NULL,
    AlinanPara decimal(18,3) NOT NULL DEFAULT 0,
    SilinmeTarihi datetime NULL,
    SilinmeAciklama nvarchar(500) NULL
)
GO
CREATE TABLE frFisDetay (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Aktif bit NOT NULL DEFAULT 1,
    FisId int NOT NULL,
    UrunId int NOT NULL DEFAULT 0,
    Miktar decimal(18,3) NOT NULL DEFAULT 0,
    Fiyat decimal(18,3) NOT NULL DEFAULT 0,
    CariId int NOT NULL DEFAULT 0,
    KdvYuzde int NOT NULL DEFAULT 0,
    SaticiId int NOT NULL DEFAULT 0
)
GO
CREATE TABLE frOdeme (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Aktif bit NOT NULL DEFAULT 1,
    FisId int NOT NULL,
    Tutar decimal(18,3) NOT NULL DEFAULT 0,
    CariId int NOT NULL DEFAULT 0,
    OdemeTipiId int NOT NULL DEFAULT 1,
    Tarih datetime NOT NULL DEFAULT (getdate())
)
GO
CREATE TABLE frSatisLog (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UrunId int NOT NULL,
    KullaniciId int NOT NULL,
    Tarih datetime NULL,
    Aciklama nvarchar(500) NULL,
    EskiMiktar decimal(18,3) NOT NULL DEFAULT 0,
    YeniMiktar decimal(18,3) NOT NULL DEFAULT 0
)
GO

-- Products

CREATE PROCEDURE sp_AddUrun @Id int, @Ad nvarchar(200), @Aktif bit, @KategoriId int, @Dokunmatik bit, @Tartim bit,
    @AlisFiyat decimal(18,3), @SatisFiyat decimal(18,3), @SatisFiyat2 decimal(18,3), @SatisFiyat3 decimal(18,3),
    @Barkod nvarchar(50), @KdvOrani int, @PluNo int, @Minimal int
AS
BEGIN
    SET NOCOUNT ON
    UPDATE frUrun SET Ad = @Ad, Aktif = @Aktif, KategoriId = @KategoriId, Dokunmatik = @Dokunmatik, Tartim = @Tartim,
        AlisFiyat = @AlisFiyat, SatisFiyat = @SatisFiyat, SatisFiyat2 = @SatisFiyat2, SatisFiyat3 = @SatisFiyat3,
        Barkod = @Barkod, KdvOrani = @KdvOrani, PluNo = @PluNo, Minimal = @Minimal
    WHERE Id = @Id AND @Id > 0
    INSERT INTO frUrun (Aktif, Ad, KategoriId, Dokunmatik, Tartim, AlisFiyat, SatisFiyat, SatisFiyat2, SatisFiyat3, Barkod, KdvOrani, PluNo, Minimal)
    SELECT @Aktif, @Ad, @KategoriId, @Dokunmatik, @Tartim, @AlisFiyat, @SatisFiyat, @SatisFiyat2, @SatisFiyat3, @Barkod, @KdvOrani, @PluNo, @Minimal
    WHERE @Id <= 0
    SELECT CASE WHEN @Id > 0 THEN @Id ELSE SCOPE_IDENTITY() END AS Id
END
GO
CREATE PROCEDURE sp_UpdateUrunAlis @Id int, @AlisFiyat decimal(18,3), @KdvOran int
AS
BEGIN
    SET NOCOUNT ON
    UPDATE frUrun SET AlisFiyat = @AlisFiyat, KdvOrani = @KdvOran WHERE Id = @Id
    SELECT Id FROM frUrun WHERE Id = @Id
END
GO
CREATE PROCEDURE sp_SilUrun @UrunId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT Id FROM frUrun WHERE Id = @UrunId
    DELETE FROM frUrun WHERE Id = @UrunId
END
GO
CREATE PROCEDURE sp_UrunBul @Tip int, @Barkod nvarchar(50), @Ad nvarchar(200)
AS
BEGIN
    -- Tip 1 finds an active product by its barcode, any other Tip by its name.
    SET NOCOUNT ON
    SELECT u.*, isnull(k.Ad, '') AS Kategori
    FROM frUrun u LEFT JOIN frKategori k ON k.Id = u.KategoriId
    WHERE u.Aktif = 1 AND ((@Tip = 1 AND u.Barkod = @Barkod) OR (@Tip <> 1 AND u.Ad = @Ad))
END
GO
-- Each product with its stock (the rule at the top).
CREATE VIEW vwUrunStok AS
SELECT u.*, isnull((SELECT sum(CASE WHEN f.Tip IN (1, 7) THEN -fd.Miktar WHEN f.Tip = 8 THEN 0 ELSE fd.Miktar END)
        FROM frFisDetay fd INNER JOIN frFis f ON f.Id = fd.FisId
        WHERE fd.UrunId = u.Id AND fd.Aktif = 1 AND f.Aktif = 1), 0) AS Stok
FROM frUrun u
GO
CREATE PROCEDURE sp_ListStok @UrunId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM vwUrunStok WHERE Id = @UrunId
END
GO
CREATE PROCEDURE sp_ListUrun @Aktif int, @KategoriId int
AS
BEGIN
    -- KategoriId 0 lists every category.
    SET NOCOUNT ON
    SELECT u.*, isnull(k.Ad, '') AS Kategori
    FROM frUrun u LEFT JOIN frKategori k ON k.Id = u.KategoriId
    WHERE u.Aktif = @Aktif AND (@KategoriId = 0 OR u.KategoriId = @KategoriId)
    ORDER BY u.Ad
END
GO
CREATE PROCEDURE sp_UrunStok @SadeceStoklular bit
AS
BEGIN
    SET NOCOUNT ON
    SELECT s.*, isnull(k.Ad, '') AS Kategori, s.Stok * s.AlisFiyat AS AlisToplam, s.Stok * s.SatisFiyat AS SatisToplam
    FROM vwUrunStok s LEFT JOIN frKategori k ON k.Id = s.KategoriId
    WHERE s.Aktif = 1 AND (@SadeceStoklular = 0 OR s.Stok > 0)
    ORDER BY s.Ad
END
GO
CREATE PROCEDURE sp_ListMinial
AS
BEGIN
    -- Products whose stock fell below their Minimal; Siparis is what brings them back to it.
    SET NOCOUNT ON
    SELECT s.*, s.Minimal - s.Stok AS Siparis
    FROM vwUrunStok s WHERE s.Aktif = 1 AND s.Minimal > 0 AND s.Stok < s.Minimal
    ORDER BY s.Ad
END
GO
CREATE PROCEDURE sp_ListUrunButon @KategoriId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM frUrun WHERE Aktif = 1 AND Dokunmatik = 1 AND KategoriId = @KategoriId ORDER BY Ad
END
GO
CREATE PROCEDURE sp_KategoriBul @Ad nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM frKategori WHERE Ad = @Ad
END
GO

-- Receipts, lines and payments

CREATE PROCEDURE sp_AddFis @Aktif bit, @KullaniciId int, @CariId int, @BonusCariId int, @Tip int,
    @Aciklama nvarchar(500), @FaturaNo nvarchar(50), @AlinanPara decimal(18,3)
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO frFis (Aktif, KullaniciId, Tarih, CariId, BonusCariId, Tip, Aciklama, FaturaNo, AlinanPara)
    VALUES (@Aktif, @KullaniciId, getdate(), @CariId, @BonusCariId, @Tip, @Aciklama, @FaturaNo, @AlinanPara)
    SELECT SCOPE_IDENTITY() AS Id
END
GO
CREATE PROCEDURE sp_AddFisDetay @Aktif bit, @FisId int, @UrunId int, @Fiyat decimal(18,3), @Miktar decimal(18,3),
    @CariId int, @KdvYuzde int, @SaticiId int
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO frFisDetay (Aktif, FisId, UrunId, Fiyat, Miktar, CariId, KdvYuzde, SaticiId)
    VALUES (@Aktif, @FisId, @UrunId, @Fiyat, @Miktar, @CariId, @KdvYuzde, @SaticiId)
    SELECT SCOPE_IDENTITY() AS Id
END
GO
CREATE PROCEDURE sp_SilFis @Id int
AS
BEGIN
    -- Deletes the receipt with its lines and payments (Sil.FisPasif only marks them inactive).
    SET NOCOUNT ON
    SELECT Id FROM frFis WHERE Id = @Id
    DELETE FROM frOdeme WHERE FisId = @Id
    DELETE FROM frFisDetay WHERE FisId = @Id
    DELETE FROM frFis WHERE Id = @Id
END
GO
-- Each receipt with its total and the names of its customer and user.
CREATE VIEW vwFis AS
SELECT f.*,
    (SELECT sum(Miktar * Fiyat) FROM frFisDetay WHERE FisId = f.Id) AS Tutar,
    (SELECT Ad FROM frCari WHERE Id = f.CariId) AS Cari,
    (SELECT Ad FROM frKullanici WHERE Id = f.KullaniciId) AS Kullanici
FROM frFis f
GO
CREATE PROCEDURE sp_ListFis @Tarihli bit, @BasTarih datetime, @BitTarih datetime
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM vwFis
    WHERE Tip = 1 AND Aktif = 1 AND (@Tarihli = 0 OR (Tarih >= @BasTarih AND Tarih <= @BitTarih))
    ORDER BY Tarih DESC
END
GO
CREATE PROCEDURE sp_ListUretim
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM vwFis WHERE Tip = 2 AND Aktif = 1 ORDER BY Tarih DESC
END
GO
CREATE PROCEDURE sp_ListFatura
AS
BEGIN
    -- Invoices are the active receipts that carry an invoice number.
    SET NOCOUNT ON
    SELECT * FROM vwFis WHERE Aktif = 1 AND isnull(FaturaNo, '') <> '' ORDER BY Tarih DESC
END
GO
CREATE PROCEDURE sp_ListFisDetay @FisId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT fd.*, u.Ad AS UrunAd, fd.Miktar * fd.Fiyat AS Tutar,
        (SELECT Ad FROM frKullanici WHERE Id = fd.SaticiId) AS Satici
    FROM frFisDetay fd LEFT JOIN frUrun u ON u.Id = fd.UrunId
    WHERE fd.FisId = @FisId
    ORDER BY fd.Id
END
GO
CREATE PROCEDURE sp_ListOdeme
AS
BEGIN
    SET NOCOUNT ON
    SELECT o.*, f.Tip, f.BonusCariId
    FROM frOdeme o INNER JOIN frFis f ON f.Id = o.FisId
    WHERE o.Aktif = 1
    ORDER BY o.Id DESC
END
GO

-- Customers

CREATE PROCEDURE sp_ListCari @CariId int
AS
BEGIN
    -- CariId 0 lists every active customer. Borc is what their receipts come to, Alacak what was paid on them.
    SET NOCOUNT ON
    SELECT T.*, T.Borc - T.Alacak AS Bakiye
    FROM (SELECT c.*,
            isnull((SELECT sum(fd.Miktar * fd.Fiyat) FROM frFisDetay fd INNER JOIN frFis f ON f.Id = fd.FisId
                WHERE f.CariId = c.Id AND f.Aktif = 1 AND fd.Aktif = 1), 0) AS Borc,
            isnull((SELECT sum(o.Tutar) FROM frOdeme o INNER JOIN frFis f ON f.Id = o.FisId
                WHERE f.CariId = c.Id AND f.Aktif = 1 AND o.Aktif = 1), 0) AS Alacak
          FROM frCari c WHERE c.Aktif = 1 AND (@CariId = 0 OR c.Id = @CariId)) T
    ORDER BY T.Ad
END
GO

-- Reports

CREATE PROCEDURE sp_EkstreCariFis @CariId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT T.*, T.Borc AS Tutar, T.Borc - T.Alacak AS Hesap
    FROM (SELECT f.*,
            isnull((SELECT sum(fd.Miktar * fd.Fiyat) FROM frFisDetay fd WHERE fd.FisId = f.Id AND fd.Aktif = 1), 0) AS Borc,
            isnull((SELECT sum(o.Tutar) FROM frOdeme o WHERE o.FisId = f.Id AND o.Aktif = 1), 0) AS Alacak
          FROM frFis f WHERE f.CariId = @CariId AND f.Aktif = 1) T
    ORDER BY T.Tarih
END
GO
CREATE PROCEDURE sp_EkstreCariUrun @CariId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT fd.*, u.Ad AS UrunAd, f.Tarih, f.Tip, f.FaturaNo, fd.Miktar * fd.Fiyat AS Tutar
    FROM frFisDetay fd INNER JOIN frFis f ON f.Id = fd.FisId LEFT JOIN frUrun u ON u.Id = fd.UrunId
    WHERE f.CariId = @CariId AND f.Aktif = 1 AND fd.Aktif = 1
    ORDER BY f.Tarih, fd.Id
END
GO
CREATE PROCEDURE sp_ListKasa @BasTarih datetime, @BitTarih datetime
AS
BEGIN
    -- The payments taken between the two dates; Tip is the payment type.
    SET NOCOUNT ON
    SELECT o.Id, o.FisId, o.CariId, o.Tutar, o.OdemeTipiId AS Tip, o.Tarih,
        (SELECT Ad FROM frCari WHERE Id = o.CariId) AS CariAd
    FROM frOdeme o INNER JOIN frFis f ON f.Id = o.FisId
    WHERE o.Aktif = 1 AND f.Aktif = 1 AND o.Tarih >= @BasTarih AND o.Tarih <= @BitTarih
    ORDER BY o.Tarih
END
GO
CREATE PROCEDURE sp_ListSatis @BasTarih datetime, @BitTarih datetime
AS
BEGIN
    -- Lines of sales and returns between the two dates.
    SET NOCOUNT ON
    SELECT fd.*, u.Ad AS UrunAd, u.AlisFiyat, f.Tip, f.Tarih, fd.Miktar * fd.Fiyat AS Tutar,
        (SELECT Ad FROM frCari WHERE Id = f.CariId) AS CariAd,
        (SELECT Ad FROM frKullanici WHERE Id = fd.SaticiId) AS Satici
    FROM frFisDetay fd INNER JOIN frFis f ON f.Id = fd.FisId LEFT JOIN frUrun u ON u.Id = fd.UrunId
    WHERE f.Aktif = 1 AND fd.Aktif = 1 AND f.Tip IN (1, 7) AND f.Tarih >= @BasTarih AND f.Tarih <= @BitTarih
    ORDER BY f.Tarih, fd.Id
END
GO
CREATE PROCEDURE sp_SatisListGroup @BasTarih datetime, @BitTarih datetime, @KasiyerId int
AS
BEGIN
    -- Sales and returns between the two dates summed by product, for one cashier (KasiyerId 0: all of them).
    SET NOCOUNT ON
    SELECT T.UrunId, T.UrunAd, T.Miktar, T.ToplamTutar, T.AlisFiyat,
        CASE WHEN T.Miktar <> 0 THEN T.ToplamTutar / T.Miktar ELSE 0 END AS SatisFiyat,
        T.Miktar * T.AlisFiyat AS AlisToplam,
        T.ToplamTutar - T.Miktar * T.AlisFiyat AS Kar,
        CASE WHEN T.Miktar * T.AlisFiyat <> 0 THEN (T.ToplamTutar - T.Miktar * T.AlisFiyat) * 100 / (T.Miktar * T.AlisFiyat) ELSE 0 END AS KarYuzde
    FROM (SELECT fd.UrunId, u.Ad AS UrunAd, u.AlisFiyat, sum(fd.Miktar) AS Miktar, sum(fd.Miktar * fd.Fiyat) AS ToplamTutar
          FROM frFisDetay fd INNER JOIN frFis f ON f.Id = fd.FisId INNER JOIN frUrun u ON u.Id = fd.UrunId
          WHERE f.Aktif = 1 AND fd.Aktif = 1 AND f.Tip IN (1, 7) AND f.Tarih >= @BasTarih AND f.Tarih <= @BitTarih
            AND (@KasiyerId = 0 OR f.KullaniciId = @KasiyerId)
          GROUP BY fd.UrunId, u.Ad, u.AlisFiyat) T
    ORDER BY T.UrunAd
END
GO
