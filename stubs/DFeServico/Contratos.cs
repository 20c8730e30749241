// Stand-in for the vendor's DF-e and DOCs web services: the server side of the robot's contracts
// WSDFe.IDFe and WSDOCs.IDOCs, with the synchronous operations only, the same Name, Namespace and
// Actions, and the robot's own data contracts.
using System.ServiceModel;

namespace DFeServico
{
    [ServiceContract(Name = "IDFe", Namespace = "http://tempuri.org/")]
    public interface IDFeServidor
    {
        [OperationContract(Action = "http://tempuri.org/IDFe/Inclusao", ReplyAction = "http://tempuri.org/IDFe/InclusaoResponse")]
        DFeRobo.WSDFe.RetornoInclusao Inclusao(DFeRobo.WSDFe.ChamadaInclusao chamadaInclusao);

        [OperationContract(Action = "http://tempuri.org/IDFe/Download", ReplyAction = "http://tempuri.org/IDFe/DownloadResponse")]
        DFeRobo.WSDFe.RetornoDownload Download(DFeRobo.WSDFe.ChamadaDownload chamadaDownload);

        [OperationContract(Action = "http://tempuri.org/IDFe/DownloadEventos", ReplyAction = "http://tempuri.org/IDFe/DownloadEventosResponse")]
        DFeRobo.WSDFe.RetornoDownloadEventos DownloadEventos(DFeRobo.WSDFe.ChamadaDownloadEventos chamadaDownloadEventos);
    }

    [ServiceContract(Name = "IDOCs", Namespace = "http://tempuri.org/")]
    public interface IDOCsServidor
    {
        [OperationContract(Action = "http://tempuri.org/IDOCs/Inclusao", ReplyAction = "http://tempuri.org/IDOCs/InclusaoResponse")]
        DFeRobo.WSDOCs.RetornoInclusao Inclusao(DFeRobo.WSDOCs.ChamadaInclusaoDocs chamadaInclusaoDocs);

        [OperationContract(Action = "http://tempuri.org/IDOCs/Download", ReplyAction = "http://tempuri.org/IDOCs/DownloadResponse")]
        DFeRobo.WSDOCs.RetornoDownloadDocs Download(DFeRobo.WSDOCs.ChamadaDownload chamadaDownload);
    }
}
