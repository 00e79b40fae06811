/*
 * Holds the signed-in user as one static property shared across the process.
 */
namespace Lib
{
    public static class Login
    {
        public static frKullanici Kullanicim { get; set; }
    }
}
