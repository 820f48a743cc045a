-- Stand-in schema of a company's database (one SQLite file per company, found by its ds_banco).
-- Seed: the company's configuration row, the users of the admin seed with their profile, and a
-- few rows of each lookup domain, one carrier, one customer and one sales route.
CREATE TABLE configuracao_sistema (
    nr_cnpj VARCHAR(14),
    ds_razao_social VARCHAR(200),
    ds_pasta VARCHAR(100),
    ds_token_integracao VARCHAR(100),
    ds_chave_google_maps VARCHAR(100),
    cd_banco INT,
    fg_liberacao_automatica_pedido_venda BIT NOT NULL DEFAULT 0
);

CREATE TABLE usuario (
    cd_usuario INT PRIMARY KEY,
    ds_usuario VARCHAR(200) NOT NULL,
    ds_email VARCHAR(200) NOT NULL,
    cd_perfil INT NOT NULL,
    cd_executivo_conta INT,
    cd_usuario_chefe INT,
    vlr_comissao DECIMAL(18,2)
);

CREATE TABLE perfil_funcao (cd_perfil INT NOT NULL, cd_funcao INT NOT NULL, ind_acesso INT NOT NULL, PRIMARY KEY (cd_perfil, cd_funcao));

INSERT INTO configuracao_sistema (nr_cnpj, ds_razao_social, ds_pasta, ds_token_integracao, ds_chave_google_maps, cd_banco)
VALUES ('11222333000181', 'Empresa Exemplo Ltda', 'empresa', 'token-integracao-exemplo', '', 1);

INSERT INTO usuario (cd_usuario, ds_usuario, ds_email, cd_perfil) VALUES (1, 'Administrador', 'admin@empresa1.example', 1), (2, 'Gestor', 'gestor@empresas.example', 1);

INSERT INTO perfil_funcao (cd_perfil, cd_funcao, ind_acesso) VALUES (1, 1, 1), (1, 2, 1), (1, 3, 1);

-- Lookup domains (clsDominioBase), one table each, columns named as the models' fields.
CREATE TABLE tipo_cliente (cd_tipo_cliente INTEGER PRIMARY KEY, ds_tipo_cliente VARCHAR(100) NOT NULL);
CREATE TABLE regiao (cd_regiao INTEGER PRIMARY KEY, ds_regiao VARCHAR(100) NOT NULL);
CREATE TABLE unidade_medida (cd_unidade_medida INTEGER PRIMARY KEY, ds_unidade_medida VARCHAR(100) NOT NULL);
CREATE TABLE tipo_endereco (cd_tipo_endereco INTEGER PRIMARY KEY, ds_tipo_endereco VARCHAR(100) NOT NULL);
CREATE TABLE tipo_telefone (cd_tipo_telefone INTEGER PRIMARY KEY, ds_tipo_telefone VARCHAR(100) NOT NULL);
CREATE TABLE tipo_documento (cd_tipo_documento INTEGER PRIMARY KEY, ds_tipo_documento VARCHAR(100) NOT NULL);
CREATE TABLE condicao_faturamento (cd_condicao_faturamento INTEGER PRIMARY KEY, ds_condicao_faturamento VARCHAR(100) NOT NULL, fg_padrao BIT NOT NULL DEFAULT 0);
CREATE TABLE tipo_produto (cd_tipo_produto INTEGER PRIMARY KEY, ds_tipo_produto VARCHAR(100) NOT NULL, fg_nao_calcula_comissao_desconto BIT NOT NULL DEFAULT 0, fg_tipo_servico BIT NOT NULL DEFAULT 0);
CREATE TABLE cargo (cd_cargo INTEGER PRIMARY KEY, ds_cargo VARCHAR(100) NOT NULL);
CREATE TABLE pais (cd_pais INTEGER PRIMARY KEY, ds_pais VARCHAR(100) NOT NULL, fg_padrao BIT NOT NULL DEFAULT 0);
CREATE TABLE inventario (cd_inventario INTEGER PRIMARY KEY, ds_inventario VARCHAR(100) NOT NULL, ind_tipo_inventario INT NOT NULL, cd_cliente INT);
CREATE TABLE icms_origem_mercadoria (cd_icms_origem_mercadoria INTEGER PRIMARY KEY, ds_icms_origem_mercadoria VARCHAR(200) NOT NULL);
CREATE TABLE marca (cd_marca INTEGER PRIMARY KEY, ds_marca VARCHAR(100) NOT NULL);

INSERT INTO tipo_cliente VALUES (1, 'Varejo'), (2, 'Atacado'), (3, 'Distribuidor');
INSERT INTO regiao VALUES (1, 'Sudeste'), (2, 'Sul'), (3, 'Nordeste');
INSERT INTO unidade_medida VALUES (1, 'UN'), (2, 'KG'), (3, 'CX');
INSERT INTO tipo_endereco VALUES (1, 'Comercial'), (2, 'Entrega'), (3, 'Cobrança');
INSERT INTO tipo_telefone VALUES (1, 'Fixo'), (2, 'Celular');
INSERT INTO tipo_documento VALUES (1, 'Boleto'), (2, 'Depósito'), (3, 'Cartão');
INSERT INTO condicao_faturamento VALUES (1, 'À vista', 0), (2, '30 dias', 1), (3, '30/60/90', 0);
INSERT INTO tipo_produto (cd_tipo_produto, ds_tipo_produto, fg_tipo_servico) VALUES (1, 'Revenda', 0), (2, 'Serviço', 1);
INSERT INTO cargo VALUES (1, 'Comprador'), (2, 'Financeiro'), (3, 'Diretor');
INSERT INTO pais VALUES (1058, 'Brasil', 1), (5860, 'Paraguai', 0), (639, 'Argentina', 0);
-- ind_tipo_inventario 1: property of a customer in my possession (linked to that customer)
INSERT INTO inventario VALUES (1, 'Estoque próprio', 0, NULL), (2, 'Terceiros em minha posse - Mercado Bom Preço', 1, 1);
INSERT INTO icms_origem_mercadoria VALUES (0, 'Nacional'), (1, 'Estrangeira - importação direta'), (2, 'Estrangeira - mercado interno');
INSERT INTO marca VALUES (1, 'Marca Própria'), (2, 'Marca Parceira');

CREATE TABLE centro_custo (cd_centro_custo INTEGER PRIMARY KEY, ds_centro_custo VARCHAR(100) NOT NULL, cd_centro_custo_pai INT);
INSERT INTO centro_custo VALUES (1, 'Administrativo', NULL), (2, 'Comercial', NULL), (3, 'Vendas internas', 2), (4, 'Vendas externas', 2);

CREATE TABLE tipo_conta_contabil (cd_tipo_conta_contabil INTEGER PRIMARY KEY, ds_tipo_conta_contabil VARCHAR(100) NOT NULL);
CREATE TABLE conta_contabil (cd_conta_contabil INTEGER PRIMARY KEY, nr_conta_contabil VARCHAR(30) NOT NULL, ds_conta_contabil VARCHAR(100) NOT NULL,
    cd_tipo_conta_contabil INT NOT NULL, nr_conta_reduzida INT, cd_conta_contabil_pai INT);
INSERT INTO tipo_conta_contabil VALUES (1, 'Ativo'), (2, 'Passivo'), (3, 'Resultado');
INSERT INTO conta_contabil VALUES (1, '1', 'Ativo', 1, 1, NULL), (2, '1.1', 'Ativo circulante', 1, 2, 1), (3, '1.1.01', 'Clientes', 1, 3, 2),
    (4, '2', 'Passivo', 2, 4, NULL), (5, '2.1.01', 'Fornecedores', 2, 5, 4), (9243, '1.1.02', 'Clientes da integração', 1, 9243, 2);

CREATE TABLE categoria_produto (cd_categoria_produto INTEGER PRIMARY KEY, ds_categoria_produto VARCHAR(100) NOT NULL, vlr_markup_inicial DECIMAL(18,2),
    vlr_markup_minimo DECIMAL(18,2), nr_ordem INT, cd_categoria_mercado_livre INT);
CREATE TABLE benchmark (cd_benchmark INTEGER PRIMARY KEY, ds_benchmark VARCHAR(100) NOT NULL);
INSERT INTO categoria_produto VALUES (1, 'Alimentos', 1.50, 1.20, 1, NULL), (2, 'Limpeza', 1.80, 1.30, 2, NULL);
INSERT INTO benchmark VALUES (1, 'Grãos'), (2, 'Detergentes');

-- Products (clsProduto) and their pictures (clsAtributoEcommerce).
CREATE TABLE produto (
    cd_produto INTEGER PRIMARY KEY, nr_codigo_produto VARCHAR(50) NOT NULL UNIQUE, ds_produto VARCHAR(200) NOT NULL, ds_codigo_barra VARCHAR(50),
    cd_categoria_produto INT, cd_benchmark INT, cd_tipo_produto INT, cd_marca INT, ind_tipo INT, vlr_preco_venda DECIMAL(18,2), vlr_venda DECIMAL(18,2),
    vlr_custo_total DECIMAL(18,2), vlr_custo_materia_prima DECIMAL(18,2), nr_perc_markup DECIMAL(18,2), vlr_markup_minimo DECIMAL(18,2),
    nr_ipi DECIMAL(18,2), nr_icms DECIMAL(18,2), fg_excecao_ipi BIT NOT NULL DEFAULT 0, cd_unidade_medida INT, vlr_peso_liquido DECIMAL(18,4),
    nr_quantidade DECIMAL(18,4), vlr_peso_bruto DECIMAL(18,4), vlr_densidade DECIMAL(18,4), vlr_cubagem_altura DECIMAL(18,4),
    vlr_cubagem_largura DECIMAL(18,4), vlr_cubagem_comprimento DECIMAL(18,4), nr_estoque_minimo DECIMAL(18,4) NOT NULL DEFAULT 0,
    vlr_indice_perda DECIMAL(18,4), cd_icms_origem_mercadoria INT, cd_ncm INT, fg_ativo BIT NOT NULL DEFAULT 1, fg_aplicativo BIT NOT NULL DEFAULT 0,
    fg_produto_kit BIT NOT NULL DEFAULT 0, cd_usuario_inclusao INT, cd_usuario_alteracao INT
);
CREATE TABLE produto_imagem (nr_codigo_produto VARCHAR(50) NOT NULL, fg_aplicativo BIT NOT NULL, ds_imagem_1 VARCHAR(300), ds_imagem_2 VARCHAR(300),
    ds_imagem_3 VARCHAR(300), ds_imagem_4 VARCHAR(300), ds_imagem_5 VARCHAR(300), ds_imagem_6 VARCHAR(300), ds_imagem_7 VARCHAR(300),
    ds_imagem_8 VARCHAR(300), ds_imagem_9 VARCHAR(300), ds_imagem_10 VARCHAR(300), PRIMARY KEY (nr_codigo_produto, fg_aplicativo));

CREATE TABLE municipio (cd_municipio INTEGER PRIMARY KEY, ds_municipio VARCHAR(100) NOT NULL, cd_uf INT NOT NULL);
INSERT INTO municipio VALUES (3550308, 'São Paulo', 35), (3509502, 'Campinas', 35), (3304557, 'Rio de Janeiro', 33), (3106200, 'Belo Horizonte', 31),
    (4106902, 'Curitiba', 41), (2927408, 'Salvador', 29), (5300108, 'Brasília', 53);

-- Carriers (clsTransportadora) with plates and drivers.
CREATE TABLE transportadora (cd_transportadora INTEGER PRIMARY KEY, ds_razao_social VARCHAR(200) NOT NULL, ds_nome_fantasia VARCHAR(200),
    nr_cnpj VARCHAR(14), nr_cpf VARCHAR(11), ds_telefone_1 VARCHAR(20), ds_contato VARCHAR(100), nr_cubagem_altura DECIMAL(18,2) NOT NULL DEFAULT 0,
    nr_cubagem_largura DECIMAL(18,2) NOT NULL DEFAULT 0, nr_cubagem_comprimento DECIMAL(18,2) NOT NULL DEFAULT 0,
    vlr_carga_maxima DECIMAL(18,2) NOT NULL DEFAULT 0, fg_caminhao BIT NOT NULL DEFAULT 0);
CREATE TABLE transportadora_placa (cd_transportadora INT NOT NULL, ds_placa VARCHAR(10) NOT NULL, ds_uf VARCHAR(2), nr_rntc VARCHAR(20));
CREATE TABLE transportadora_motorista (cd_transportadora INT NOT NULL, ds_nome_motorista VARCHAR(100) NOT NULL, ds_email VARCHAR(200),
    nr_ddd_1 VARCHAR(3), nr_telefone_1 VARCHAR(12), nr_ddd_2 VARCHAR(3), nr_telefone_2 VARCHAR(12));
INSERT INTO transportadora VALUES (1, 'Transportes Rápidos Ltda', 'Rápidos', '22333444000155', NULL, '1133334444', 'Carlos', 2.50, 2.40, 7.00, 8000, 1),
    (2, 'Entregas Expressas Ltda', 'Expressas', '33444555000166', NULL, '2122223333', 'Ana', 1.80, 1.70, 3.00, 1500, 0);
INSERT INTO transportadora_placa VALUES (1, 'ABC1D23', 'SP', '123456789'), (1, 'EFG4H56', 'SP', '123456789');
INSERT INTO transportadora_motorista VALUES (1, 'João Motorista', 'joao@rapidos.example', '11', '988887777', NULL, NULL);

-- Customers (clsCliente) with addresses, contacts (pessoa), phones and account executives.
CREATE TABLE executivo_conta (cd_executivo_conta INTEGER PRIMARY KEY, ds_nome VARCHAR(100) NOT NULL, ds_email VARCHAR(200), nr_perc_comissao DECIMAL(18,2));
CREATE TABLE cliente (cd_cliente INTEGER PRIMARY KEY, ds_razao_social VARCHAR(200) NOT NULL, ds_nome_fantasia VARCHAR(200), nr_cnpj VARCHAR(14), nr_cpf VARCHAR(11),
    nr_inscricao_estadual VARCHAR(20), ds_observacoes TEXT, cd_tipo_cliente INT, ind_tipo INT NOT NULL DEFAULT 0, ind_tipo_dolar INT NOT NULL DEFAULT 0,
    cd_condicao_faturamento INT, cd_regiao INT, cd_conta_contabil INT, cd_centro_custo INT, cd_usuario INT, fg_venda_consumo BIT NOT NULL DEFAULT 0,
    fg_nao_contribuinte_icms BIT NOT NULL DEFAULT 0, ind_apuracao_fiscal INT NOT NULL DEFAULT 0, cd_tipo_documento INT, cd_transportadora INT, fg_frete BIT,
    fg_restricao_caminhao BIT, nr_perc_desconto DECIMAL(18,2), fg_ativo BIT NOT NULL DEFAULT 1, dt_inclusao DATETIME, vlr_credito DECIMAL(18,2),
    dt_verificacao_credito DATETIME, fg_credito_verificado BIT NOT NULL DEFAULT 0, fg_credito_aprovado BIT NOT NULL DEFAULT 0, nr_registro VARCHAR(20));
CREATE TABLE cliente_executivo_conta (cd_cliente INT NOT NULL, cd_executivo_conta INT NOT NULL, nr_perc_comissao DECIMAL(18,2), PRIMARY KEY (cd_cliente, cd_executivo_conta));
CREATE TABLE endereco (cd_endereco INTEGER PRIMARY KEY, cd_cliente INT, cd_fornecedor INT, cd_tipo_endereco INT, ds_endereco VARCHAR(200), nr_numero VARCHAR(20),
    ds_bairro VARCHAR(100), ds_complemento VARCHAR(100), nr_cep VARCHAR(8), ds_uf VARCHAR(2), ds_cidade VARCHAR(100));
CREATE TABLE pessoa (cd_pessoa INTEGER PRIMARY KEY, cd_endereco INT, ds_nome VARCHAR(100), ds_email VARCHAR(200), ds_rg VARCHAR(20), ds_cpf VARCHAR(11), cd_cargo INT);
CREATE TABLE telefone (cd_telefone INTEGER PRIMARY KEY, cd_pessoa INT NOT NULL, cd_tipo_telefone INT NOT NULL, nr_ddd INT NOT NULL, nr_ddi INT NOT NULL, ds_telefone VARCHAR(20));
INSERT INTO executivo_conta VALUES (1, 'Paula Vendas', 'paula@empresa.example', 3.00), (19, 'Ana Souza', 'ana@empresa.example', 0);
INSERT INTO cliente (cd_cliente, ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_inscricao_estadual, cd_tipo_cliente, cd_condicao_faturamento, cd_regiao, cd_usuario, dt_inclusao, nr_registro)
    VALUES (1, 'Mercado Bom Preço Ltda', 'Bom Preço', '11444777000161', '110042490114', 2, 2, 1, 1, '2026-01-05 10:00:00', 'RA2026001');
INSERT INTO cliente_executivo_conta VALUES (1, 1, NULL);
INSERT INTO endereco VALUES (1, 1, NULL, 1, 'Praça da Sé', '100', 'Sé', 'Loja 2', '01001000', 'SP', 'São Paulo');
INSERT INTO pessoa VALUES (1, 1, 'Marcos Compras', 'marcos@bompreco.example', '123456789', '52998224725', 1);
INSERT INTO telefone VALUES (1, 1, 1, 11, 55, '33221100');

-- Sales routes (clsRotaVendas): a day of an account executive with the customers to visit.
CREATE TABLE rota_vendas (cd_rota_vendas INTEGER PRIMARY KEY, dt_definicao DATETIME NOT NULL, cd_executivo_conta INT NOT NULL);
CREATE TABLE rota_vendas_cliente (cd_rota_vendas INT NOT NULL, cd_cliente INT NOT NULL, nr_ordem INT NOT NULL);
INSERT INTO rota_vendas VALUES (1, '2026-12-14 08:00:00', 1);
INSERT INTO rota_vendas_cliente VALUES (1, 1, 1);

-- SEFAZ taxpayer registry (clsNotaFiscalEletronica.ConsultaContribuinte answers from it).
CREATE TABLE cadastro_contribuinte (nr_cnpj VARCHAR(14) NOT NULL, ds_uf VARCHAR(2) NOT NULL, nr_ie VARCHAR(20) NOT NULL, ds_nome VARCHAR(200) NOT NULL,
    ds_regime_apuracao VARCHAR(50) NOT NULL, dt_inicio_atividade DATETIME NOT NULL, ds_logradouro VARCHAR(200), nr_numero VARCHAR(20), ds_complemento VARCHAR(100),
    ds_bairro VARCHAR(100), ds_municipio VARCHAR(100), nr_cep VARCHAR(8), PRIMARY KEY (nr_cnpj, ds_uf));
INSERT INTO cadastro_contribuinte VALUES ('11444777000161', 'SP', '110042490114', 'MERCADO BOM PRECO LTDA', 'NORMAL - REGIME PERIODICO DE APURACAO', '2010-03-15', 'PRACA DA SE', '100', 'LOJA 2', 'SE', 'SAO PAULO', '01001000'),
    ('45723174000110', 'SP', '635041247117', 'DISTRIBUIDORA EXEMPLO LTDA', 'SIMPLES NACIONAL', '2015-08-01', 'AVENIDA PAULISTA', '1000', NULL, 'BELA VISTA', 'SAO PAULO', '01310100');

-- Suppliers (clsFornecedor); their addresses are rows of endereco with cd_fornecedor.
CREATE TABLE fornecedor (cd_fornecedor INTEGER PRIMARY KEY, ds_razao_social VARCHAR(200) NOT NULL, ds_nome_fantasia VARCHAR(200), nr_cnpj VARCHAR(14),
    nr_cpf VARCHAR(11), nr_inscricao_estadual VARCHAR(20), cd_tipo_fornecedor INT, cd_conta_contabil INT, cd_centro_custo INT, cd_condicao_faturamento INT,
    dt_inicio_contrato DATETIME, dt_termino DATETIME, vlr_mensal_contrato DECIMAL(18,2), ind_status_fornecedor INT, fg_aceita_pix BIT NOT NULL DEFAULT 0,
    cd_pais INT, nr_percentual_dolar DECIMAL(18,2), cd_usuario INT);

-- Payables (clsContaPagar) and their instalments (clsContaPagarVencimento); dt_pagamento is set when paid.
CREATE TABLE banco (cd_banco INTEGER PRIMARY KEY, ds_banco VARCHAR(100) NOT NULL, ds_carteira VARCHAR(10), nr_ultimo_nosso_numero INT NOT NULL DEFAULT 0);
INSERT INTO banco (cd_banco, ds_banco, ds_carteira) VALUES (1, 'Banco do Brasil', '17'), (10, 'Banco de cobrança', '109'), (237, 'Bradesco', '09'), (341, 'Itaú', '109');
CREATE TABLE conta_pagar (cd_conta_pagar INTEGER PRIMARY KEY, cd_fornecedor INT NOT NULL, cd_conta_contabil INT, cd_tipo_documento INT, nr_documento VARCHAR(50) NOT NULL,
    cd_centro_custo INT, dt_emissao DATETIME, dt_despesa DATETIME, vlr_total DECIMAL(18,2), ds_observacao TEXT, cd_usuario INT);
CREATE TABLE conta_pagar_parcela (cd_conta_pagar_parcela INTEGER PRIMARY KEY, cd_conta_pagar INT NOT NULL, nr_parcela VARCHAR(10), cd_tipo_documento INT,
    cd_banco INT, vlr_parcela DECIMAL(18,2) NOT NULL, dt_parcela DATETIME NOT NULL, dt_pagamento DATETIME);

-- Price tables by customer type (a customer's price for a product).
CREATE TABLE tabela_preco (cd_tabela_preco INTEGER PRIMARY KEY, cd_tipo_cliente INT NOT NULL, cd_produto INT NOT NULL, vlr_preco DECIMAL(18,2) NOT NULL,
    vlr_preco_anterior DECIMAL(18,2));

-- Stock movements (clsWmsLancamento): signed quantities by product, lot and WMS address; ind_qualidade 1 released, 2 retained.
CREATE TABLE wms_lancamento (cd_wms_lancamento INTEGER PRIMARY KEY, cd_produto INT NOT NULL, nr_lote VARCHAR(50), cd_endereco_wms INT, cd_inventario INT,
    nr_quantidade DECIMAL(18,4) NOT NULL, ind_qualidade INT NOT NULL DEFAULT 1, dt_lancamento DATETIME NOT NULL, ds_historico VARCHAR(200), ds_tipo_movimentacao VARCHAR(50),
    cd_pedido_venda INT, cd_usuario INT);

-- Sales orders (clsPedidoVenda) and their items; statuses 1-3 (awaiting approval, approved, released for
-- billing) are open: their items are reserved stock.
CREATE TABLE pedido_venda (cd_pedido_venda INTEGER PRIMARY KEY, cd_cliente INT, cd_endereco INT, cd_pessoa INT, cd_telefone INT, cd_condicao_faturamento INT,
    cd_tipo_documento INT, cd_executivo_conta INT, cd_usuario INT, cd_centro_custo INT, ind_ecommerce INT NOT NULL DEFAULT 0, ind_status_pedido_venda INT NOT NULL,
    ind_status_meli INT,
    ind_status_picking_wms INT NOT NULL DEFAULT 0, dt_inclusao DATETIME, dt_entrega DATETIME, fg_liberado BIT NOT NULL DEFAULT 0, fg_liberado_comercial BIT NOT NULL DEFAULT 0,
    fg_liberado_financeiro BIT NOT NULL DEFAULT 0, fg_impresso BIT NOT NULL DEFAULT 0, fg_feira BIT NOT NULL DEFAULT 0, vlr_total DECIMAL(18,2) NOT NULL DEFAULT 0,
    ds_observacao TEXT, nr_ordem_compra VARCHAR(50), nr_codigo_proposta VARCHAR(50), cd_inventario INT, ind_laudo INT NOT NULL DEFAULT 0, nr_volumes INT,
    nr_quantidade_nf INT, cd_embalagem INT, cd_especie_nf INT, nr_peso_bruto_nf DECIMAL(18,3), ds_responsavel_picking VARCHAR(100));
CREATE TABLE pedido_venda_produto (cd_pedido_venda_produto INTEGER PRIMARY KEY, cd_pedido_venda INT NOT NULL, cd_produto INT NOT NULL, cd_produto_kit INT,
    nr_quantidade DECIMAL(18,4) NOT NULL, nr_quantidade_pre_picking DECIMAL(18,4), vlr_unitario DECIMAL(18,2) NOT NULL DEFAULT 0, vlr_produto DECIMAL(18,2) NOT NULL DEFAULT 0,
    vlr_adicional DECIMAL(18,2) NOT NULL DEFAULT 0, nr_aliquota_icms DECIMAL(18,2) NOT NULL DEFAULT -1, nr_perc_desconto DECIMAL(18,4) NOT NULL DEFAULT -1,
    nr_perc_desconto_cliente DECIMAL(18,4) NOT NULL DEFAULT -1, nr_perc_desconto_pedido DECIMAL(18,4) NOT NULL DEFAULT -1, nr_perc_comissao DECIMAL(18,4) NOT NULL DEFAULT -1,
    fg_brinde BIT NOT NULL DEFAULT 0, ind_picking_wms INT NOT NULL DEFAULT 0, nr_quantidade_reserva_wms DECIMAL(18,4) NOT NULL DEFAULT 0);

-- Invoices (NfeManager) with their items, and receivables (clsContaReceber) with their instalments.
CREATE TABLE nota_fiscal (cd_nota_fiscal INTEGER PRIMARY KEY, ds_chave_acesso VARCHAR(44) NOT NULL, nr_nota_fiscal INT NOT NULL, nr_serie INT NOT NULL,
    dt_emissao DATETIME, dt_saida_entrada DATETIME, nr_cnpj_emitente VARCHAR(14), ds_emitente VARCHAR(200), nr_documento_destinatario VARCHAR(14),
    vlr_produtos DECIMAL(18,2), vlr_total DECIMAL(18,2), ds_xml TEXT, ds_xml_resposta TEXT, dt_inclusao DATETIME NOT NULL);
CREATE TABLE nota_fiscal_item (cd_nota_fiscal INT NOT NULL, nr_item INT NOT NULL, nr_codigo_produto VARCHAR(60), ds_produto VARCHAR(200), nr_ncm VARCHAR(8),
    nr_cfop VARCHAR(4), ds_unidade VARCHAR(6), nr_quantidade DECIMAL(18,4), vlr_unitario DECIMAL(18,4), vlr_total DECIMAL(18,2));
CREATE TABLE conta_receber (cd_conta_receber INTEGER PRIMARY KEY, cd_cliente INT NOT NULL, cd_conta_contabil INT, cd_centro_custo INT, nr_documento VARCHAR(50),
    dt_emissao DATETIME, dt_despesa DATETIME, vlr_total DECIMAL(18,2), ds_observacao TEXT, cd_pedido_venda INT, ds_codigo_autorizacao VARCHAR(50), ds_tid VARCHAR(50),
    ds_nsu VARCHAR(50), cd_usuario INT);
CREATE TABLE conta_receber_parcela (cd_conta_receber_parcela INTEGER PRIMARY KEY, cd_conta_receber INT NOT NULL, nr_parcela VARCHAR(10), dt_parcela DATETIME NOT NULL,
    vlr_parcela DECIMAL(18,2) NOT NULL, fg_recebido BIT NOT NULL DEFAULT 0, fg_documento_recebido BIT NOT NULL DEFAULT 0, nr_sequencial_baixa INT, cd_banco INT,
    cd_tipo_documento INT, dt_recebimento DATETIME, nr_nosso_numero VARCHAR(20), ds_carteira VARCHAR(10), cd_endereco_cobranca INT,
    fg_baixa_solicitada BIT NOT NULL DEFAULT 0);
CREATE TABLE conta_receber_anexo (cd_conta_receber INT NOT NULL, ds_nome VARCHAR(200) NOT NULL);

-- Boxes a product is packed in (clsRelatorios.RetornaCaixasProduto).
CREATE TABLE produto_embalagem (cd_embalagem INTEGER PRIMARY KEY, cd_produto INT NOT NULL, ds_embalagem VARCHAR(100), nr_capacidade DECIMAL(18,2),
    ds_codigo_barra_caixa VARCHAR(50));

-- Purchase orders' items: what is still to be received counts as stock on order.
CREATE TABLE pedido_compra_produto (cd_pedido_compra INT NOT NULL, cd_produto INT NOT NULL, nr_quantidade DECIMAL(18,4) NOT NULL,
    nr_quantidade_recebida DECIMAL(18,4) NOT NULL DEFAULT 0, vlr_produto DECIMAL(18,4), cd_operacao_fiscal INT);
CREATE TABLE pedido_compra (cd_pedido_compra INTEGER PRIMARY KEY, ind_tipo INT NOT NULL, cd_cliente INT, cd_endereco INT, cd_pessoa INT, cd_telefone INT,
    cd_conta_contabil INT, dt_pedido DATETIME, cd_inventario_destino INT, cd_condicao_faturamento INT, vlr_dolar DECIMAL(18,4), ind_tipo_dolar INT, cd_usuario INT);
CREATE TABLE pedido_compra_materia_prima (cd_pedido_compra INT NOT NULL, cd_materia_prima INT NOT NULL, nr_quantidade DECIMAL(18,4) NOT NULL,
    vlr_materia_prima DECIMAL(18,4), cd_operacao_fiscal INT);
CREATE TABLE operacao_fiscal (cd_operacao_fiscal INTEGER PRIMARY KEY, ds_codigo_operacao_fiscal VARCHAR(10), ds_operacao_fiscal VARCHAR(200));
INSERT INTO operacao_fiscal VALUES (1, '1949', 'Outra entrada de mercadoria não especificada'), (2, '5102', 'Venda de mercadoria adquirida de terceiros');

-- E-commerce: the platform's access data (dados_integracao_ecommerce), the parameters naming the platform, the
-- products in listings with their attributes and variations.
CREATE TABLE parametros_ecommerce (cd_parametros_ecommerce INTEGER PRIMARY KEY, cd_plataforma_ecommerce INT NOT NULL);
CREATE TABLE dados_integracao_ecommerce (cd_dados_integracao_ecommerce INTEGER PRIMARY KEY, cd_plataforma_ecommerce INT NOT NULL, ds_login_webservice VARCHAR(200),
    ds_senha_webservice VARCHAR(200), ds_url_webservice VARCHAR(300), ds_chave_webservice VARCHAR(300), ds_indentificador_webservice VARCHAR(100),
    ds_refresh_token VARCHAR(300), cd_centro_custo INT NOT NULL DEFAULT 1, cd_usuario INT);
-- The platforms with the partner credentials the company holds for each (Shopee's partner id and key).
CREATE TABLE plataforma_ecommerce (cd_plataforma_ecommerce INTEGER PRIMARY KEY, ds_plataforma VARCHAR(100) NOT NULL, ds_parceiro_id VARCHAR(50), ds_parceiro_code VARCHAR(200));
INSERT INTO plataforma_ecommerce VALUES (1, 'Mercado Livre', NULL, NULL), (2, 'Shopee', '2001234', 'chave-parceiro-shopee-exemplo');
CREATE TABLE produto_dado_integracao_ecommerce (cd_produto_dado_integracao_ecommerce INTEGER PRIMARY KEY, cd_produto INT NOT NULL, cd_dados_integracao_ecommerce INT NOT NULL,
    fg_habilitado BIT NOT NULL DEFAULT 1, cd_usuario INT);
CREATE TABLE atributo_ecommerce (cd_atributo_ecommerce INTEGER PRIMARY KEY, cd_produto_dado_integracao_ecommerce INT NOT NULL, cd_produto INT, nr_atributo VARCHAR(100),
    ds_atributo VARCHAR(200), ds_valor_atributo TEXT, fg_obrigatorio BIT NOT NULL DEFAULT 0, ind_tipo INT NOT NULL, cd_usuario INT);
CREATE TABLE variacao_ecommerce (cd_variacao_ecommerce INTEGER PRIMARY KEY, cd_produto_dado_integracao_ecommerce INT NOT NULL, cd_produto INT, nr_quantidade DECIMAL(18,4),
    cd_atributo_ecommerce INT, vlr_preco DECIMAL(18,2), ds_valor VARCHAR(200), cd_usuario INT);
INSERT INTO parametros_ecommerce VALUES (1, 1);
INSERT INTO dados_integracao_ecommerce (cd_dados_integracao_ecommerce, cd_plataforma_ecommerce, ds_login_webservice) VALUES (1, 1, 'token-mercado-livre-exemplo');

-- WMS addresses (street.building.floor; ind_tipo 1 fixed, 2 transitory, 3 movable), the picking reservations of the sales
-- orders, and load assembly (montagem_carga) with its orders.
CREATE TABLE wms_endereco (cd_wms_endereco INTEGER PRIMARY KEY, ds_endereco VARCHAR(100), ds_rua VARCHAR(10) NOT NULL, ds_predio VARCHAR(10) NOT NULL,
    ds_andar VARCHAR(10) NOT NULL, ind_tipo INT NOT NULL);
INSERT INTO wms_endereco VALUES (1, 'RECEBIMENTO', 'R', '00', '0', 2), (2, 'Porta-palete A1', 'A', '01', '1', 1), (3, 'Porta-palete A2', 'A', '01', '2', 1),
    (4, 'PICKING', 'P', '00', '0', 3), (5, 'EXPEDICAO', 'E', '00', '0', 2);
CREATE TABLE pedido_venda_reserva_wms (cd_pedido_venda INT NOT NULL, cd_produto INT NOT NULL, cd_produto_kit INT, nr_lote VARCHAR(50), cd_wms_endereco INT,
    nr_quantidade DECIMAL(18,4) NOT NULL, cd_usuario INT, dt_inclusao DATETIME);
CREATE TABLE montagem_carga (cd_montagem_carga INTEGER PRIMARY KEY, dt_inclusao DATETIME NOT NULL, dt_entrega DATETIME, cd_transportadora INT, ds_recebedor VARCHAR(100),
    nr_hora_chegada VARCHAR(20), nr_hora_saida VARCHAR(20), nr_hora_total VARCHAR(20), nr_km_chegada DECIMAL(18,2), nr_km_rodado DECIMAL(18,2), nr_km_saida DECIMAL(18,2),
    nr_peso_total DECIMAL(18,3), nr_cubagem_total DECIMAL(18,4), ind_situacao INT NOT NULL DEFAULT 0, ds_placa VARCHAR(10), ds_motorista VARCHAR(100), cd_usuario INT);
CREATE TABLE montagem_carga_pedido (cd_montagem_carga INT NOT NULL, cd_pedido_venda INT NOT NULL, fg_entregue BIT, fg_reentrega BIT, ds_informacao TEXT, nr_sequencia INT,
    nr_peso_bruto DECIMAL(18,3), cd_cliente INT, ds_endereco VARCHAR(300), ds_uf VARCHAR(2), ds_cliente VARCHAR(200), nr_cubagem DECIMAL(18,4), ds_situacao VARCHAR(50),
    nr_localizacao_latitude VARCHAR(30), nr_localizacao_longitude VARCHAR(30));
