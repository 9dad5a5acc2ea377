/*
 * Request shapes for appointment calls, each an IDto, so API.GetResult can send it as a GET query
 * string or a JSON body. The modify request inherits id from AppointmentsReq and repeats the
 * create fields.
 */
using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.interfaces;

namespace com.dormetro.windows.suncake.dto;

public static class AppointmentsDTO
{
  //文件 Appointments: App API 公開
  public class AppointmentsReq : IDto
  {
    public string? id { get; set; }
  }

  //文件 Appointments: Enterprise API 建立
  public class AppointmentCreateReq : IDto
  {
    public int capacity { get; set; }
    public int start_unix_time { get; set; }
    public int end_unix_time { get; set; }
    /// <summary>
    /// A null array is left out of GET form data; a filled one becomes comma-joined EnumMember
    /// values.
    /// </summary>
    public VoiceGenderEnum[]? genders { get; set; }
    public bool is_fgs { get; set; }
    public LanguageEnum[]? languages { get; set; }
  }

  //文件 Appointments: Enterprise API 修改
  public class AppointmentsModifyReq : AppointmentsReq
  {
    public int capacity { get; set; }
    public int start_unix_time { get; set; }
    public int end_unix_time { get; set; }
    public VoiceGenderEnum[]? genders { get; set; }
    public bool is_fgs { get; set; }
    public LanguageEnum[]? languages { get; set; }
  }
}
