namespace com.dormetro.windows.suncake.interfaces;

/// <summary>
/// Marks a request object that API.GetResult and ToFormData can send.
/// </summary>
public interface IDto
{
}
