/*
 * Declares text upload and download and file upload and download operations, each addressed by
 * remote filename.
 */
namespace FTPWrapper
{
    interface IFTPService
    {
        void AddStringObject(string filename, string stringobj);
        void AddFileObject(string filename, string location);
        string GetStringObject(string filename);
        bool GetFileObject(string filename, string location);
    }
}
