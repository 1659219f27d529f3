/*
 * Maps a URL to a file path or URL, and uploads a PDF under a numeric id.
 */
namespace WelmeTor.Service.Core.Interfaces
{
    public interface IS3Repository
    {
        string GetFilePath(string url);

        string GetUrl(string url);

        Task<string> UploadPdf (string filePath, long id);
    }
}
