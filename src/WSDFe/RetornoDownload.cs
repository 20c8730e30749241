using System.Runtime.Serialization;

namespace DFeRobo.WSDFe
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "RetornoInclusao", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe.retorno")]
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
    [DataContract(Name = "RetornoDownload", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe.retorno")]
    public class RetornoDownload : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private Documento[] documentosField;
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
        public Documento[] documentos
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
    [DataContract(Name = "Documento", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe.retorno")]
    public class Documento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string chaveDfeField;
        [OptionalField]
        private string dfeField;
        [OptionalField]
        private string nsuDfeField;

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
        public string chaveDfe
        {
            get
            {
                return chaveDfeField;
            }
            set
            {
                if ((object.ReferenceEquals(chaveDfeField, value) != true))
                {
                    chaveDfeField = value;
                    this.RaisePropertyChanged("chaveDfe");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string dfe
        {
            get
            {
                return dfeField;
            }
            set
            {
                if ((object.ReferenceEquals(dfeField, value) != true))
                {
                    dfeField = value;
                    this.RaisePropertyChanged("dfe");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string nsuDfe
        {
            get
            {
                return nsuDfeField;
            }
            set
            {
                if ((object.ReferenceEquals(nsuDfeField, value) != true))
                {
                    nsuDfeField = value;
                    this.RaisePropertyChanged("nsuDfe");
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
    [DataContract(Name = "StatusGeral", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe.retorno")]
    public class StatusGeral : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string codigoField;
        [OptionalField]
        private string mensagemField;
        [OptionalField]
        private string ultNsuField;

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

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string ultNsu
        {
            get
            {
                return ultNsuField;
            }
            set
            {
                if ((object.ReferenceEquals(ultNsuField, value) != true))
                {
                    ultNsuField = value;
                    this.RaisePropertyChanged("ultNsu");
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
