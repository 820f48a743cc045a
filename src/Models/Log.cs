/*
 * Describes one log entry for a service call. Data-annotation Required rules sit on the service
 * name, type, occurrence date and title; token, admin company, return and detail fields are
 * optional.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace WebApi.Models
{
    public class Log
    {
        /// <summary>
        /// A new eGestaoIntegracaoSystax is constructed with every Log instance, including each one
        /// built during model binding.
        /// </summary>
        egestao.Negocio.eGestaoLog.eGestaoIntegracaoSystax objLog = new egestao.Negocio.eGestaoLog.eGestaoIntegracaoSystax();
        private string _token;
        private string _nomeServico;
        private int _cdEmpresaAdmin;
        private int _tipo;
        private DateTime _dataOcorrencia;
        private string _tituloLog;
        private string _codigoRetorno;
        private string _descricaoRetorno;
        private string _descricaoDetalhada;
        private string _codigoItem;


        public string Token { get => _token; set => _token = value; }
        /// <summary>
        /// By default Required rejects null, empty and whitespace-only strings.
        /// </summary>
        [Required(ErrorMessage = "O nome do serviço deve ser informado")]
        public string NomeServico { get => _nomeServico; set => _nomeServico = value; }
        public int CdEmpresaAdmin { get => _cdEmpresaAdmin; set => _cdEmpresaAdmin = value; }
        /// <summary>
        /// Tipo is a non-nullable int, so an omitted value binds as 0, which Required accepts.
        /// </summary>
        [Required(ErrorMessage = "O tipo do serviço deve ser informado")]
        public int Tipo { get => _tipo; set => _tipo = value; }
        /// <summary>
        /// Likewise an omitted date binds as DateTime.MinValue and passes Required.
        /// </summary>
        [Required(ErrorMessage = "A data de ocorrência deve ser informada")]
        public DateTime DataOcorrencia { get => _dataOcorrencia; set => _dataOcorrencia = value; }
        [Required(ErrorMessage = "O título do log deve ser informado")]
        public string TituloLog { get => _tituloLog; set => _tituloLog = value; }
        /// <summary>
        /// The return code is a string here, unlike the numeric codes in the result models.
        /// </summary>
        public string CodigoRetorno { get => _codigoRetorno; set => _codigoRetorno = value; }
        public string DescricaoRetorno { get => _descricaoRetorno; set => _descricaoRetorno = value; }
        public string DescricaoDetalhada { get => _descricaoDetalhada; set => _descricaoDetalhada = value; }
        public string CodigoItem { get => _codigoItem; set => _codigoItem = value; }
    }
}
