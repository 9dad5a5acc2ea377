/*
 * Selects the licensing mode: Personal is 0 and Enterprise is 1.
 */
namespace com.dormetro.windows.license.enums
{
    public enum LicenseModeEnum
    {
        Personal,
        Enterprise,
    }
}
