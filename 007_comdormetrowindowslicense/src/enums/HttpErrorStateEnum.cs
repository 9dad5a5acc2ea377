namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// The numeric values may be compared or stored as ints, so do not renumber them. Non = 0 is
    /// the default for an unset field.
    /// </summary>
    public enum HttpErrorStateEnum
    {
        /// <summary>
        /// 尊崇HTTP协议
        /// </summary>
        Non = 0,
        /// <summary>
        /// 服务器正确响应，处理数据成功
        /// </summary>
        Accept = 1,
        /// <summary>
        /// 服务器正确响应，客户端端数据出错
        /// </summary>
        NotAccept = 2,
        /// <summary>
        /// 网络错误　（庞大网络联接异常作为网络出错）
        /// </summary>
        NetworkError = 3,
        /// <summary>
        /// 服务器响应超时
        /// </summary>
        ServerResponseTimeout = 4,
        /// <summary>
        /// 连接目的主机被拒绝
        /// </summary>
        ConnectionRefused = 5,
        /// <summary>
        /// SSL错误状态值
        /// </summary>
        SslError = 6
    }
}
