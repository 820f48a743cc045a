/*
 * Holds what an admin login returns: a token, a MAC filter value, the user code, a flag to load
 * the system, a flag to force a password change, and the list of companies. ControleVersaoApp
 * holds one nullable int each for ForcaVenda, Fair, DashBoard and Wms.
 */
using System.Collections.Generic;

namespace WebApi.Models.Login
{
    public class LoginAdminInfo
    {
        public ControleVersaoApp Controle_Versao_APP { get => controle_versao_app; set => controle_versao_app = value; }
        public string Admin_usuario_token { get => _admin_usuario_token; set => _admin_usuario_token = value; }
        public string Nr_filtro_mac { get => nr_filtro_mac; set => nr_filtro_mac = value; }

        /// <summary>
        /// Admin_usuario_codigo is a plain int and both flags are plain bools, so when unset they
        /// read 0 and false, not null.
        /// </summary>
        public int Admin_usuario_codigo { get => admin_usuario_codigo; set => admin_usuario_codigo = value; }
        public bool Carrega_sistema { get => bln_carrega_sistema; set => bln_carrega_sistema = value; }
        public bool Troca_senha { get => bln_troca_senha; set => bln_troca_senha = value; }
        public List<EmpresaInfo> Lista_Empresas { get => _lista_Empresas; set => _lista_Empresas = value; }

        private string nr_filtro_mac;
        private string _admin_usuario_token;
        private int admin_usuario_codigo;
        private int? codigo_cliente_selecionado;
        private bool bln_carrega_sistema;
        private bool bln_troca_senha;
        private List<EmpresaInfo> _lista_Empresas;
        private ControleVersaoApp controle_versao_app;
    }

    /// <summary>
    /// Every property is nullable, so an absent entry stays null instead of becoming 0.
    /// </summary>
    public class ControleVersaoApp
    {
        public int? ForcaVenda { get => nr_forca_venda; set => nr_forca_venda = value; }
        public int? Fair { get => nr_fair; set => nr_fair = value; }
        public int? DashBoard { get => nr_dashboard; set => nr_dashboard = value; }
        public int? Wms { get => nr_wms; set => nr_wms = value; }

        private int? nr_forca_venda;
        private int? nr_fair;
        private int? nr_dashboard;
        private int? nr_wms;
    }
}
