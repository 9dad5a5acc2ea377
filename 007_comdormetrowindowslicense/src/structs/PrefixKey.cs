/*
 * Holds the "user" constant that the API classes pass to GetUrl.
 */
namespace com.dormetro.windows.license.structs
{
    public struct PrefixKey
    {


        /// <summary>
        /// 生产模式
        /// </summary>
        public const string User = "user";

    }

}
