using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// Starts the web-services stand-in (stubs/ExperienceServices) once per test run at
    /// TestSettings.ServicesUrl, with a fresh copy of its store, and points 018's clients at it.
    /// Use with [Collection("services")].
    /// </summary>
    public class ServicesStandIn : IDisposable
    {
        public ExperienceServices.StandIn Server { get; private set; }

        public ServicesStandIn()
        {
            Server = ExperienceServices.StandIn.Start(TestSettings.ServicesUrl);
            CylaDor.ExperienceServices.Configurations.ServicesBaseAddress = TestSettings.ServicesUrl;
            using (HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
            {
                for (int i = 0; ; i++)
                {
                    try
                    {
                        http.GetAsync(TestSettings.ServicesUrl).Result.Dispose();
                        break;
                    }
                    catch (Exception) when (i < 50)
                    {
                        Thread.Sleep(200);
                    }
                }
            }
        }

        public void Dispose()
        {
            Server.Dispose();
            try { Directory.Delete(Server.Store.Folder, true); } catch (Exception) { }
        }
    }

    [CollectionDefinition("services")]
    public class ServicesCollection : ICollectionFixture<ServicesStandIn>
    {
    }
}
