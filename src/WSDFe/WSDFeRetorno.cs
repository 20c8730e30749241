using System.Runtime.Serialization;

namespace DFeRobo.WSDFe
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "RetornoDownloadEventos", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe.retorno")]
    public class RetornoDownloadEventos : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private Evento[] documentosField;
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
        public Evento[] documentos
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
    [DataContract(Name = "Evento", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe.retorno")]
    public class Evento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string chaveField;
        [OptionalField]
        private string xmlField;
        [OptionalField]
        private string descricaoField;
        [OptionalField]
        private string nsuEventoField;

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
        public string chave
        {
            get
            {
                return chaveField;
            }
            set
            {
                if ((object.ReferenceEquals(chaveField, value) != true))
                {
                    chaveField = value;
                    this.RaisePropertyChanged("chave");
                }
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string xml
        {
            get
            {
                return xmlField;
            }
            set
            {
                if ((object.ReferenceEquals(xmlField, value) != true))
                {
                    xmlField = value;
                    this.RaisePropertyChanged("xml");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string descricao
        {
            get
            {
                return descricaoField;
            }
            set
            {
                if ((object.ReferenceEquals(descricaoField, value) != true))
                {
                    descricaoField = value;
                    this.RaisePropertyChanged("descricao");
                }
            }
        }

        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string nsuEvento
        {
            get
            {
                return nsuEventoField;
            }
            set
            {
                if ((object.ReferenceEquals(nsuEventoField, value) != true))
                {
                    nsuEventoField = value;
                    this.RaisePropertyChanged("nsuEvento");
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
