using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using System.ServiceModel;
using DFeRobo.WSDFe;

namespace DFeRobo.WSDOCs
{
    /// <summary>
    /// Contract for the DOCs web service. It reuses RetornoInclusao and ChamadaDownload from the
    /// WSDFe namespace, so changing those types also changes the messages this service sends and
    /// receives.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName = "WSDOCs.IDOCs")]
    public interface IDOCs
    {

        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Inclusao", ReplyAction = "http://tempuri.org/IDOCs/InclusaoResponse")]
        RetornoInclusao Inclusao(ChamadaInclusaoDocs chamadaInclusaoDocs);
        
        /// <summary>
        /// The sync and async methods share one SOAP action, so they are the same wire operation.
        /// Both must keep identical Action and ReplyAction values.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Inclusao", ReplyAction = "http://tempuri.org/IDOCs/InclusaoResponse")]
        System.Threading.Tasks.Task<RetornoInclusao> InclusaoAsync(ChamadaInclusaoDocs chamadaInclusaoDocs);
        
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Download", ReplyAction = "http://tempuri.org/IDOCs/DownloadResponse")]
        RetornoDownloadDocs Download(ChamadaDownload chamadaDownload);
        
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Download", ReplyAction = "http://tempuri.org/IDOCs/DownloadResponse")]
        System.Threading.Tasks.Task<RetornoDownloadDocs> DownloadAsync(ChamadaDownload chamadaDownload);
    }
}
