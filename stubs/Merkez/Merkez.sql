-- Stand-in for the maker's central database (on its own SQL Server), for the SQL Server stand-in:
-- the branch sync tables, the tasks, and the licence part, which is a licence server's and so always
-- refuses: frFirma never holds a row (nothing can be inserted), sp_ListTalvaDex returns nothing and
-- sp_UpdateTalvaDex changes nothing.
CREATE SCHEMA shopdb_owner
GO
CREATE TABLE shopdb_owner.SunucuCari (
    Id int IDENTITY(1,1) PRIMARY KEY, LocalId int NOT NULL, FirmaId int NOT NULL,
    Ad nvarchar(200) NULL, Bakiye decimal(18,3) NOT NULL DEFAULT 0
)
GO
CREATE TABLE shopdb_owner.SunucuKategori (
    Id int IDENTITY(1,1) PRIMARY KEY, LocalId int NOT NULL, FirmaId int NOT NULL,
    Ad nvarchar(100) NULL, Aktif bit NOT NULL DEFAULT 1
)
GO
CREATE TABLE shopdb_owner.SunucuUrunSatis (
    Id int IDENTITY(1,1) PRIMARY KEY, FirmaId int NOT NULL, UrunId int NOT NULL, Tarih datetime NULL,
    UrunAd nvarchar(200) NULL, Miktar decimal(18,3) NOT NULL DEFAULT 0, Fiyat decimal(18,3) NOT NULL DEFAULT 0,
    CariAd nvarchar(200) NULL
)
GO
CREATE TABLE shopdb_owner.SunucuFis (
    Id int IDENTITY(1,1) PRIMARY KEY, FirmaId int NOT NULL, LocalId int NOT NULL, Aktif bit NOT NULL DEFAULT 1,
    KullaniciId int NOT NULL DEFAULT 0, Tarih datetime NULL, CariId int NOT NULL DEFAULT 0, Tip int NOT NULL DEFAULT 1,
    Aciklama nvarchar(500) NULL, FaturaNo nvarchar(50) NULL
)
GO
CREATE TABLE shopdb_owner.SunucuFisDetay (
    Id int IDENTITY(1,1) PRIMARY KEY, FirmaId int NOT NULL, Aktif bit NOT NULL DEFAULT 1, FisId int NOT NULL,
    UrunId int NOT NULL DEFAULT 0, UrunAd nvarchar(200) NULL, Fiyat decimal(18,3) NOT NULL DEFAULT 0,
    Miktar decimal(18,3) NOT NULL DEFAULT 0, CariId int NOT NULL DEFAULT 0, KdvYuzde int NOT NULL DEFAULT 0, Tarih datetime NULL
)
GO
CREATE TABLE shopdb_owner.SunucuOdeme (
    Id int IDENTITY(1,1) PRIMARY KEY, FirmaId int NOT NULL, Aktif bit NOT NULL DEFAULT 1, FisId int NOT NULL,
    OdemeTipiId int NOT NULL DEFAULT 1, Tutar decimal(18,3) NOT NULL DEFAULT 0, CariId int NOT NULL DEFAULT 0, Tarih datetime NULL
)
GO
CREATE TABLE shopdb_owner.frGorev (
    Id int IDENTITY(1,1) PRIMARY KEY, FirmaId int NOT NULL, Aktif bit NOT NULL DEFAULT 1, Gorev nvarchar(500) NULL,
    Yapildi bit NOT NULL DEFAULT 0, Surekli bit NOT NULL DEFAULT 0, YapilmaTarihi datetime NULL
)
GO
CREATE PROCEDURE shopdb_owner.sp_ListGorev @FirmaId int
AS
BEGIN
    -- A firm's active tasks still to do; standing (Surekli) ones stay listed when done.
    SET NOCOUNT ON
    SELECT * FROM frGorev WHERE FirmaId = @FirmaId AND Aktif = 1 AND (Yapildi = 0 OR Surekli = 1) ORDER BY Id
END
GO
CREATE PROCEDURE shopdb_owner.sp_UpdateGorev @Yapildi bit, @GorevId int, @FirmaId int
AS
BEGIN
    SET NOCOUNT ON
    UPDATE frGorev SET Yapildi = @Yapildi, YapilmaTarihi = getdate() WHERE Id = @GorevId AND FirmaId = @FirmaId
    SELECT Id FROM frGorev WHERE Id = @GorevId AND FirmaId = @FirmaId
END
GO
CREATE TABLE shopdb_owner.frFirma (
    Id int IDENTITY(1,1) PRIMARY KEY, Anahtar nvarchar(50) NULL, Kullanildi bit NOT NULL DEFAULT 0,
    FirmaAdi nvarchar(200) NULL, Tel nvarchar(50) NULL, HddNo nvarchar(100) NULL, CpuNo nvarchar(100) NULL,
    BasTarih datetime NULL, Aktif bit NOT NULL DEFAULT 1, NoNet int NOT NULL DEFAULT 0, KullaniciAdi nvarchar(100) NULL,
    Sifre nvarchar(100) NULL, Aktarim bit NOT NULL DEFAULT 0, SonAktarim datetime NULL,
    CHECK (1 = 0)
)
GO
CREATE PROCEDURE shopdb_owner.sp_ListTalvaDex @Nereden int, @RegAnahtar nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM frFirma WHERE Anahtar = @RegAnahtar
END
GO
CREATE PROCEDURE shopdb_owner.sp_UpdateTalvaDex @Anahtar nvarchar(50), @FirmaAdi nvarchar(200), @Tel nvarchar(50),
    @HddNo nvarchar(100), @CpuNo nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON
    UPDATE frFirma SET FirmaAdi = @FirmaAdi, Tel = @Tel, HddNo = @HddNo, CpuNo = @CpuNo, Kullanildi = 1 WHERE Anahtar = @Anahtar
END
GO
