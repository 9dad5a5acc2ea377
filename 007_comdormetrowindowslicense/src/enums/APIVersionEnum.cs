/*
 * Lists API versions; v1, the sole member, has value 0.
 */
namespace com.dormetro.windows.license.enums
{
    public enum APIVersionEnum
    {
        v1,
    }
}
