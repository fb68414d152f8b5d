/*
 * Starts the program by handing the command line to the single-instance manager.
 */
using System;

namespace BelreRel
{
    public class EntryPoint
    {
        [STAThread]
        public static void Main(string[] args)
        {
            SingleInstanceManager manager = new SingleInstanceManager();
            manager.Run(args);
        }
    }
}
