// log4net reads its configuration from AlnoRa.log4net.config beside the program.
[assembly: log4net.Config.XmlConfigurator(ConfigFile = "AlnoRa.log4net.config", Watch = true)]
