using com.dormetro.windows.license.enums;

namespace com.dormetro.windows.license.structs
{
    /// <summary>
    /// 對應 backend 回應的 envelope（msg / err / errno / data）。
    /// </summary>
    public struct ResponseMessage
    {
        public string msg { get; set; }
        public bool err { get; set; }
        public int errno { get; set; }
        /// <summary>
        /// Kept dynamic, so member access on data is only checked at run time.
        /// </summary>
        public dynamic data { get; set; }
        public HttpErrorStateEnum httpErrorState { get; set; }

    }
}
