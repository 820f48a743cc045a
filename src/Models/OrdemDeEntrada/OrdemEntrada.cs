/*
 * Holds an entry order with two item lists, one of products and one of raw materials, plus the
 * account, client, inventory, billing condition, order date and user. DataAnnotations Required
 * attributes check the header objects, the date and the user. The two DataTable properties flatten
 * the item lists into tables each time they are read. Each item becomes one row: values the item
 * supplies are copied, nulls are replaced by fallbacks, and every other column gets a fixed
 * filler. Both tables are marked JsonIgnore, so they never appear in JSON that Newtonsoft.Json
 * writes or reads for an order.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using WebApi.Models.ContaContabil;
using WebApi.Models.Estoque;
using WebApi.Models.MateriasPrimas;
using WebApi.Models.Produtos;
using WebApi.Models.Tipos;

namespace WebApi.Models.OrdemDeEntrada
{
    /// <summary>
    /// Modelo que representa a ordem de entrada no sistema
    /// </summary>
    public class OrdemEntrada
    {
        #region Atributos
        private int? cd_ordem_entrada;
        private ContaContabilModel conta_contabil;
        private Cliente.ClienteM cliente;
        private InventarioModel inventario;
        private CondicaoFaturamentoModel prazo_faturamento;
        private DateTime? dt_pedido;
        private decimal? vlr_dolar;
        private int? ind_tipo_dolar;
        /// <summary>
        /// Both lists start empty rather than null, so a freshly built order yields tables with
        /// columns and no rows. A setter can still replace a list with null, and the table builders
        /// treat that as no rows too.
        /// </summary>
        private List<ProdutoOrdemEntrada> produtos = new List<ProdutoOrdemEntrada>();
        private List<MateriaPrimaOrdemEntrada> materias_primas = new List<MateriaPrimaOrdemEntrada>();
        private int? cd_usuario;
        #endregion

        /// <summary>
        /// No Required attribute, so an order may arrive without a code.
        /// </summary>
        public int? CdOrdemEntrada
        {
            get
            {
                return this.cd_ordem_entrada;
            }
            set
            {
                this.cd_ordem_entrada = value;
            }
        }

        /// <summary>
        /// Required on a reference property fails only when the object itself is null; it does not
        /// look at the fields inside the object.
        /// </summary>
        [Required(ErrorMessage ="O objeto 'ContaContabil' deve ser informado")]
        public ContaContabilModel ContaContabil
        {
            get { return this.conta_contabil; }
            set { this.conta_contabil = value; }
        }

        [Required(ErrorMessage = "O objeto 'Cliente' deve ser informado")]
        public Cliente.ClienteM Cliente
        {
            get
            {
                return this.cliente;
            }
            set
            {
                this.cliente = value;
            }
        }

        [Required(ErrorMessage = "O objeto 'Inventário' deve ser informado")]
        public InventarioModel Inventario
        {
            get
            {
                return this.inventario;
            }
            set
            {
                this.inventario = value;
            }
        }

        [Required(ErrorMessage = "O objeto 'PrazoFaturamento' deve ser informado (condição de faturamento)")]
        public CondicaoFaturamentoModel PrazoFaturamento
        {
            get
            {
                return prazo_faturamento;
            }
            set
            {
                prazo_faturamento = value;
            }
        }

        /// <summary>
        /// The date is nullable so Required can detect a missing value; a plain DateTime would
        /// default to DateTime.MinValue and always pass.
        /// </summary>
        [Required(ErrorMessage = "O campo 'DtPedido' deve ser informado")]
        public DateTime? DtPedido
        {
            get
            {
                return dt_pedido;
            }
            set
            {
                dt_pedido = value;
            }
        }
        /// <summary>
        /// ValorDolar and TipoDolar carry no validation attribute and may stay null.
        /// </summary>
        public decimal? ValorDolar
        {
            get
            {
                return vlr_dolar;
            }
            set
            {
                vlr_dolar = value;
            }
        }

        public int? TipoDolar
        {
            get
            {
                return ind_tipo_dolar;
            }
            set
            {
                ind_tipo_dolar = value;
            }
        }

        public List<ProdutoOrdemEntrada> Produtos
        {
            get
            {
                return produtos;
            }
            set
            {
                produtos = value;
            }
        }

        /// <summary>
        /// JsonIgnore keeps Newtonsoft.Json from writing or reading this property, so serializing
        /// an order does not build the table.
        /// </summary>
        [JsonIgnore]
        public DataTable DataTableProdutos
        {
            get
            {
                // A new table is built on every get, so each caller receives its own copy, and
                // edits to a returned table never reach Produtos.
                DataTable dt = new DataTable();
                // Columns added without a type are string columns, so numbers, dates and flags
                // assigned to them below are stored as text. Only the columns given a type keep
                // decimal or bool values.
                dt.Columns.Add("cd_produto");
                dt.Columns.Add("nr_codigo_produto");
                dt.Columns.Add("ds_produto");
                dt.Columns.Add("nr_quantidade");
                dt.Columns.Add("vlr_produto_dolar", typeof(decimal));
                dt.Columns.Add("vlr_adicional", typeof(decimal));
                dt.Columns.Add("dt_previsao_entrega");
                dt.Columns.Add("fg_entrega_fornecedor");
                dt.Columns.Add("nr_icms");
                dt.Columns.Add("nr_ipi");
                dt.Columns.Add("nr_situacao");
                dt.Columns.Add("cd_ncm");
                dt.Columns.Add("cd_requisicao_compra");
                dt.Columns.Add("cd_pedido_compra_produto");
                dt.Columns.Add("vlr_desconto");
                dt.Columns.Add("ds_tot");
                dt.Columns.Add("cd_operacao_fiscal");
                dt.Columns.Add("ds_unidade_medida");
                dt.Columns.Add("cd_icms_origem_mercadoria");
                dt.Columns.Add("dt_previsao_psd");
                dt.Columns.Add("ds_invoice");
                dt.Columns.Add("dt_faturamento_invoice");
                dt.Columns.Add("fg_excecao_ipi");
                dt.Columns.Add("fg_transformacao", typeof(bool));
                dt.Columns.Add("fg_retorno", typeof(bool));
                dt.Columns.Add("cd_ordem_producao");
                dt.Columns.Add("nr_posicao_ordem_producao", typeof(string));
                dt.Columns.Add("nr_lote", typeof(string));
                dt.Columns.Add("ds_enderecamento", typeof(string));
                dt.Columns.Add("ind_contem_certificado", typeof(string));
                dt.Columns.Add("nr_conversao");
                dt.Columns.Add("ind_indexado");
                dt.Columns.Add("nr_perc_tolerancia", typeof(decimal));
                dt.Columns.Add("vlr_total_por_fora", typeof(decimal));
                dt.Columns.Add("nr_quantidade_por_fora");
                dt.Columns.Add("cd_pedido_venda_edi");
                dt.Columns.Add("cd_embalagem");
                // With a null list, Produtos?.Count is null and null > 0 is false. A null list and
                // an empty list therefore both skip the loop and return a table with columns and
                // no rows.
                if (this.Produtos?.Count > 0)
                {
                    foreach (var item in this.Produtos)
                    {
                        DataRow dr = dt.NewRow();
                        // Every name used in dr[...] must match a column added above; an unknown
                        // name makes the indexer throw ArgumentException.
                        dr["cd_produto"] = item.CdProduto;
                        // A missing quantity or unit value becomes -1, and a missing additional
                        // value or discount becomes 0. A missing delivery date becomes
                        // DateTime.MinValue, and a missing CFOP becomes int.MinValue. For example,
                        // an item with Quantidade 5, ValorUnitario null and CdCfop null gives
                        // nr_quantidade "5", vlr_produto_dolar -1 and cd_operacao_fiscal
                        // int.MinValue as text.
                        dr["nr_quantidade"] = item.Quantidade ?? -1;
                        dr["vlr_produto_dolar"] = item.ValorUnitario ?? -1;
                        // Columns with no matching property on the item get constants. These are
                        // empty strings for codes and descriptions, false for flags, int.MinValue
                        // for identifiers, 1 for nr_situacao and -1 for tolerance and por_fora
                        // amounts.
                        dr["nr_codigo_produto"] = "";
                        dr["ds_produto"] = "";
                        dr["vlr_adicional"] = item.ValorAdicional ?? 0;
                        dr["dt_previsao_entrega"] = item.DtPrevisaoEntrega ?? DateTime.MinValue;
                        dr["fg_entrega_fornecedor"] = false;
                        dr["nr_icms"] = 0;
                        dr["nr_ipi"] = 0;
                        dr["nr_situacao"] = 1;
                        dr["cd_ncm"] = int.MinValue;
                        dr["cd_requisicao_compra"] = int.MinValue;
                        dr["cd_pedido_compra_produto"] = int.MinValue;
                        dr["vlr_desconto"] = item.ValorDesconto ?? 0;
                        dr["ds_tot"] = "";
                        dr["cd_operacao_fiscal"] = item.CdCfop ?? int.MinValue;
                        dr["ds_unidade_medida"] = "";
                        dr["cd_icms_origem_mercadoria"] = int.MinValue;
                        dr["dt_previsao_psd"] = DateTime.MinValue;
                        dr["ds_invoice"] = "";
                        dr["dt_faturamento_invoice"] = DateTime.MinValue;
                        dr["fg_excecao_ipi"] = false;
                        dr["fg_transformacao"] = false;
                        dr["fg_retorno"] = false;
                        dr["cd_ordem_producao"] = int.MinValue;
                        dr["nr_posicao_ordem_producao"] = "";
                        dr["nr_lote"] = "";
                        dr["ds_enderecamento"] = "";
                        // Stored in this string column as "0", whereas the raw-material table puts
                        // an empty string in the same column.
                        dr["ind_contem_certificado"] = 0;
                        dr["nr_conversao"] = "";
                        dr["ind_indexado"] = 0;
                        dr["nr_perc_tolerancia"] = -1;
                        dr["vlr_total_por_fora"] = -1;
                        dr["nr_quantidade_por_fora"] = -1;
                        dr["cd_pedido_venda_edi"] = int.MinValue;
                        dr["cd_embalagem"] = int.MinValue;
                        dt.Rows.Add(dr);
                    }
                }
                // Returned even when no rows were added.
                return dt;
            }
            
        }

        /// <summary>
        /// The getter returns the live list, so items added to it by a caller change what the next
        /// read of DataTableMateriasPrimas produces.
        /// </summary>
        public List<MateriaPrimaOrdemEntrada> MateriasPrimas
        {
            get
            {
                return materias_primas;
            }
            set
            {
                materias_primas = value;
            }
        }

        /// <summary>
        /// Follows the same scheme as DataTableProdutos with its own column set. It adds
        /// fg_laudo_analise and nr_perc_diferimento, and uses cd_pedido_compra_materia_prima in
        /// place of the product order column. It has no ds_tot, dt_previsao_psd, ds_invoice,
        /// dt_faturamento_invoice or cd_embalagem. It also types more columns: nr_quantidade as
        /// decimal, and ind_indexado, cd_ordem_producao and cd_pedido_venda_edi as int.
        /// </summary>
        [JsonIgnore]
        public DataTable DataTableMateriasPrimas
        {
            get
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("cd_materia_prima");
                dt.Columns.Add("nr_codigo_materia_prima");
                dt.Columns.Add("ds_materia_prima");
                // Here nr_quantidade is a decimal column, so a missing quantity is stored as the
                // number -1 rather than the text "-1".
                dt.Columns.Add("nr_quantidade", typeof(decimal));
                dt.Columns.Add("vlr_materia_prima_dolar", typeof(decimal));
                dt.Columns.Add("vlr_adicional", typeof(decimal));
                dt.Columns.Add("dt_previsao_entrega");
                dt.Columns.Add("fg_entrega_fornecedor");
                dt.Columns.Add("nr_icms");
                dt.Columns.Add("nr_ipi");
                dt.Columns.Add("nr_situacao");
                dt.Columns.Add("cd_ncm");
                dt.Columns.Add("ind_indexado", typeof(int));
                dt.Columns.Add("cd_requisicao_compra");
                dt.Columns.Add("cd_pedido_compra_materia_prima");
                dt.Columns.Add("fg_laudo_analise");
                dt.Columns.Add("vlr_desconto");
                dt.Columns.Add("cd_operacao_fiscal");
                dt.Columns.Add("ds_unidade_medida");
                dt.Columns.Add("fg_excecao_ipi");
                dt.Columns.Add("cd_icms_origem_mercadoria");
                dt.Columns.Add("fg_transformacao", typeof(bool));
                dt.Columns.Add("fg_retorno", typeof(bool));
                dt.Columns.Add("cd_ordem_producao", typeof(int));
                dt.Columns.Add("nr_posicao_ordem_producao", typeof(string));
                dt.Columns.Add("nr_lote", typeof(string));
                dt.Columns.Add("ds_enderecamento", typeof(string));
                dt.Columns.Add("ind_contem_certificado", typeof(string));
                dt.Columns.Add("nr_conversao");
                dt.Columns.Add("nr_perc_tolerancia", typeof(decimal));
                dt.Columns.Add("vlr_total_por_fora", typeof(decimal));
                dt.Columns.Add("nr_quantidade_por_fora", typeof(decimal));
                dt.Columns.Add("cd_pedido_venda_edi", typeof(int));
                dt.Columns.Add("nr_perc_diferimento", typeof(decimal));
                // A null or empty MateriasPrimas list skips the loop the same way, returning a
                // table with columns and no rows.
                if (this.MateriasPrimas?.Count > 0)
                {
                    foreach (var item in this.MateriasPrimas)
                    {
                        DataRow dr = dt.NewRow();
                        dr["cd_materia_prima"] = item.CdMateriaPrima;
                        dr["nr_codigo_materia_prima"] = string.Empty;
                        dr["ds_materia_prima"] = string.Empty;
                        dr["nr_quantidade"] = item.Quantidade ?? -1;
                        dr["vlr_materia_prima_dolar"] = item.ValorUnitario ?? -1;
                        dr["vlr_adicional"] = item.ValorAdicional ?? 0;
                        dr["dt_previsao_entrega"] = item.DtPrevisaoEntrega ?? DateTime.MinValue;
                        dr["fg_entrega_fornecedor"] = false;
                        dr["nr_icms"] = 0;
                        dr["nr_ipi"] = 0;
                        dr["nr_situacao"] = 1;
                        dr["cd_ncm"] = int.MinValue;
                        dr["ind_indexado"] = 0;
                        dr["cd_requisicao_compra"] = int.MinValue;
                        dr["cd_pedido_compra_materia_prima"] = int.MinValue;
                        dr["fg_laudo_analise"] = false;                       
                        dr["vlr_desconto"] = item.ValorDesconto ?? 0;
                        dr["cd_operacao_fiscal"] = item.CdCfop ?? int.MinValue;
                        dr["ds_unidade_medida"] = string.Empty;                        
                        dr["fg_excecao_ipi"] = false;
                        dr["cd_icms_origem_mercadoria"] = int.MinValue;
                        dr["fg_transformacao"] = false;
                        dr["fg_retorno"] = false;
                        // int.MinValue fits the int columns as is, while the -1 written to the
                        // decimal columns is converted to -1m.
                        dr["cd_ordem_producao"] = int.MinValue;
                        dr["nr_posicao_ordem_producao"] = string.Empty;
                        dr["nr_lote"] = string.Empty;
                        dr["ds_enderecamento"] = string.Empty;
                        dr["ind_contem_certificado"] = string.Empty;
                        dr["nr_conversao"] = string.Empty;
                        dr["nr_perc_tolerancia"] = -1;
                        dr["vlr_total_por_fora"] = -1;
                        dr["nr_quantidade_por_fora"] = -1;
                        dr["cd_pedido_venda_edi"] = int.MinValue;
                        // Only this table has nr_perc_diferimento, and every row gets -1 in it.
                        dr["nr_perc_diferimento"] = -1;
                        dt.Rows.Add(dr);
                    }
                }
                return dt;
            }

        }

        /// <summary>
        /// Nullable so Required rejects an order whose user is absent instead of accepting 0.
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
        public int? CdUsuario
        {
            get
            {
                return this.cd_usuario;
            }
            set
            {
                this.cd_usuario = value;
            }
        }
    }
}
