/*
 * Declares ViewModel, which bundles lists and single records of Lib types.
 */
using System.Collections.Generic;

namespace Lib
{
    /// <summary>
    /// Modele Doldurup Actiona Gonderilir
    /// </summary>
    public class ViewModel
    {
        public List<frCari> ListCari { get; set; }
        public List<frKategori> ListKategori { get; set; }
        public List<frFisDetay> ListFisDetay { get; set; }
        public List<frUrun> ListUrun { get; set; }
        public frCari KayitCari { get; set; }
        public frKategori KayitKategori { get; set; }
        public frKullanici KayitKullanici { get; set; }
        /// <summary>
        /// A public field rather than a property, unlike the other members, so code that reads only
        /// properties will not see it.
        /// </summary>
        public SunucuZRapor RaporZ;
        public List<frTalvaDex> ListFirma { get; set; }
    }
}
