/*
 * Outcome of an API call: isSuccess needs both a parsed API body (isApiResponse) and a Success
 * status code.
 */
using com.dormetro.windows.suncake.enums;

namespace com.dormetro.windows.suncake.structs;

public struct ResponseMessage
{
  public StatusCodeEnum statusCode { get; set; }
  public string? message { get; set; }
  public dynamic? data { get; set; }

  public bool isSuccess
  {
    get { return isApiResponse && statusCode == StatusCodeEnum.Success; }
  }

  public bool isApiResponse { get; set; }
}
