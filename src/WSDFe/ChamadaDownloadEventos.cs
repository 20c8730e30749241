using System.Runtime.Serialization;

namespace DFeRobo.WSDFe
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "ChamadaDownloadEventos", Namespace = "http://schemas.datacontract.org/2004/07/WSDFe")]
    public class ChamadaDownloadEventos : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string usuarioField;
        [OptionalField]
        private string senhaField;
        [OptionalField]
        private string chaveField;
        [OptionalField]
        private string nsuEventoField;
        [OptionalField]
        private string dataInicioField;
        [OptionalField]
        private string tipoDocumentoField;
        [OptionalField]
        private bool apenasCancelamentoField;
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

        [DataMember(Order = 3)]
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

        [DataMember(Order = 4)]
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

        [DataMember(Order = 5)]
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

        [DataMember(Order = 6)]
        public bool apenasCancelamento
        {
            get
            {
                return apenasCancelamentoField;
            }
            set
            {
                if ((apenasCancelamentoField.Equals(value) != true))
                {
                    apenasCancelamentoField = value;
                    this.RaisePropertyChanged("apenasCancelamento");
                }
            }
        }

        [DataMember(Order = 7)]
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
