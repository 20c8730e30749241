using System.Runtime.Serialization;

namespace DFeRobo.WSDOCs
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "ChamadaInclusaoDocs", Namespace = "http://schemas.datacontract.org/2004/07/WSDOCs")]
    public class ChamadaInclusaoDocs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string usuarioField;
        [OptionalField]
        private string senhaField;
        [OptionalField]
        private byte[] documentoField;
        [OptionalField]
        private string filenameField;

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
        public byte[] documento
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

        [DataMember(Order = 3)]
        public string filename
        {
            get
            {
                return filenameField;
            }
            set
            {
                if ((object.ReferenceEquals(filenameField, value) != true))
                {
                    filenameField = value;
                    this.RaisePropertyChanged("filename");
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
    [DataContract(Name = "ChamadaDownload", Namespace = "http://schemas.datacontract.org/2004/07/WSDOCs")]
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
