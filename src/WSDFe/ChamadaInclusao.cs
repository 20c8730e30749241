using System.Runtime.Serialization;

namespace DFeRobo.WSDFe
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "ChamadaInclusao", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe")]
    public class ChamadaInclusao : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string usuarioField;
        [OptionalField]
        private string senhaField;
        [OptionalField]
        private string documentoField;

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

        [DataMember]
        public string usuario
        {
            get
            {
                return usuarioField;
            }
            set
            {
                if ((object.ReferenceEquals(usuarioField, value) != true))
                {
                    usuarioField = value;
                    this.RaisePropertyChanged("usuario");
                }
            }
        }

        [DataMember(Order = 1)]
        public string senha
        {
            get
            {
                return senhaField;
            }
            set
            {
                if ((object.ReferenceEquals(senhaField, value) != true))
                {
                    senhaField = value;
                    this.RaisePropertyChanged("senha");
                }
            }
        }

        [DataMember(Order = 2)]
        public string documento
        {
            get
            {
                return documentoField;
            }
            set
            {
                if ((object.ReferenceEquals(documentoField, value) != true))
                {
                    documentoField = value;
                    this.RaisePropertyChanged("documento");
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
    [DataContract(Name = "ChamadaDownload", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe")]
    public class ChamadaDownload : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string usuarioField;
        [OptionalField]
        private string senhaField;
        [OptionalField]
        private string nsuDfeField;
        [OptionalField]
        private string dataInicioField;
        [OptionalField]
        private string tipoDocumentoField;
        [OptionalField]
        private bool apenasTransportadorField;
        [OptionalField]
        private string cnpjFilialField;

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

        [DataMember]
        public string usuario
        {
            get
            {
                return usuarioField;
            }
            set
            {
                if ((object.ReferenceEquals(usuarioField, value) != true))
                {
                    usuarioField = value;
                    this.RaisePropertyChanged("usuario");
                }
            }
        }

        [DataMember(Order = 1)]
        public string senha
        {
            get
            {
                return senhaField;
            }
            set
            {
                if ((object.ReferenceEquals(senhaField, value) != true))
                {
                    senhaField = value;
                    this.RaisePropertyChanged("senha");
                }
            }
        }

        [DataMember(Order = 2)]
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

        [DataMember(Order = 3)]
        public string dataInicio
        {
            get
            {
                return dataInicioField;
            }
            set
            {
                if ((object.ReferenceEquals(dataInicioField, value) != true))
                {
                    dataInicioField = value;
                    this.RaisePropertyChanged("dataInicio");
                }
            }
        }

        [DataMember(Order = 4)]
        public string tipoDocumento
        {
            get
            {
                return tipoDocumentoField;
            }
            set
            {
                if ((object.ReferenceEquals(tipoDocumentoField, value) != true))
                {
                    tipoDocumentoField = value;
                    this.RaisePropertyChanged("tipoDocumento");
                }
            }
        }

        [DataMember(Order = 5)]
        public bool apenasTransportador
        {
            get
            {
                return apenasTransportadorField;
            }
            set
            {
                if ((apenasTransportadorField.Equals(value) != true))
                {
                    apenasTransportadorField = value;
                    this.RaisePropertyChanged("apenasTransportador");
                }
            }
        }

        [DataMember(Order = 6)]
        public string cnpjFilial
        {
            get
            {
                return cnpjFilialField;
            }
            set
            {
                if ((object.ReferenceEquals(cnpjFilialField, value) != true))
                {
                    cnpjFilialField = value;
                    this.RaisePropertyChanged("cnpjFilial");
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
