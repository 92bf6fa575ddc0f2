// log4net reads its settings from this program's App.config.
[assembly: log4net.Config.XmlConfigurator]
