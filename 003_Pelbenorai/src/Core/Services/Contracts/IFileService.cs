namespace Pelbenor.ai.Core.Services.Contracts;

/// <summary>
/// Reads, writes and deletes one JSON file in a folder (FileService).
/// </summary>
public interface IFileService
{
    T Read<T>(string folderPath, string fileName);

    void Save<T>(string folderPath, string fileName, T content);

    void Delete(string folderPath, string fileName);
}
