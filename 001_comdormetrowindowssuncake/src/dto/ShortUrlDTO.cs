/*
 * Holds the url that V1.ShortUrl.Get places after shorturl/ in the path.
 */
using com.dormetro.windows.suncake.interfaces;

namespace com.dormetro.windows.suncake.dto {
    public static class ShortUrlDTO {
        public class ShortUrlReq : IDto {
            public string url { get; set; }
        }

        
    }
}
