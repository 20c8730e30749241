using System.Runtime.Serialization;

namespace DFeRobo.WSDOCs
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "RetornoInclusao", Namespace = "http://schemas.datacontract.org/2004/07/WSDOCs.retorno")]
    public class RetornoInclusao : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private StatusGeral statusGeralField;

        [System.ComponentModel.Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public StatusGeral statusGeral
        {
            get
            {
                return statusGeralField;
            }
            set
            {
                if ((object.ReferenceEquals(statusGeralField, value) != true))
                {
                    statusGeralField = value;
                    this.RaisePropertyChanged("statusGeral");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "RetornoDownloadDocs", Namespace = "http://schemas.datacontract.org/2004/07/WSDOCs.retorno")]
    public class RetornoDownloadDocs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private Docs[] documentosField;
        [OptionalField]
        private StatusGeral statusGeralField;

        [System.ComponentModel.Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public Docs[] documentos
        {
            get
            {
                return documentosField;
            }
            set
            {
                if ((documentosField != value))
                {
                    documentosField = value;
                    this.RaisePropertyChanged("documentos");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public StatusGeral statusGeral
        {
            get
            {
                return statusGeralField;
            }
            set
            {
                if ((object.ReferenceEquals(statusGeralField, value) != true))
                {
                    statusGeralField = value;
                    this.RaisePropertyChanged("statusGeral");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "Docs", Namespace = "http://schemas.datacontract.org/2004/07/WSDOCs.retorno")]
    public class Docs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string id_docField;
        [OptionalField]
        private string nomeField;
        [OptionalField]
        private string fileField;
        [OptionalField]
        private string nsuField;

        [System.ComponentModel.Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string id_doc
        {
            get
            {
                return id_docField;
            }
            set
            {
                if ((object.ReferenceEquals(id_docField, value) != true))
                {
                    id_docField = value;
                    this.RaisePropertyChanged("id_doc");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string nome
        {
            get
            {
                return nomeField;
            }
            set
            {
                if ((object.ReferenceEquals(nomeField, value) != true))
                {
                    nomeField = value;
                    this.RaisePropertyChanged("nome");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string file
        {
            get
            {
                return fileField;
            }
            set
            {
                if ((object.ReferenceEquals(fileField, value) != true))
                {
                    fileField = value;
                    this.RaisePropertyChanged("file");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string nsu
        {
            get
            {
                return nsuField;
            }
            set
            {
                if ((object.ReferenceEquals(nsuField, value) != true))
                {
                    nsuField = value;
                    this.RaisePropertyChanged("nsu");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "StatusGeral", Namespace = "http://schemas.datacontract.org/2004/07/WSDOCs.retorno")]
    public class StatusGeral : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string codigoField;
        [OptionalField]
        private string mensagemField;

        [System.ComponentModel.Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string codigo
        {
            get
            {
                return codigoField;
            }
            set
            {
                if ((object.ReferenceEquals(codigoField, value) != true))
                {
                    codigoField = value;
                    this.RaisePropertyChanged("codigo");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string mensagem
        {
            get
            {
                return mensagemField;
            }
            set
            {
                if ((object.ReferenceEquals(mensagemField, value) != true))
                {
                    mensagemField = value;
                    this.RaisePropertyChanged("mensagem");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
