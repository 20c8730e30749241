/*
 * Declares the WCF contract and client proxy for the DOCs service. IDOCs maps each operation to a
 * SOAP action. DOCsClient forwards each call to the channel that ClientBase builds from the
 * endpoint configured for WSDOCs.IDOCs.
 */
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using System.ServiceModel;
using DFeRobo.WSDFe;

namespace DFeRobo.WSDOCs
{
    /// <summary>
    /// Contract for the DOCs web service. RetornoInclusao and ChamadaDownload are the WSDOCs types
    /// of the same names, not the WSDFe ones, so changing those types also changes the messages
    /// this service sends and receives.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName = "WSDOCs.IDOCs")]
    public interface IDOCs
    {

        /// <summary>
        /// The synchronous and Async forms share one Action, so both send the same SOAP message and
        /// a caller may use either.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Inclusao", ReplyAction = "http://tempuri.org/IDOCs/InclusaoResponse")]
        RetornoInclusao Inclusao(ChamadaInclusaoDocs chamadaInclusaoDocs);
        
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Inclusao", ReplyAction = "http://tempuri.org/IDOCs/InclusaoResponse")]
        System.Threading.Tasks.Task<RetornoInclusao> InclusaoAsync(ChamadaInclusaoDocs chamadaInclusaoDocs);
        
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Download", ReplyAction = "http://tempuri.org/IDOCs/DownloadResponse")]
        RetornoDownloadDocs Download(ChamadaDownload chamadaDownload);
        
        [global::System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IDOCs/Download", ReplyAction = "http://tempuri.org/IDOCs/DownloadResponse")]
        System.Threading.Tasks.Task<RetornoDownloadDocs> DownloadAsync(ChamadaDownload chamadaDownload);
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DOCsClient : System.ServiceModel.ClientBase<IDOCs>, IDOCs
    {

        /// <summary>
        /// This is the only constructor, so binding and address always come from configuration. If
        /// no endpoint matches the contract, ClientBase throws during construction.
        /// </summary>
        public DOCsClient()
        {
        }

        public RetornoInclusao Inclusao(ChamadaInclusaoDocs chamadaInclusaoDocs)
        {
            // Every call goes through the same channel, opened on first use. After a fault the
            // client can no longer be used, and a new DOCsClient is needed.
            return base.Channel.Inclusao(chamadaInclusaoDocs);
        }

        public System.Threading.Tasks.Task<RetornoInclusao> InclusaoAsync(ChamadaInclusaoDocs chamadaInclusaoDocs)
        {
            // The Task completes when the reply arrives. Faults from the service surface when it
            // is awaited.
            return base.Channel.InclusaoAsync(chamadaInclusaoDocs);
        }

        public RetornoDownloadDocs Download(ChamadaDownload chamadaDownload)
        {
            // The DOCs download returns RetornoDownloadDocs, not the WSDFe RetornoDownload.
            return base.Channel.Download(chamadaDownload);
        }

        public System.Threading.Tasks.Task<RetornoDownloadDocs> DownloadAsync(ChamadaDownload chamadaDownload)
        {
            return base.Channel.DownloadAsync(chamadaDownload);
        }
    }
}
