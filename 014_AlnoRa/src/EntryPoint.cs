using System;

namespace AlnoRa
{
    /// <summary>
    /// This class provides entry point for the app
    /// </summary>
    public class EntryPoint
    {
        
        //EntryPoint of the app
        [STAThread]
        public static void Main(string[] args)
        {
            // Starting through the manager forwards later launches to the first instance.
            SingleInstanceManager manager = new SingleInstanceManager();
            manager.Run(args);
        }
    }
}
