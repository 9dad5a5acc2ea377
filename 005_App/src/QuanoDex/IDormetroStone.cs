/*
 * Declares one member that maps a string index to a string.
 */
namespace QuanoDex;

public interface IDormetroStone
{
    string ToString(string index);
}
