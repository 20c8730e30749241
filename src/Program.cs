/*
 * Runs one pass of a document robot: it first uploads local XML and DOC files to two web services,
 * then downloads documents, events and docs from them into folders of a pluggable file system.
 * Main picks the Amazon or local file system, checks configuration and credentials, and runs the
 * three upload batches. It then reads controle.xml from the program folder into the shared
 * _xmlControle string. Each download method reads its resume point and switches from that string,
 * writes files through _fileSystem, and stores the new resume point with a Gravar method that
 * saves controle.xml and reloads _xmlControle, so later reads see earlier writes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Xml.Linq;
using DFeRobo.WSDFe;
using log4net;
using System.Configuration;
using CTe_Util;
using NFe_Util_2G;

namespace DFeRobo
{
    /// <summary>
    /// All state lives in static fields that Main sets up; the instance Main creates only serves to
    /// call the download methods. Each configuration flag compares its app setting with the exact
    /// string 1, so a missing key or any other value counts as off. _organizacaoPastas changes
    /// folder layout only when it is non-empty.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Usuario para autenticar no serviço
        /// </summary>
        private static string _usuario = ConfigurationManager.AppSettings["Usuario"];
        /// <summary>
        /// Senha para autenticar no serviço
        /// </summary>
        private static string _senha = ConfigurationManager.AppSettings["Senha"];
        /// <summary>
        /// Variável com o conteúdo do arquivo xml de controle.
        /// </summary>
        private static string _xmlControle;
        /// <summary>
        /// Parâmetro que determina a organização de pastas.
        /// Os valores podem ser:
        /// 1 - Uma pastagem geral e outras pelo cnpj do emitente.
        /// 2 - Uma pastagem geral e outras pelo cnpj e data.
        /// 3 - Uma pastagem geral e outras pelo cnpj do destinatario.
        /// 4 - Uma pastagem geral e outras pelo cnpj do destinatario e data.
        /// Vazio - Uma pasta por tipo (Emitidas, Recebidas, Transportador).
        /// </summary>
        private static string _organizacaoPastas = ConfigurationManager.AppSettings["OrganizacaoPastas"];
        /// <summary>
        /// Diretório físico do arquivo xml de controle.
        /// </summary>
        private static string _pathControleXML;
        /// <summary>
        /// Gerenciador de log.
        /// </summary>
        private static ILog log = LogManager.GetLogger("log4net");
        /// <summary>
        /// Flag que determina se será utilizado a amazon como destino para as pastas.
        /// </summary>
        private static bool _useAWS = (ConfigurationManager.AppSettings["UseAWS"] ?? "0") == "1";
        /// <summary>
        /// Flag que determina se será filtrado os ctes.
        /// </summary>
        private static bool _filtraCte = (ConfigurationManager.AppSettings["FiltraCte"] ?? "0") == "1";
        /// <summary>
        /// Flag que habilita ou desabilita o filtro apenas para tomadora.
        /// </summary>
        private static bool _filtroTomadora = (ConfigurationManager.AppSettings["FiltroTomadora"] ?? "0") == "1";
        /// <summary>
        /// Objeto que irá realizar as operações de acordo com o storage utilizado (Amazon ou HD Local).
        /// </summary>
        private static FileSystems.AbstractFileSystem _fileSystem;
        /// <summary>
        /// Programa principal do robô.
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args)
        {
            // Upload cap per folder and per run.
            int QuantidadeEnvio = 50;

            Console.WriteLine("Iniciando...");

            // Everything below sits in one try, so any exception that escapes a helper, such as a
            // failing service call, ends the rest of the run and is only logged.
            try
            {
                // _fileSystem must be assigned before any helper runs, since every upload and
                // download method reads and writes through it.
                if (_useAWS)
                {
                    _fileSystem = new FileSystems.AmazonFileSystem();
                }
                else
                {
                    _fileSystem = new FileSystems.LocalFileSystem();
                }

                // Returning here, before CreateDefaultFolders, means a missing folder setting ends
                // the run without creating anything.
                if (!_fileSystem.ValidateConfigurations())
                {
                    Console.WriteLine("Ausencia de informações de pastas no arquivo de configuração.");
                    return;
                }
                // Both credentials must be non-empty, since every service request built below
                // sends them.
                if (string.IsNullOrEmpty(_usuario) || string.IsNullOrEmpty(_senha))
                {
                    Console.WriteLine("Ausencia de usuário ou senha.");
                    return;
                }
                
                // Runs only after both checks pass, so folders are created only for a run that can
                // go on.
                _fileSystem.CreateDefaultFolders();

                // Uploads run in a fixed order: emitted files, then received files, then DOCs,
                // each batch capped at QuantidadeEnvio files, and all of them before controle.xml
                // is read. A batch that reaches the cap leaves its remaining files in place for
                // the next run.
                enviarDFe(_fileSystem.GetFiles(_fileSystem.UploadEmitidas), _fileSystem.UploadEmitidasProcessadas, _fileSystem.ArquivosInvalidos, _fileSystem.ArquivosNaoProcessados, _usuario, _senha, QuantidadeEnvio);
                enviarDFe(_fileSystem.GetFiles(_fileSystem.UploadRecebidas), _fileSystem.UploadRecebidasProcessadas, _fileSystem.ArquivosInvalidos, _fileSystem.ArquivosNaoProcessados, _usuario, _senha, QuantidadeEnvio);

                // DOC uploads use their own processed, invalid and not-processed folders and a
                // different service client than the two DFe batches.
                enviarDOCs(_fileSystem.GetFiles(_fileSystem.UploadDOCs), _fileSystem.UploadProcessadasDOCs, _fileSystem.ArquivosInvalidosDOCs, _fileSystem.ArquivosNaoProcessadosDOCs, _usuario, _senha, QuantidadeEnvio);

                Console.WriteLine("Procura DFe's para baixar.");

                // Carrega o arquivo de Configuração xml
                // Recupera o diretório onde o robô está hospedado, para pegar o arquivo de configuração
                string _assemblyFolder = string.Empty;
                // GetEntryAssembly returns null when no managed entry point started the process;
                // the fallback turns the executing assembly's CodeBase URI into a local path. If
                // both fail, _assemblyFolder stays empty and controle.xml is looked up relative to
                // the working directory.
                if (Assembly.GetEntryAssembly() != null)
                {
                    _assemblyFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                }
                else if (Assembly.GetExecutingAssembly() != null && !string.IsNullOrEmpty(Assembly.GetExecutingAssembly().CodeBase))
                {
                    _assemblyFolder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                }

                // Grava o valor da propriedade com o diretório físico do arquivo xml de controle
                _pathControleXML = Path.Combine(_assemblyFolder, "controle.xml");

                // A missing control file throws into the outer catch, which logs it, and the run
                // ends without any download.
                if (!File.Exists(_pathControleXML))
                {
                    throw new Exception("O arquivo de configuração controle.xml não foi encontrado");
                }

                #region Ler o arquivo de configuração

                try
                {
                    // Passing true lets StreamReader detect the encoding from a byte order mark.
                    using (var objReader = new StreamReader(_pathControleXML, true))
                    {
                        _xmlControle = objReader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Erro ao tentar abrir arquivo de controle. Aborta.");
                    log.Error(ex.ToString());
                    return; // Aborta - sem o arquivo de controle não faz nada.
                }

                #endregion

                // An empty control file also ends the run, because every download step parses
                // _xmlControle.
                if (string.IsNullOrEmpty(_xmlControle))
                {
                    log.Error("Conteúdo do arquivo de controle em branco. Aborta.");
                    return; // Aborta - sem dados para processar não faz nada.
                }

                // Carregar o xml e procurar os nós
                var robo = new Program();

                // Each call parses the whole control text and returns the lowercased emitidos,
                // recebidos and terceiros children of the named element; a child that is absent
                // stays null. The empty third argument matches elements that have no namespace.
                var _controleNSU = CarregarPropriedadesControle(_xmlControle, "NSU", "");
                var _controleDataInicial = CarregarPropriedadesControle(_xmlControle, "dataInicial", "");
                var _controleTipoDocumento = CarregarPropriedadesControle(_xmlControle, "tipoDocumento", "");
                var _controleApenasTransportador = CarregarPropriedadesControle(_xmlControle, "apenasTransportador", "");
                var _controleCnpjFilial = CarregarPropriedadesControle(_xmlControle, "cnpjFilial", "");

                // Only x, in any case, switches a type on. The children read here must exist in
                // controle.xml: a null value makes ToLower throw into the outer catch and stops
                // the run. The codes 1, 0 and 3 tell the service which set to return, and they
                // pick the NSU child that BaixarXML updates.
                if (_controleTipoDocumento.emitidos.ToLower() == "x")
                {
                    robo.BaixarXML(_controleNSU.emitidos, _controleDataInicial.emitidos, "1", _fileSystem.DownloadEmitidas, _controleApenasTransportador.emitidos.ToLower() == "x", _controleCnpjFilial.emitidos);
                }
                if (_controleTipoDocumento.recebidos.ToLower() == "x")
                {
                    robo.BaixarXML(_controleNSU.recebidos, _controleDataInicial.recebidos, "0", _fileSystem.DownloadRecebidas, _controleApenasTransportador.recebidos.ToLower() == "x", _controleCnpjFilial.recebidos);
                }
                if (_controleTipoDocumento.terceiros.ToLower() == "x")
                {
                    robo.BaixarXML(_controleNSU.terceiros, _controleDataInicial.terceiros, "3", _fileSystem.DownloadTerceiras, _controleApenasTransportador.terceiros.ToLower() == "x", _controleCnpjFilial.terceiros);
                }

                // Docs run after all three BaixarXML calls and before events. Each step parses
                // _xmlControle again, and the Gravar methods keep that text current.
                robo.ProcurarDocs();

                // The cnpjFilial values read for documents are reused for events, so one control
                // entry serves both.
                robo.ProcurarEventosAReceber(_controleCnpjFilial);              

                Console.WriteLine("Finalizando...");
            }
            catch (Exception ex)
            {
                log.Error("Erro: ");
                log.Error(ex.ToString());
            }
        }

        #region MetodosComuns

        /// <summary>
        /// Mirrors the document step for events. It reads nsuEventos, dataInicial,
        /// eventosTipoDocumento and apenasCancelamento from the control text. For each type marked
        /// x, it calls BaixarEventos with the same 1, 0 and 3 codes and the matching event folder.
        /// The dataInicial element here is the same one the document downloads use.
        /// </summary>
        private void ProcurarEventosAReceber(TipoDocumento cnpjFilial)
        {
            Console.WriteLine("Procura eventos para Download.");

            // Carrega o xml de controle e procura os elementos
            var _controleNSUEventos = CarregarPropriedadesControle(_xmlControle, "nsuEventos");
            var _controleEventosDataInicial = CarregarPropriedadesControle(_xmlControle, "dataInicial");
            var _controleEventosTipoDocumento = CarregarPropriedadesControle(_xmlControle, "eventosTipoDocumento");
            var _controleEventosApenasCancelamento = CarregarPropriedadesControle(_xmlControle, "apenasCancelamento");

            // As in Main, a missing emitidos, recebidos or terceiros child under these elements
            // leaves null and ToLower throws. Exceptions from BaixarEventos are not caught here
            // either, so they end at Main's catch and skip the remaining types.
            if (_controleEventosTipoDocumento.emitidos.ToLower() == "x")
            {
                BaixarEventos(_controleNSUEventos.emitidos, _controleEventosDataInicial.emitidos, "1", _fileSystem.DownloadEventosEmitidas, _controleEventosApenasCancelamento.emitidos.ToLower() == "x", cnpjFilial.emitidos);
            }
            if (_controleEventosTipoDocumento.recebidos.ToLower() == "x")
            {
                BaixarEventos(_controleNSUEventos.recebidos, _controleEventosDataInicial.recebidos, "0", _fileSystem.DownloadEventosRecebidas, _controleEventosApenasCancelamento.recebidos.ToLower() == "x", cnpjFilial.recebidos);
            }
            if (_controleEventosTipoDocumento.terceiros.ToLower() == "x")
            {
                BaixarEventos(_controleNSUEventos.terceiros, _controleEventosDataInicial.terceiros, "3", _fileSystem.DownloadEventosTerceiras, _controleEventosApenasCancelamento.terceiros.ToLower() == "x", cnpjFilial.terceiros);
            }
        }

        /// <summary>
        /// Reads three control elements into TipoDocumentoDocs and runs DownloadDocs for each of
        /// the four doc kinds marked x. The codes 0 original, 1 email, 2 extraido and 3 padrao must
        /// match the ones DownloadDocs and GravarUltimoId test. All four kinds share the
        /// DownloadDOCs root.
        /// </summary>
        private void ProcurarDocs()
        {
            Console.WriteLine("Procura docs para Download.");

            // Descendants matches a docs element at any depth, and only its child elements are
            // read, so a docs element holding just text contributes nothing.
            var _controleNSUDocs = CarregarDocsPropriedadesControle(_xmlControle, "docs");
            var _controleDocsDataInicial = CarregarDocsPropriedadesControle(_xmlControle, "dataInicialDocs");
            var _controleDocsTipoDocumento = CarregarDocsPropriedadesControle(_xmlControle, "docsTipoDocumento");
            if (_controleDocsTipoDocumento.original.ToLower() == "x")
            {
                DownloadDocs(_controleNSUDocs.original, _controleDocsDataInicial.original, "0", _fileSystem.DownloadDOCs);
            }
            if (_controleDocsTipoDocumento.email.ToLower() == "x")
            {
                DownloadDocs(_controleNSUDocs.email, _controleDocsDataInicial.email, "1", _fileSystem.DownloadDOCs);
            }
            if (_controleDocsTipoDocumento.extraido.ToLower() == "x")
            {
                DownloadDocs(_controleNSUDocs.extraido, _controleDocsDataInicial.extraido, "2", _fileSystem.DownloadDOCs);
            }
            if (_controleDocsTipoDocumento.padrao.ToLower() == "x")
            {
                DownloadDocs(_controleNSUDocs.padrao, _controleDocsDataInicial.padrao, "3", _fileSystem.DownloadDOCs);
            }
        }      

        /// <summary>
        /// Downloads one batch of events for a type in a single service call, with no paging. Each
        /// event is written as chave_nsuEvento.xml in _pasta, and statusGeral.ultNsu becomes the
        /// new resume point. A non-zero status code prints the message and returns before anything
        /// is stored, so the saved NSU stays as it was.
        /// </summary>
        private void BaixarEventos(string _ultimoNSUConsultado, string _dataInicial, string _tipoDocumento, string _pasta, bool _apenasCancelamento, string cnpjFilial)
        {
            // Remove os caracteres especiais da string
            if (!string.IsNullOrWhiteSpace(cnpjFilial))
            {
                // Strips the punctuation of a formatted number, so 11.222.333/0001-44 becomes
                // 11222333000144; a blank value is sent unchanged.
                cnpjFilial = cnpjFilial.Replace("-", "").Replace("/", "").Replace(".", "");
            }
            // Prepara as propriedades do objeto WS
            ChamadaDownloadEventos chamadaDownloadEventos = new ChamadaDownloadEventos
            {
                usuario = _usuario,
                senha = _senha,
                nsuEvento = _ultimoNSUConsultado,
                dataInicio = _dataInicial,
                tipoDocumento = _tipoDocumento,
                apenasCancelamento = _apenasCancelamento,
                cnpjFilial = cnpjFilial
            };

            // Prepara a variável que recebe o retorno
            DFeClient wsserver = new DFeClient();
            // No try surrounds this call: a failing service call throws out through
            // ProcurarEventosAReceber to Main's catch and skips the remaining event types.
            RetornoDownloadEventos retornoXml = wsserver.DownloadEventos(chamadaDownloadEventos);

            // Procura o status retornado pelo serviço
            if (!retornoXml.statusGeral.codigo.Equals("0"))
            {
                Console.WriteLine(retornoXml.statusGeral.mensagem);
                return;
            }

            // Each event has its own try, so one bad event is logged and the loop moves on to the
            // next.
            foreach (Evento xmlLista in retornoXml.documentos)
            {
                try
                {
                    if (!string.IsNullOrEmpty(xmlLista.xml))
                    {
                        // The parsed document is not used further; Parse only rejects malformed
                        // XML, which jumps to the outer catch before any folder or file is made.
                        XDocument xmlDfe = XDocument.Parse(xmlLista.xml);

                        // Criar os diretórios de pastas caso não exista
                        Console.WriteLine("pastaDestino: " + _pasta);
                        if (!_fileSystem.DirectoryExists(_pasta))
                        {
                            Console.WriteLine("Criada pasta de destino: " + _pasta);
                            _fileSystem.CreateFolder(_pasta);
                        }

                        try
                        {
                            // CaminhoNaPasta throws if chave plus nsuEvento forms anything but a
                            // plain file name, and the inner catch logs that. A file that already
                            // exists is left as it is, so fetching again from an older NSU does
                            // not rewrite events.
                            string caminhoEvento = CaminhoNaPasta(_pasta, xmlLista.chave + "_" + xmlLista.nsuEvento + ".xml");
                            if (!_fileSystem.FileExists(caminhoEvento))
                            {
                                _fileSystem.CreateFile(caminhoEvento, xmlLista.xml);
                            }
                        }
                        catch (Exception exFS)
                        {
                            log.Error("Erro ao tentar gravar o evento: " + xmlLista.nsuEvento + " da nota: " + xmlLista.chave);
                            log.Error(exFS.ToString());
                        }
                    }
                    else
                    {
                        Console.WriteLine("XML Evento inválido. NsuEvento: " + xmlLista.nsuEvento);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Erro ao ler evento " + xmlLista.nsuEvento);
                    log.Error(ex.ToString());
                }

                // Printed for every event, including ones that failed. The resume point saved
                // after the loop comes from statusGeral.ultNsu, not from these values, so a failed
                // event does not hold the saved point back.
                Console.WriteLine("Último NSU - Consultado: " + xmlLista.nsuEvento);
            }

            // Grava no XML o último NSU de acordo com o tipo de documento informado.
            GravarUltimoNSUEvento(_xmlControle, _tipoDocumento, retornoXml.statusGeral.ultNsu);
        }

        /// <summary>
        /// Realiza a baixa do documento e faz a gravação no arquivo XML.
        /// </summary>
        /// <param name="_ultimoNSUConsultado">Último NSU para consultar</param>
        /// <param name="_dataInicial">Data inicial para a consulta</param>
        /// <param name="_tipoDocumento">Tipo de documento a consultar: 1 - Emitidas / 0 - Recebidas / 3 - Terceiros</param>
        /// <param name="_pasta">Pasta onde será gravado os documentos</param>
        private void BaixarXML(string _ultimoNSUConsultado, string _dataInicial, string _tipoDocumento, string _pasta, bool _apenasTransportador, string cnpjFilial)
        {
            // Remove os caracteres especiais da string
            if (!string.IsNullOrWhiteSpace(cnpjFilial))
            {
                // Downloads documents page by page for one type. The last nsuDfe of each page is
                // saved with GravarUltimoNSU and sent as the start of the next request. Paging
                // stops when the service returns a non-zero code or when a document on the page
                // threw. Files go to _pasta, or, when _organizacaoPastas is set, to a subfolder
                // built by ObterNomePasta.
                cnpjFilial = cnpjFilial.Replace("-", "").Replace("/", "").Replace(".", "");
            }

            // Prepara as propriedades do objeto WS
            var chamadaDownload = new ChamadaDownload();
            chamadaDownload.usuario = _usuario;
            chamadaDownload.senha = _senha;
            chamadaDownload.nsuDfe = _ultimoNSUConsultado;
            chamadaDownload.dataInicio = _dataInicial;
            chamadaDownload.tipoDocumento = _tipoDocumento;
            chamadaDownload.apenasTransportador = _apenasTransportador;
            chamadaDownload.cnpjFilial = cnpjFilial;

            // Prepara a variável que recebe o retorno
            var wsserver = new DFeClient();
            // The first page is fetched before the loop, and each later page is fetched at the end
            // of a successful pass, so every pass judges the newest response.
            var retornoXml = wsserver.Download(chamadaDownload);

            bool sair = false;

            do
            {
                // Procura o status retornado pelo serviço
                if (!retornoXml.statusGeral.codigo.Equals("0"))
                {
                    // A non-zero code ends the loop. On the first page nothing has been saved; on
                    // later pages the NSU saved for the previous page stands.
                    sair = false;
                    Console.WriteLine(retornoXml.statusGeral.mensagem);
                }
                else
                {
                    sair = true;

                    // Errors inside one document are caught below, so the page is still finished
                    // and its last NSU still saved even if some documents failed.
                    foreach (Documento xmlLista in retornoXml.documentos)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(xmlLista.dfe))
                            {
                                XDocument xmlDfe = XDocument.Parse(xmlLista.dfe);

                                string pastaDestino = _pasta;

                                // Processa os diretórios
                                if (!string.IsNullOrEmpty(_organizacaoPastas))
                                {
                                    // With mode 2 and a chave whose characters 2 to 5 are 2310, a
                                    // document lands in _pasta/<emitter number>/2310. If
                                    // ObterNomePasta throws, for example on a document where it
                                    // finds no number, the catch below logs it and skips the file.
                                    pastaDestino = ObterNomePasta(xmlDfe, xmlLista.chaveDfe, _pasta);
                                }

                                //Criar os diretórios de pastas caso não exista
                                Console.WriteLine("pastaDestino: " + pastaDestino);
                                if (!_fileSystem.DirectoryExists(pastaDestino))
                                {
                                    Console.WriteLine("Criada pasta de destino: " + pastaDestino);
                                    _fileSystem.CreateFolder(pastaDestino);
                                }

                                try
                                {
                                    // Files are named chaveDfe.xml and never overwritten, so a
                                    // document already in the folder keeps its first copy.
                                    string caminhoXml = CaminhoNaPasta(pastaDestino, xmlLista.chaveDfe + ".xml");
                                    if (!_fileSystem.FileExists(caminhoXml))
                                    {
                                        _fileSystem.CreateFile(caminhoXml, xmlLista.dfe);
                                    }
                                }
                                catch (Exception exFS)
                                {
                                    log.Error("Erro ao tentar gravar a nota: " + xmlLista.chaveDfe);
                                    log.Error(exFS.ToString());
                                }

                                #region GerarDACTe

                                // PDF generation runs only when GerarDANFeDACTe is exactly 1, and
                                // only if chaveDfe.pdf is not already there. geraPDFDacte runs
                                // first: if it writes the PDF, geraPDFDanfe finds the file and
                                // does nothing. If it fails, its own catch swallows the error and
                                // geraPDFDanfe tries the same path.
                                if (ConfigurationManager.AppSettings["GerarDANFeDACTe"] != null && ConfigurationManager.AppSettings["GerarDANFeDACTe"] == "1")
                                {
                                    try
                                    {

                                        string nomePDF = CaminhoNaPasta(pastaDestino, xmlLista.chaveDfe + ".pdf");

                                        if (!_fileSystem.FileExists(nomePDF))
                                        {
                                            geraPDFDacte(xmlLista.dfe, nomePDF);
                                            geraPDFDanfe(xmlLista.dfe, nomePDF);
                                        }
                                    }
                                    catch (Exception exFS)
                                    {
                                        log.Error("Erro ao tentar gravar a danfe/dacte: " + xmlLista.chaveDfe);
                                        log.Error(exFS.ToString());
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                Console.WriteLine("XML inválido: " + xmlLista.chaveDfe);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure on one document, including parse or folder errors, marks
                            // the loop to stop after this page. The remaining documents on the
                            // page are still handled, and the page's last NSU is still saved.
                            log.Error("Erro ao ler nota " + xmlLista.chaveDfe);
                            log.Error(ex.ToString());
                            sair = false;
                        }

                        Console.WriteLine("Último NSU - Consultado: " + xmlLista.nsuDfe);
                    }

                    // The resume point is the nsuDfe of the last document on the page, whatever
                    // that document's outcome. With an empty page, LastOrDefault returns null and
                    // reading nsuDfe throws; nothing in BaixarXML catches that, so it reaches
                    // Main's handler.
                    var ultimoNsu = retornoXml.documentos.LastOrDefault().nsuDfe;

                    // Grava no XML o último NSU de acordo com o tipo de documento informado.
                    GravarUltimoNSU(_xmlControle, _tipoDocumento, ultimoNsu);

                    // The next request starts from the value just saved, so a run that stops
                    // resumes where the control file says.
                    chamadaDownload.nsuDfe = ultimoNsu;

                    // When a document on this page failed, sair is already false, so this response
                    // is dropped and the next run fetches it again from the saved NSU.
                    retornoXml = wsserver.Download(chamadaDownload);
                }
            } while (sair);
        }

        /// <summary>
        /// Pages through docs of one kind from the DOCs service and saves progress with
        /// GravarUltimoId. Unlike BaixarXML, the whole page sits in one try: a failure in folder
        /// creation, saving or fetching the next page ends the loop after logging. A failure on a
        /// single doc is logged, and the page goes on.
        /// </summary>
        private void DownloadDocs(string _ultimoNSUConsultado, string _dataInicial, string _tipoDocumento, string _pasta)
        {

            // Prepara as propriedades do objeto WS
            var chamadaDownload = new WSDOCs.ChamadaDownload();
            chamadaDownload.usuario = _usuario;
            chamadaDownload.senha = _senha;
            chamadaDownload.nsuDfe = _ultimoNSUConsultado;
            chamadaDownload.dataInicio = _dataInicial;
            chamadaDownload.tipoDocumento = _tipoDocumento;

            // Prepara a variável que recebe o retorno
            var wsserver = new WSDOCs.DOCsClient();
            // Errors on this first call are not caught here and end the run in Main's catch.
            var retornoXml = wsserver.Download(chamadaDownload);

            bool sair = false;

            do
            {
                // Procura o status retornado pelo serviço
                if (!retornoXml.statusGeral.codigo.Equals("0"))
                {
                    sair = false;
                    Console.WriteLine(retornoXml.statusGeral.mensagem);
                }
                else
                {
                    try
                    {
                        sair = true;

                        // Without _organizacaoPastas, all four kinds share _pasta; with it, each
                        // kind gets its own subfolder. All four folders are checked and created on
                        // every page, even though one call writes only one kind.
                        string Original = _pasta;
                        string Email = _pasta;
                        string Extraido = _pasta;
                        string Padrao = _pasta;

                        if (!string.IsNullOrEmpty(_organizacaoPastas))
                        {
                            Original = Path.Combine(_pasta, "Original");
                            Email = Path.Combine(_pasta, "Email");
                            Extraido = Path.Combine(_pasta, "Extraido");
                            Padrao = Path.Combine(_pasta, "Padrao");
                        }
                        if (!_fileSystem.DirectoryExists(Original))
                        {
                            Console.WriteLine("Criada pasta de destino: " + Original);
                            _fileSystem.CreateFolder(Original);
                        }
                        if (!_fileSystem.DirectoryExists(Email))
                        {
                            Console.WriteLine("Criada pasta de destino: " + Email);
                            _fileSystem.CreateFolder(Email);
                        }
                        if (!_fileSystem.DirectoryExists(Extraido))
                        {
                            Console.WriteLine("Criada pasta de destino: " + Extraido);
                            _fileSystem.CreateFolder(Extraido);
                        }
                        if (!_fileSystem.DirectoryExists(Padrao))
                        {
                            Console.WriteLine("Criada pasta de destino: " + Padrao);
                            _fileSystem.CreateFolder(Padrao);
                        }

                        foreach (WSDOCs.Docs xmlLista in retornoXml.documentos)
                        {
                            try
                            {
                                string pastaDestino = "";

                                // ProcurarDocs passes only codes 0 to 3, and each maps to one of
                                // the folders above.
                                if(_tipoDocumento == "0")
                                {
                                    pastaDestino = Original;
                                }
                                else if(_tipoDocumento == "1")
                                {
                                    pastaDestino = Email;
                                }
                                else if (_tipoDocumento == "2")
                                {
                                    pastaDestino = Extraido;
                                }
                                else if (_tipoDocumento == "3")
                                {
                                    pastaDestino = Padrao;
                                }

                                // Processa os diretórios
                                if (_tipoDocumento == "0") // Somente docs Originais sao recebidos no formato byte                           
                                {
                                    try
                                    {
                                        Console.WriteLine("pastaDestino: " + pastaDestino);
                                        File.WriteAllBytes(CaminhoNaPasta(pastaDestino, xmlLista.nome), Convert.FromBase64String(xmlLista.file));
                                    }
                                    catch (Exception exFS)
                                    {
                                        log.Error("Erro ao tentar gravar a nota: " + xmlLista.id_doc);
                                        log.Error(exFS.ToString());
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        Console.WriteLine("pastaDestino: " + pastaDestino);
                                        _fileSystem.CreateFile(CaminhoNaPasta(pastaDestino, xmlLista.nome), xmlLista.file);
                                    }
                                    catch (Exception exFS)
                                    {
                                        log.Error("Erro ao tentar gravar a nota: " + xmlLista.id_doc);
                                        log.Error(exFS.ToString());
                                    }
                                }


                            }
                            catch (Exception ex)
                            {
                                log.Error("Erro ao ler nota " + xmlLista.id_doc);
                                log.Error(ex.ToString());
                            }
                            Console.WriteLine("Último NSU - Consultado: " + xmlLista.nsu);
                        }

                        // Same paging rule as BaixarXML: the last nsu on the page is the resume
                        // point, and an empty list throws, which the outer catch logs and turns
                        // into loop exit.
                        var ultimoNsu = retornoXml.documentos.LastOrDefault().nsu;

                        // Grava no XML o último NSU de acordo com o tipo de documento informado.
                        GravarUltimoId(_xmlControle, _tipoDocumento, ultimoNsu);

                        // The next page starts at the saved value. A failing fetch below is caught
                        // by the page catch and ends the loop, but only after the id has already
                        // been saved.
                        chamadaDownload.nsuDfe = ultimoNsu;

                        retornoXml = wsserver.Download(chamadaDownload);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Erro ao baixar os docs.");
                        log.Error(ex.ToString());
                        // Once the loop stops, the next run starts from whatever id was saved
                        // last.
                        sair = false;
                    }
                }
            } while (sair);
        }

        /// <summary>
        /// Método que efetua o envio do arquivo XML para o sefaz.
        /// </summary>
        /// <param name="arquivosUploadsEmitidosRecebidos">Arquivos de upload a serem realizados</param>
        /// <param name="pastaProcessada">Pasta raiz para mover para documentos já processados</param>
        /// <param name="ArquivosInvalidos">Pasta raiz para mover os documentos inválidos</param>
        /// <param name="ArquivosNaoProcessados">Pasta raiz para mover para documentos que não foram processados</param>
        /// <param name="Usuario">Usuário par acessar o serviço do Sefaz</param>
        /// <param name="Senha">Senha para acessar o serviço do Sefaz</param>
        /// <param name="QuantidadeEnvio">Quantidade máxima de documentos para enviar por execução do robo</param>
        private static void enviarDFe(string[] arquivosUploadsEmitidosRecebidos, string pastaProcessada, string ArquivosInvalidos, string ArquivosNaoProcessados, string Usuario, string Senha, int QuantidadeEnvio)
        {
            // An empty array returns at once; GetFiles must return an array, not null, since
            // Length is read directly.
            if (arquivosUploadsEmitidosRecebidos.Length == 0)
            {
                Console.WriteLine("Não há documentos emitidos para fazer upload.");
                return;
            }

            Console.WriteLine("Percorre lista de documentos para fazer upload. " + arquivosUploadsEmitidosRecebidos.Length + " arquivos.");

            int contador = 0;
            foreach (string _arquivo in arquivosUploadsEmitidosRecebidos)
            {
                try
                {
                    // The counter rises before the cap test and also counts invalid files, so with
                    // QuantidadeEnvio 50 at most 50 files are handled and the 51st ends the batch.
                    contador++;
                    if (contador > QuantidadeEnvio)
                    {
                        Console.WriteLine("Excedeu a quantidade de envio: " + QuantidadeEnvio);
                        break;
                    }

                    string conteudoXML = null;
                    // trataArquivos moves an invalid file to ArquivosInvalidos itself and returns
                    // null. On text it cannot parse it throws, and the catch below then moves the
                    // file to ArquivosNaoProcessados.
                    string chave = trataArquivos(_arquivo, ArquivosInvalidos, out conteudoXML);

                    // Efetua o envio do documento para o SEFAZ.
                    // Somente se o arquivo a enviar for válido.
                    if (chave != null)
                    {
                        var chamadaDocumento = new ChamadaInclusao();
                        chamadaDocumento.usuario = Usuario;
                        chamadaDocumento.senha = Senha;
                        chamadaDocumento.documento = conteudoXML;

                        // A new client is opened and closed for each file. If Inclusao throws,
                        // Close is not reached and the exception takes the catch branch.
                        var wsserverinclusao = new DFeClient();
                        RetornoInclusao respostaSefaz = wsserverinclusao.Inclusao(chamadaDocumento);
                        wsserverinclusao.Close();

                        // Only code 0 moves the file; any other code leaves it in the upload
                        // folder, so it is sent again on the next run.
                        if (respostaSefaz.statusGeral.codigo.Equals("0"))
                        {
                            // Efetua a movimentação do arquivo já processado.
                            string filial = chave.Substring(2, 2);
                            // The subfolder name joins characters 2-3 and 4-5 of the chave: a
                            // chave starting 352310 goes to pastaProcessada/2310.
                            string grupo = chave.Substring(4, 2);
                            string destinationPath = Path.Combine(pastaProcessada, filial + grupo);
                            if (!_fileSystem.DirectoryExists(destinationPath))
                            {
                                Console.WriteLine("Criada pasta de destino: " + destinationPath);
                                _fileSystem.CreateFolder(destinationPath);
                            }

                            string name = _fileSystem.GetFileInfoName(_arquivo);

                            Console.WriteLine("Movendo arquivo processado para: \"" + destinationPath + "\".");
                            _fileSystem.FileMove(_arquivo, Path.Combine(destinationPath, name));
                        }
                        else
                        {
                            Console.WriteLine("Não foi possível enviar....");
                            Console.WriteLine("Código: " + respostaSefaz.statusGeral.codigo);
                            Console.WriteLine("Mensagem: " + respostaSefaz.statusGeral.mensagem);
                        }
                    }
                }
                catch (Exception) // Caso ocorra algum erro, tenta move o documento para a pasta de não processadas.
                {
                    // Efetua a movimentação do arquivo não processado.
                    try
                    {
                        // Any error while moving is swallowed, so this catch never lets an
                        // exception end the batch.
                        string name = _fileSystem.GetFileInfoName(_arquivo);
                        log.Error("Movendo arquivo não processado para: \"" + ArquivosNaoProcessados + "\".");
                        _fileSystem.FileMove(_arquivo, Path.Combine(ArquivosNaoProcessados, name));
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Método que efetua o envio dos arquivos para o sefaz da opção Docs.
        /// </summary>
        /// <param name="arquivosUploadsEmitidosRecebidos">Arquivos de upload a serem realizados</param>
        /// <param name="pastaProcessada">Pasta raiz para mover para documentos já processados</param>
        /// <param name="ArquivosInvalidos">Pasta raiz para mover os documentos inválidos</param>
        /// <param name="ArquivosNaoProcessados">Pasta raiz para mover para documentos que não foram processados</param>
        /// <param name="Usuario">Usuário par acessar o serviço do Sefaz</param>
        /// <param name="Senha">Senha para acessar o serviço do Sefaz</param>
        /// <param name="QuantidadeEnvio">Quantidade máxima de documentos para enviar por execução do robo</param>
        private static void enviarDOCs(string[] arquivosUploadsEmitidosRecebidos, string pastaProcessada, string ArquivosInvalidos, string ArquivosNaoProcessados, string Usuario, string Senha, int QuantidadeEnvio)
        {
            // Same flow and cap as enviarDFe, but files are not validated: trataArquivosDocs only
            // reads their bytes, and each file is sent together with its name to the DOCs service.
            if (arquivosUploadsEmitidosRecebidos.Length == 0)
            {
                Console.WriteLine("Não há documentos emitidos para fazer upload.");
                return;
            }

            Console.WriteLine("Percorre lista de documentos para fazer upload. " + arquivosUploadsEmitidosRecebidos.Length + " arquivos.");

            int contador = 0;
            foreach (string _arquivo in arquivosUploadsEmitidosRecebidos)
            {
                try
                {
                    contador++;
                    if (contador > QuantidadeEnvio)
                    {
                        Console.WriteLine("Excedeu a quantidade de envio: " + QuantidadeEnvio);
                        break;
                    }

                    byte[] conteudoXML = null;

                    // The return value is ignored, so every readable file is sent.
                    // File.ReadAllBytes reads the local disk whichever file system is in use.
                    trataArquivosDocs(_arquivo, ArquivosInvalidos, out conteudoXML);

                    // Efetua o envio do documento para o SEFAZ.
                    var chamadaDocumento = new WSDOCs.ChamadaInclusaoDocs();
                    chamadaDocumento.usuario = Usuario;
                    chamadaDocumento.senha = Senha;
                    chamadaDocumento.documento = conteudoXML;
                    chamadaDocumento.filename = _fileSystem.GetFileInfoName(_arquivo);

                    var wsserverinclusao = new WSDOCs.DOCsClient();
                    WSDOCs.RetornoInclusao respostaSefaz = wsserverinclusao.Inclusao(chamadaDocumento);
                    wsserverinclusao.Close();

                    if (respostaSefaz.statusGeral.codigo.Equals("0"))
                    {
                        // Efetua a movimentação do arquivo já processado.
                        string ano = DateTime.Now.ToString("yy");
                        // Processed DOCs are grouped by the current clock, not by anything in the
                        // document: the two-digit year and the two-digit month are joined into a
                        // four-character folder name.
                        string mes = DateTime.Now.ToString("MM");

                        string destinationPath = Path.Combine(pastaProcessada, ano + mes);
                        if (!_fileSystem.DirectoryExists(destinationPath))
                        {
                            Console.WriteLine("Criada pasta de destino: " + destinationPath);
                            _fileSystem.CreateFolder(destinationPath);
                        }

                        string name = _fileSystem.GetFileInfoName(_arquivo);

                        // If a file of that name is already in the month folder, the upload is
                        // removed with File.Delete instead of being moved, so the earlier copy is
                        // kept.
                        if (!_fileSystem.FileExists(destinationPath + "/" + name))
                        {
                            Console.WriteLine("Movendo arquivo processado para: \"" + destinationPath + "\".");
                            _fileSystem.FileMove(_arquivo, Path.Combine(destinationPath, name));
                        }
                        else
                        {
                            File.Delete(_arquivo);
                        }
                    }
                    else
                    {
                        Console.WriteLine("Não foi possível enviar....");
                        Console.WriteLine("Código: " + respostaSefaz.statusGeral.codigo);
                        Console.WriteLine("Mensagem: " + respostaSefaz.statusGeral.mensagem);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Erro ao enviar o documento: " + _arquivo);
                    log.Error(ex.ToString());
                }
            }
        }
        #endregion

        #region MetodosAuxiliares
        /// <summary>
        /// Monta o caminho do arquivo dentro da pasta informada, aceitando apenas um nome simples de arquivo.
        /// </summary>
        /// <param name="pasta">Pasta de destino</param>
        /// <param name="nome">Nome do arquivo</param>
        /// <returns>Caminho completo do arquivo</returns>
        private static string CaminhoNaPasta(string pasta, string nome)
        {
            // Path.GetFileName drops any directory part, so comparing its result with nome rejects
            // names like sub/a.xml. Empty, dot and dot-dot names are refused too, so the returned
            // path always sits directly inside pasta.
            string arquivo = Path.GetFileName(nome);
            if (string.IsNullOrEmpty(arquivo) || arquivo != nome || arquivo == "." || arquivo == "..")
            {
                throw new InvalidOperationException("Nome de arquivo inválido: " + nome);
            }
            return Path.Combine(pasta, arquivo);
        }

        /// <summary>
        /// Método que retorna a pasta para gravar os XMLs de acordo com o parâmetro _organizacaoPastas.
        /// </summary>
        /// <param name="_xml">Valor do Xml para validar se é nfe ou cte</param>
        /// <param name="_chave">Chave para retirar a data de emissão, caso haja pastagem por datas</param>
        /// <param name="_pasta">Pasta comum com todos os arquivos em raiz</param>
        /// <returns>String</returns>
        private string ObterNomePasta(XDocument _xml, string _chave, string _pasta)
        {
            // Year and month default to the current clock: the full year, and the month padded by
            // 0#, so 3 becomes 03. A non-empty chave replaces them with its characters 2-3 and
            // 4-5, so chave 352310... gives ano 23, mes 10 and the folder 2310. Modes 1 and 2 use
            // the emitter number, 3 and 4 the recipient; 2 and 4 add the year-month level, and any
            // other value keeps _pasta.
            string ano = DateTime.Now.Year.ToString();
            string mes = DateTime.Now.Month.ToString("0#");
            // The emitter number is read for every mode, so a document whose emitter lookup throws
            // fails here even in modes 3 and 4.
            string cnpj = ObterCNPJEmitenteDestinatario(_xml);

            if (!string.IsNullOrEmpty(_chave))
            {
                ano = _chave.Substring(2, 2);
                mes = _chave.Substring(4, 2);
            }

            switch (_organizacaoPastas)
            {
                case "1": return Path.Combine(_pasta, cnpj);
                case "2": return Path.Combine(_pasta, cnpj, (ano + mes));
                case "3":
                    // An empty recipient number from a CTe makes Path.Combine return the parent
                    // folder unchanged.
                    cnpj = ObterCNPJEmitenteDestinatario(_xml, false);
                    return Path.Combine(_pasta, cnpj);
                case "4":
                    cnpj = ObterCNPJEmitenteDestinatario(_xml, false);
                    return Path.Combine(_pasta, cnpj, (ano + mes));
                default: return _pasta;
            }
        }

        /// <summary>
        /// Método que retorna o CNPJ do Emitente ou Destinatário de acordo com o informado no parâmetro _emitente
        /// </summary>
        /// <param name="_xml">XML para ler os dados</param>
        /// <param name="_emitente">Tipo de documento para retornar: True - Emitente / False - Destinatário</param>
        /// <returns>String com o CNPJ</returns> 
        private string ObterCNPJEmitenteDestinatario(XDocument _xml, bool _emitente = true)
        {
            // Detects the document kind by looking for NFe or CTe elements anywhere in the tree,
            // and looks for CTeOS only when neither is present.
            XNamespace nfe = "http://www.portalfiscal.inf.br/nfe";
            XNamespace cte = "http://www.portalfiscal.inf.br/cte";

            var tipoNFe = _xml.Descendants(nfe + "NFe");
            var tipoCTe = _xml.Descendants(cte + "CTe");

            if (!tipoNFe.Any() && !tipoCTe.Any())
            {
                tipoCTe = _xml.Descendants(cte + "CTeOS");
            }

            // For NFe, a CPF is preferred over a CNPJ on both sides. If neither is present,
            // FirstOrDefault gives null and reading Value throws.
            if (tipoNFe.Any())
            {
                var infNFe = _xml.Descendants(nfe + "NFe").Elements(nfe + "infNFe");
                var emit = infNFe.Elements(nfe + "emit");
                var emitCNPJ = emit.Elements(nfe + "CNPJ");
                var emitCPF = emit.Elements(nfe + "CPF");

                var dest = infNFe.Elements(nfe + "dest");
                var destCNPJ = dest.Elements(nfe + "CNPJ");
                var destCPF = dest.Elements(nfe + "CPF");

                if (_emitente)
                {
                    if (emitCPF.FirstOrDefault() != null)
                    {
                        return emitCPF.FirstOrDefault().Value;
                    }

                    return emitCNPJ.FirstOrDefault().Value;
                }

                if (destCPF.FirstOrDefault() != null)
                {
                    return destCPF.FirstOrDefault().Value;
                }

                return destCNPJ.FirstOrDefault().Value;
            }
            else if (tipoCTe.Any())
            {
                // Looks up CTe again and falls back to CTeOS, mirroring the detection above. The
                // emitter side looks only for a CNPJ; when it is absent, the method falls through
                // to return null.
                var documentoCTe = _xml.Descendants(cte + "CTe");
                if (!documentoCTe.Any())
                {
                    documentoCTe = _xml.Descendants(cte + "CTeOS");
                }
                var infCTe = documentoCTe.Elements(cte + "infCte");
                var emit = infCTe.Elements(cte + "emit").Elements(cte + "CNPJ");

                var dest = infCTe.Elements(cte + "dest");
                var destCNPJ = dest.Elements(cte + "CNPJ");
                var destCPF = dest.Elements(cte + "CPF");


                if (_emitente)
                {
                    if (emit.FirstOrDefault() != null)
                    {
                        return emit.FirstOrDefault().Value;
                    }
                }
                else
                {
                    if (destCPF.FirstOrDefault() != null)
                    {
                        return destCPF.FirstOrDefault().Value;
                    }

                    if (destCNPJ.FirstOrDefault() != null)
                    {
                        return destCNPJ.FirstOrDefault().Value;
                    }

                    // A CTe with no recipient CPF or CNPJ yields an empty string, which keeps
                    // files in the base folder.
                    return "";
                }
            }

            // Null comes back for a document that is neither NFe, CTe nor CTeOS; ObterNomePasta
            // then passes it to Path.Combine, which throws.
            return null;
        }

        /// <summary>
        /// Método que realiza a validação inicial do arquivo a ser enviado. 
        /// O método valida se o arquivo é válido e movimenta para a pasta de errados.
        /// </summary>
        /// <param name="arquivo">Nome do arquivo a enviar</param>
        /// <param name="ArquivosInvalidos">Pasta raiz onde os arquivos inválidos serão colocandos</param>
        /// <param name="conteudoXML">Conteúdo do arquivo xml. Utilizado na criação dos diretórios.</param>
        /// <returns>Chave do DFe caso o arquivo esteja ok para enviar o SEFAZ</returns>
        private static string trataArquivos(string arquivo, string ArquivosInvalidos, out string conteudoXML)
        {
            // Validates one upload file in three steps, moving it to ArquivosInvalidos and
            // returning null at the first failure. The name must end in .xml in any case, the
            // content must be non-empty, and the root must hold an NFe, CTe or CTeOS child with a
            // key. On success, conteudoXML carries the cleaned text the caller sends.
            string fileInfo = _fileSystem.GetFileInfoName(arquivo);

            conteudoXML = null;

            // Checando se o arquivo é válido, se não for, move para pasta para arquivos inválidos (problemáticos)

            Console.WriteLine("Verificando arquivo: " + fileInfo);

            // The name test reads the last four characters. A name shorter than four characters
            // that contains a dot makes Substring throw, and enviarDFe catches that by moving the
            // file to ArquivosNaoProcessados.
            if (!fileInfo.Contains(".") || !fileInfo.Substring(fileInfo.Length - 4, 4).ToLower().Equals(".xml"))
            {
                Console.WriteLine("Movendo arquivo inválido (nome inválido): \"" + fileInfo + "\".");
                _fileSystem.FileMove(arquivo, Path.Combine(ArquivosInvalidos, fileInfo));
                return null;
            }


            conteudoXML = _fileSystem.ReadFile(arquivo);

            if (string.IsNullOrEmpty(conteudoXML))
            {
                Console.WriteLine("Movendo arquivo inválido (Vazio): \"" + fileInfo + "\".");
                _fileSystem.FileMove(arquivo, Path.Combine(ArquivosInvalidos, fileInfo));
                return null;
            }
            else
            {
                // Real CR, LF and tab characters, and also their escaped two-character forms, are
                // removed before parsing and sending, so element text loses them too. For example,
                // text like C:\new\x becomes C:ew\x.
                if (conteudoXML.Contains("\r") || conteudoXML.Contains("\n") || conteudoXML.Contains("\t") || conteudoXML.Contains("\\r") || conteudoXML.Contains("\\n") || conteudoXML.Contains("\\t"))
                {
                    conteudoXML = conteudoXML.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("\\r", "").Replace("\\n", "").Replace("\\t", "");
                }
            }


            // XElement.Parse throws on malformed text; that is not caught here and reaches
            // enviarDFe's catch.
            XElement xml = XElement.Parse(conteudoXML);
            string chave;



            if (!EhDFE(xml, out chave))
            {
                Console.WriteLine("Movendo arquivo inválido (Não é DFe): \"" + fileInfo + "\".");
                _fileSystem.FileMove(arquivo, Path.Combine(ArquivosInvalidos, fileInfo));
                return null;
            }
            else
            {
                Console.WriteLine("Arquivo ok.");
            }

            return chave;
        }

        /// <summary>
        /// Reads the whole file as bytes into conteudoXML and always returns an empty string; it
        /// checks nothing and never uses ArquivosInvalidos, so every readable file goes on to
        /// upload.
        /// </summary>
        private static string trataArquivosDocs(string arquivo, string ArquivosInvalidos, out byte[] conteudoXML)
        {
            string fileInfo = _fileSystem.GetFileInfoName(arquivo);

            conteudoXML = File.ReadAllBytes(arquivo);

            Console.WriteLine("Verificando arquivo: " + fileInfo);

            return "";
        }

        /// <summary>
        /// Looks for NFe, CTe or CTeOS only as direct children of the root, so a file whose root is
        /// the NFe element itself is not recognised and goes to the invalid folder. The Id of the
        /// first infNFe or infCte is lowercased and stripped of nfe and cte, so NFe3523... becomes
        /// 3523.... A later match overwrites an earlier one, and an empty result returns false.
        /// </summary>
        private static bool EhDFE(XElement xml, out string chave)
        {
            XNamespace infNFe = "http://www.portalfiscal.inf.br/nfe";
            XNamespace infCte = "http://www.portalfiscal.inf.br/cte";

            chave = null;

            if (xml.Elements(infNFe + "NFe").FirstOrDefault() != null)
            {
                chave = ObterValorAtributoXML(xml.ToString(SaveOptions.DisableFormatting), "infNFe", "Id", infNFe.ToString());
            }
            if (xml.Elements(infCte + "CTe").FirstOrDefault() != null)
            {
                chave = ObterValorAtributoXML(xml.ToString(SaveOptions.DisableFormatting), "infCte", "Id", infCte.ToString());
            }
            if (xml.Elements(infCte + "CTeOS").FirstOrDefault() != null)
            {
                chave = ObterValorAtributoXML(xml.ToString(SaveOptions.DisableFormatting), "infCte", "Id", infCte.ToString());
            }
            if (!string.IsNullOrEmpty(chave))
            {
                chave = chave.ToLower().Replace("nfe", "").Replace("cte", "");
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Obter o valor do parametro conforme as chaves informadas (Elemento e Atributo), somente para arquivos XML
        /// </summary>
        /// <param name="_xml">Texto do xml</param>
        /// <param name="_elemento">Elemento</param>
        /// <param name="_atributo">Atributo do elemento</param>
        /// <param name="_namespace">Namespace qualificador (http://www.portalfiscal.inf.br/cte)</param>
        /// <returns>String com o conteúdo do atributo</returns>
        private static string ObterValorAtributoXML(string _xml, string _elemento, string _atributo, string _namespace = "")
        {
            // Reparses the text and takes the first element with the given local name in the given
            // namespace, or with no namespace when none exists there, and returns its attribute.
            // An absent element or attribute yields an empty string, which EhDFE treats as not a
            // DFe. The fallback runs only when no namespaced element exists, so a namespaced
            // element without the attribute still gives empty.
            XDocument doc = XDocument.Parse(_xml);
            XNamespace ns = _namespace;
            var nodes = doc.Descendants(ns + _elemento);

            XElement element;
            if (nodes.Any())
            {
                element = nodes.First();
                if (element.HasAttributes)
                {
                    XAttribute attr = element.Attribute(_atributo);
                    if (attr != null)
                    {
                        return attr.Value;
                    }
                }
            }
            else
            {
                ns = "";
                nodes = doc.Descendants(ns + _elemento);
                if (nodes.Any())
                {
                    element = nodes.First();
                    if (element.HasAttributes)
                    {
                        XAttribute attr = element.Attribute(_atributo);
                        if (attr != null)
                        {
                            return attr.Value;
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Holds the lowercased text of the emitidos, recebidos, terceiros and docs children of one
        /// control element; a child missing from the file stays null.
        /// </summary>
        public class TipoDocumento
        {
            public string emitidos { get; set; }
            public string recebidos { get; set; }
            public string terceiros { get; set; }
            public string docs { get; set; }
        }

        /// <summary>
        /// Holds the same kind of values for the four doc kinds, filled by DocsTipoDocumento from
        /// elements named original, email, extraido and padrao.
        /// </summary>
        public class TipoDocumentoDocs
        {
            public string extraido { get; set; }
            public string email { get; set; }
            public string padrao { get; set; }
            public string original { get; set; }
        }

        public class Docs
        {
            public string arquivos { get; set; }
        }

        /// <summary>
        /// Método que carrega no objeto de retorno o conteúdo da tag informada.
        /// </summary>
        /// <param name="_xml">Conteúdo xml</param>
        /// <param name="_elemento">Elemento a carregar</param>
        /// <param name="_namespace">Namespace do elemento. O padrão para o xml de controle é vazio.</param>
        /// <returns>Objeto TipoDocumento com o conteúdo do elemento</returns>
        private static TipoDocumento CarregarPropriedadesControle(string _xml, string _elemento, string _namespace = "")
        {
            // Collects every element with the given name at any depth and feeds each of their
            // direct children to PopularTipoDocumento, so when the name appears twice the later
            // child wins. Names are compared through Name.ToString(), which puts a namespace in
            // braces, so only children without a namespace fill the result.
            TipoDocumento tipo = new TipoDocumento();

            XDocument doc = XDocument.Parse(_xml);
            XNamespace ns = _namespace;
            var nodes = doc.Descendants(ns + _elemento);

            if (nodes.Any())
            {
                foreach (var element in nodes.Elements())
                {
                    PopularTipoDocumento(element.Name.ToString(), element.Value, ref tipo);
                }
            }
            else
            {
                // The fallback to no namespace only matters when a namespace was passed; callers
                // here pass none, so it repeats the same search.
                ns = "";
                nodes = doc.Descendants(ns + _elemento);
                if (nodes.Any())
                {
                    foreach (var element in nodes.Elements())
                    {
                        PopularTipoDocumento(element.Name.ToString(), element.Value, ref tipo);
                    }
                }
            }

            return tipo;
        }

        /// <summary>
        /// Same search as CarregarPropriedadesControle, but fills TipoDocumentoDocs through
        /// DocsTipoDocumento; a matching element with no child elements adds nothing.
        /// </summary>
        private static TipoDocumentoDocs CarregarDocsPropriedadesControle(string _xml, string _elemento, string _namespace = "")
        {
            TipoDocumentoDocs tipo = new TipoDocumentoDocs();

            XDocument doc = XDocument.Parse(_xml);
            XNamespace ns = _namespace;
            var nodes = doc.Descendants(ns + _elemento);

            if (nodes.Any())
            {
                foreach (var element in nodes.Elements())
                {
                    DocsTipoDocumento(element.Name.ToString(), element.Value, ref tipo);
                }
            }
            else
            {
                ns = "";
                nodes = doc.Descendants(ns + _elemento);
                if (nodes.Any())
                {
                    foreach (var element in nodes.Elements())
                    {
                        DocsTipoDocumento(element.Name.ToString(), element.Value, ref tipo);
                    }
                }
            }

            return tipo;
        }


        /// <summary>
        /// Método que popula o Objeto TipoDocumentoDocs com o valor do elemento.
        /// </summary>
        /// <param name="nome">Nome do elemento</param>
        /// <param name="valor">Conteúdo do elemento</param>
        /// <param name="tipo">Objeto TipoDocumentoDocs</param>
        private static void DocsTipoDocumento(string nome, string valor, ref TipoDocumentoDocs tipo)
        {
            // Values are lowercased, so X and x both switch a kind on, and stored resume values
            // come back lowercased. Unknown names are ignored.
            if (!string.IsNullOrEmpty(valor))
            {
                valor = valor.ToLower();
            }
            if (nome == "original")
            {
                tipo.original = valor;
            }
            if (nome == "email")
            {
                tipo.email = valor;
            }
            if (nome == "extraido")
            {
                tipo.extraido = valor;
            }
            if (nome == "padrao")
            {
                tipo.padrao = valor;
            }
        }

        /// <summary>
        /// Método que popula o Objeto TipoDocumento com o valor do elemento.
        /// </summary>
        /// <param name="nome">Nome do elemento</param>
        /// <param name="valor">Conteúdo do elemento</param>
        /// <param name="tipo">Objeto TipoDocumento</param>
        private static void PopularTipoDocumento(string nome, string valor, ref TipoDocumento tipo)
        {
            // Same mapping for TipoDocumento: an element name outside the four known ones is
            // ignored, and null or empty text is kept as it is.
            if (!string.IsNullOrEmpty(valor))
            {
                valor = valor.ToLower();
            }
            if (nome == "emitidos")
            {
                tipo.emitidos = valor;
            }
            if (nome == "recebidos")
            {
                tipo.recebidos = valor;
            }
            if (nome == "terceiros")
            {
                tipo.terceiros = valor;
            }
            if (nome == "docs")
            {
                tipo.docs = valor;
            }
        }

        /// <summary>
        /// Grava o último Id dos docs no arquivo XML de Controle
        /// </summary>
        /// <param name="_xml">XML com a estrutura do arquivo de controle</param>
        /// <param name="tipoDocumento">Tipo de doc: 0 - Original / 1 - Email / 2 - Extraido / 3 - Padrao</param>
        /// <param name="valor">Novo Id para gravar</param>
        private static void GravarUltimoId(string _xml, string tipoDocumento, string valor)
        {
            // Rewrites one child of the docs element, picked by tipoDocumento 0 to 3, then saves
            // the whole document to _pathControleXML and reloads _xmlControle, so the next read or
            // write starts from this change. The value is lowercased first. An unknown code still
            // saves the file with no change, and a file without a docs element is left untouched.
            if (!string.IsNullOrEmpty(valor))
            {
                valor = valor.ToLower();
            }
            // It parses the string passed in, not the file on disk, so callers must pass the
            // current _xmlControle; an older copy would overwrite values saved since.
            XDocument doc = XDocument.Parse(_xml);
            XNamespace ns = "";

            var nodes = doc.Descendants(ns + "docs");

            if (nodes.Any())
            {
                foreach (var element in nodes.Elements())
                {
                    if (tipoDocumento.Equals("0") && element.Name.ToString() == "original")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("1") && element.Name.ToString() == "email")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("2") && element.Name.ToString() == "extraido")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("3") && element.Name.ToString() == "padrao")
                    {
                        element.SetValue(valor);
                        break;
                    }
                }

                // Reading the file back makes _xmlControle match exactly what Save wrote,
                // including the formatting it chose.
                doc.Save(_pathControleXML);

                using (var objReader = new StreamReader(_pathControleXML, true))
                {
                    _xmlControle = objReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Grava o último NSU no arquivo XML de Controle
        /// </summary>
        /// <param name="_xml">XML com a estrutura do arquivo de controle</param>
        /// <param name="tipoDocumento">Tipo de se trabalhar NSU: 1 - Emitidas / 0 - Recebida / 3 - Terceiros</param>
        /// <param name="valor">Novo NSU para gravar</param>
        private static void GravarUltimoNSU(string _xml, string tipoDocumento, string valor)
        {
            // Same save-and-reload cycle for the NSU element, with codes 0 recebidos, 1 emitidos,
            // 3 terceiros and 4 docs; BaixarXML passes only the first three. The loop stops at the
            // first matching child across all NSU elements found.
            if (!string.IsNullOrEmpty(valor))
            {
                valor = valor.ToLower();
            }
            XDocument doc = XDocument.Parse(_xml);
            XNamespace ns = "";

            var nodes = doc.Descendants(ns + "NSU");

            if (nodes.Any())
            {
                foreach (var element in nodes.Elements())
                {
                    if (tipoDocumento.Equals("0") && element.Name.ToString() == "recebidos")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("1") && element.Name.ToString() == "emitidos")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("3") && element.Name.ToString() == "terceiros")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("4") && element.Name.ToString() == "docs")
                    {
                        element.SetValue(valor);
                        break;
                    }
                }

                doc.Save(_pathControleXML);

                using (var objReader = new StreamReader(_pathControleXML, true))
                {
                    _xmlControle = objReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Same cycle for nsuEventos with codes 0, 1 and 3. It runs once per BaixarEventos call,
        /// with the ultNsu the service returned.
        /// </summary>
        private static void GravarUltimoNSUEvento(string _xml, string tipoDocumento, string valor)
        {
            if (!string.IsNullOrEmpty(valor))
            {
                valor = valor.ToLower();
            }
            XDocument doc = XDocument.Parse(_xml);
            XNamespace ns = "";

            var nodes = doc.Descendants(ns + "nsuEventos");

            if (nodes.Any())
            {
                foreach (var element in nodes.Elements())
                {
                    if (tipoDocumento.Equals("0") && element.Name.ToString() == "recebidos")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("1") && element.Name.ToString() == "emitidos")
                    {
                        element.SetValue(valor);
                        break;
                    }
                    else if (tipoDocumento.Equals("3") && element.Name.ToString() == "terceiros")
                    {
                        element.SetValue(valor);
                        break;
                    }
                }

                doc.Save(_pathControleXML);

                using (var objReader = new StreamReader(_pathControleXML, true))
                {
                    _xmlControle = objReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Builds a PDF through CTe_Util.Util into a temporary file and copies its bytes to
        /// CaminhodoPDF through _fileSystem, unless that path already exists. It returns the
        /// library's result text, a success message when the file was already there, or XML com
        /// problema on any exception. BaixarXML ignores the return value.
        /// </summary>
        public string geraPDFDacte(string _xml, string CaminhodoPDF)
        {
            string retorno = "";
            try
            {
                CTe_Util.Util UtilPDFCTe = new CTe_Util.Util();

                // Parsing first means malformed input throws here and lands in the catch before
                // the library is called.
                XElement xmlCTe = XElement.Parse(_xml);
                string result = "";

                if (!_fileSystem.FileExists(CaminhodoPDF))
                {
                    // The temporary name is the same on every call, so each call reuses one file
                    // in the temp folder.
                    string CaminhoTemporario = Path.Combine(Path.GetTempPath(), Guid.Empty.ToString() + "temp.pdf");

                    UtilPDFCTe.geraPdfDACTE(xmlCTe.ToString(), "", "S", "N", "[ARQUIVO=" + CaminhoTemporario + "]", out result);
                    _fileSystem.CreateFile(CaminhodoPDF, File.ReadAllBytes(CaminhoTemporario));

                }
                else
                {
                    result = "Documento Gerado com Sucesso";
                }
                retorno = result;
            }
            catch
            {
                retorno = "XML com problema";
            }
            return retorno;
        }

        /// <summary>
        /// Same steps as geraPDFDacte, using NFe_Util_2G.Util and geraPdfDANFE with the same
        /// temporary file name; here the catch returns the exception text instead of a fixed
        /// message.
        /// </summary>
        public string geraPDFDanfe(string _xml, string CaminhodoPDF)
        {
            string retorno = "";
            try
            {
                NFe_Util_2G.Util UtilPDFDanfe = new NFe_Util_2G.Util();

                XElement xmlNfe = XElement.Parse(_xml);
                string result = "";

                // BaixarXML calls this after geraPDFDacte on the same path, so when geraPDFDacte
                // already produced the PDF, this check skips generation.
                if (!_fileSystem.FileExists(CaminhodoPDF))
                {
                    string CaminhoTemporario = Path.Combine(Path.GetTempPath(), Guid.Empty.ToString() + "temp.pdf");

                    UtilPDFDanfe.geraPdfDANFE(xmlNfe.ToString(), "", "S", "S", "S", "", "L", "[ARQUIVO=" + CaminhoTemporario + "]", ref result);
                    _fileSystem.CreateFile(CaminhodoPDF, File.ReadAllBytes(CaminhoTemporario));
                }
                else
                {
                    result = "Documento Gerado com Sucesso";
                }
                retorno = result;
            }
            catch (Exception ex)
            {
                retorno = ex.ToString();
            }
            return retorno;
        }
        #endregion
    }

}
