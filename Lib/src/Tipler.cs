/*
 * Two enumerations of named cases, numbered from zero in declaration order.
 */
namespace Lib
{
    public enum DoldurTipi
    {
        Kullanici, Cari, CariHepsisiz, Satici, Vt
    }

    public enum Klavye
    {
        CariEkle, UrunEkle, UrunArama, KategoriEkle
    }
}
