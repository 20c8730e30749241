using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Threading.Tasks;
using System.ServiceModel;

namespace DFeRobo.WSDFe
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName = "WSDFe.IDFe")]
    public interface IDFe
    {

        [OperationContractAttribute(Action = "http://tempuri.org/IDFe/Inclusao", ReplyAction = "http://tempuri.org/IDFe/InclusaoResponse")]
        RetornoInclusao Inclusao(ChamadaInclusao chamadaInclusao);

        [OperationContractAttribute(Action = "http://tempuri.org/IDFe/Inclusao", ReplyAction = "http://tempuri.org/IDFe/InclusaoResponse")]
        System.Threading.Tasks.Task<RetornoInclusao> InclusaoAsync(ChamadaInclusao chamadaInclusao);

        [OperationContractAttribute(Action = "http://tempuri.org/IDFe/Download", ReplyAction = "http://tempuri.org/IDFe/DownloadResponse")]
        RetornoDownload Download(ChamadaDownload chamadaDownload);

        [OperationContractAttribute(Action = "http://tempuri.org/IDFe/Download", ReplyAction = "http://tempuri.org/IDFe/DownloadResponse")]
        System.Threading.Tasks.Task<RetornoDownload> DownloadAsync(ChamadaDownload chamadaDownload);

        [OperationContractAttribute(Action = "http://tempuri.org/IDFe/DownloadEventos", ReplyAction = "http://tempuri.org/IDFe/DownloadEventosResponse")]
        RetornoDownloadEventos DownloadEventos(ChamadaDownloadEventos chamadaDownloadEventos);

        [OperationContractAttribute(Action = "http://tempuri.org/IDFe/DownloadEventos", ReplyAction = "http://tempuri.org/IDFe/DownloadEventosResponse")]
        System.Threading.Tasks.Task<RetornoDownloadEventos> DownloadEventosAsync(ChamadaDownloadEventos chamadaDownloadEventos);
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DFeClient : System.ServiceModel.ClientBase<IDFe>, IDFe
    {

        public DFeClient()
        {
        }

        public DFeClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public DFeClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public DFeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public DFeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public RetornoInclusao Inclusao(ChamadaInclusao chamadaInclusao)
        {
            return base.Channel.Inclusao(chamadaInclusao);
        }

        public System.Threading.Tasks.Task<RetornoInclusao> InclusaoAsync(ChamadaInclusao chamadaInclusao)
        {
            return base.Channel.InclusaoAsync(chamadaInclusao);
        }

        public RetornoDownload Download(ChamadaDownload chamadaDownload)
        {
            return base.Channel.Download(chamadaDownload);
        }

        public System.Threading.Tasks.Task<RetornoDownload> DownloadAsync(ChamadaDownload chamadaDownload)
        {
            return base.Channel.DownloadAsync(chamadaDownload);
        }

        public RetornoDownloadEventos DownloadEventos(ChamadaDownloadEventos chamadaDownloadEventos)
        {
            return base.Channel.DownloadEventos(chamadaDownloadEventos);
        }

        public System.Threading.Tasks.Task<RetornoDownloadEventos> DownloadEventosAsync(ChamadaDownloadEventos chamadaDownloadEventos)
        {
            return base.Channel.DownloadEventosAsync(chamadaDownloadEventos);
        }
    }
}
