// Carrega a configuração do log4net a partir do arquivo de configuração do programa (DFeRobo.exe.config).
[assembly: log4net.Config.XmlConfigurator]
