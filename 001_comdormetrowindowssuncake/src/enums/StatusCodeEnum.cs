namespace com.dormetro.windows.suncake.enums
{
    /// <summary>
    /// Standard status codes
    /// </summary>
    public enum StatusCodeEnum
    {
        /// <summary>
        /// Success
        /// </summary>
        Success = 0,
        /// <summary>
        /// Internal error
        /// </summary>
        InternalError = 1000000,
        /// <summary>
        /// One or more parameters errors
        /// </summary>
        ParametersError = 1000001,
        /// <summary>
        /// Resource not found
        /// </summary>
        ResourceNotFound = 1000002,
        /// <summary>
        /// Token is invalid
        /// </summary>
        TokenInvalid = 1000003,
        /// <summary>
        /// Unauthorized
        /// </summary>
        Unauthorized = 1000004,
        /// <summary>
        /// Too many requests
        /// </summary>
        TooManyRequests = 1000005,
        /// <summary>
        /// Environment not found
        /// </summary>
        EnvNotFound = 1000006,
        /// <summary>
        /// Room is full
        /// </summary>
        ChannelReachCapacity = 1001000,
        /// <summary>
        /// Not the owner of the room
        /// </summary>
        ChannelOwnership = 1001001,
        /// <summary>
        /// Cannot modify the room
        /// </summary>
        ChannelNotAllowToModify = 1001002,
        /// <summary>
        /// Redis set error
        /// </summary>
        ErrorRedisSet = 1002001,
        /// <summary>
        /// Redis get error
        /// </summary>
        ErrorRedisGet,
        /// <summary>
        /// Redis delete error
        /// </summary>
        ErrorRedisDel,
        /// <summary>
        /// Redis key exist error
        /// </summary>
        ErrorRedisKeyExist,
        /// <summary>
        /// Redis LPUSH error
        /// </summary>
        ErrorRedisLPush,
        /// <summary>
        /// Redis LREM error
        /// </summary>
        ErrorRedisLRem,
        /// <summary>
        /// Redis LRANGE error
        /// </summary>
        ErrorRedisLRange,
        /// <summary>
        /// Redis ZADD error
        /// </summary>
        ErrorRedisZAdd,
        /// <summary>
        /// Redis ZREM error
        /// </summary>
        ErrorRedisZRem,
        /// <summary>
        /// Redis KEYS error
        /// </summary>
        ErrorRedisKeys,
        /// <summary>
        /// OpenAI Translate error
        /// </summary>
        ErrorOpenAITranslate = 1004001,
        /// <summary>
        /// Set MongoDB error
        /// </summary>
        ErrorMongoSet = 1005001,
        /// <summary>
        /// Get MongoDB error
        /// </summary>
        ErrorMongoGet,
        /// <summary>
        /// End time is before start time
        /// </summary>
        ErrorEndBeforeStart = 1006001,
        /// <summary>
        /// Start time is before now
        /// </summary>
        ErrorStartBeforeNow,
        /// <summary>
        /// End time is before now
        /// </summary>
        ErrorEndBeforeNow,
        /// <summary>
        /// DB create error
        /// </summary>
        ErrorDBCreate = 1007001,
        /// <summary>
        /// DB find error
        /// </summary>
        ErrorDBFind,
        /// <summary>
        /// DB delete error
        /// </summary>
        ErrorDBDelete,
        /// <summary>
        /// DB update error
        /// </summary>
        ErrorDBUpdate
    }
}
