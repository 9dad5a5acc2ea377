/*
 * Stores values as JSON text files in a folder, and reads and deletes them by folder and file
 * name, using Newtonsoft.Json.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Pelbenor.ai.Core.Services.Contracts;

namespace Pelbenor.ai.Core.Services;

internal class FileService : IFileService
{
    public T Read<T>(string folderPath, string fileName)
    {
        var filePath = Path.Combine(folderPath, fileName);

        if (File.Exists(filePath))
        {
            var result = File.ReadAllText(filePath);
            return JsonConvert.DeserializeObject<T>(result);
        }

        // A missing file gives default(T), which is null for reference types, instead of an
        // exception; a file holding the JSON literal null also gives null.
        return default;
    }

    public void Save<T>(string folderPath, string fileName, T content)
    {
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        var fileContent = JsonConvert.SerializeObject(content);

        // WriteAllText replaces any file already there; the folder is created first because the
        // write would throw if the folder were absent.
        File.WriteAllText(Path.Combine(folderPath, fileName), fileContent, Encoding.UTF8);
    }

    public void Delete(string folderPath, string fileName)
    {
        if (fileName is not null)
        {
            if (File.Exists(Path.Combine(folderPath, fileName)))
            {
                File.Delete(Path.Combine(folderPath, fileName));
            }
        }
    }
}
