// Stand-in for the maker's web services: starts the creator, file transfer, app store and support
// services and the file server on one base address.
//   dotnet ExperienceServices.dll [--urls http://127.0.0.1:8731/] [--data <folder>]
// The data folder is seeded from the shipped ExperienceServicesData on first use.
namespace ExperienceServices
{
    using System;
    using System.IO;
    using System.Threading;
    using CylaDor.ExperienceServices.AppStoreService;
    using CylaDor.ExperienceServices.CreatorServices;
    using CylaDor.ExperienceServices.SupportService;
    using CylaDor.ExperienceServices.UploadService;

    public class StandIn : IDisposable
    {
        public Store Store { get; private set; }
        SoapHost host;

        /// <summary>Starts listening on baseUrl with its store in dataFolder (a new temporary folder when null).</summary>
        public static StandIn Start(string baseUrl, string dataFolder = null)
        {
            if (!baseUrl.EndsWith("/")) baseUrl += "/";
            dataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "ExperienceServices-" + Guid.NewGuid().ToString("N"));
            if (!File.Exists(Path.Combine(dataFolder, "store.json")))
                CopyFolder(Path.Combine(AppContext.BaseDirectory, "ExperienceServicesData"), dataFolder);
            StandIn standIn = new StandIn();
            standIn.Store = Store.Load(dataFolder);
            CreatorService creator = new CreatorService(standIn.Store, baseUrl);
            standIn.host = new SoapHost(baseUrl, standIn.Store.FilesFolder);
            standIn.host.AddService(typeof(ICreatorService), creator);
            standIn.host.AddService(typeof(IFileTransferService), new FileTransferService(standIn.Store, creator));
            standIn.host.AddService(typeof(IEONAppStoreService), new AppStoreService(standIn.Store, creator));
            standIn.host.AddService(typeof(ISupportService), new SupportService(standIn.Store));
            standIn.host.Start();
            return standIn;
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        public void Dispose()
        {
            host.Dispose();
        }

        static void Main(string[] args)
        {
            string url = "http://127.0.0.1:8731/", data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--urls") url = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
            }
            using (StandIn standIn = Start(url, data))
            {
                Console.WriteLine("Services at " + url + ", store in " + standIn.Store.Folder);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.WaitOne();
            }
        }
    }
}
