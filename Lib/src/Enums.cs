/*
 * Declares the Enums class in Lib, which has no members.
 */
namespace Lib
{
    public class Enums
    {
    }
}
