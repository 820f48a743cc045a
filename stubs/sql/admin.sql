-- Stand-in schema of the admin database (users, companies and their ds_banco, login tokens, logs).
-- Seed: admin@empresa1.example (one company) and gestor@empresas.example (two companies),
-- and company 438, the one Mercado Livre's notifications are for (RetornoMeliController);
-- both with the password senha123 (stored as its SHA-256).
CREATE TABLE usuario_admin (
    cd_usuario_admin INT PRIMARY KEY,
    ds_email VARCHAR(200) NOT NULL UNIQUE,
    ds_senha VARCHAR(64) NOT NULL,
    ds_lembrete_senha VARCHAR(200),
    ind_bloqueado INT NOT NULL DEFAULT 0,
    nr_tentativas INT NOT NULL DEFAULT 0,
    ind_troca_senha INT NOT NULL DEFAULT 0,
    ds_sessao VARCHAR(100),
    ds_ip VARCHAR(50),
    ds_host VARCHAR(200),
    dt_ultimo_login DATETIME
);

CREATE TABLE empresa_admin (
    cd_empresa_admin INT PRIMARY KEY,
    ds_nome_empresa VARCHAR(200) NOT NULL,
    ds_pasta VARCHAR(100) NOT NULL DEFAULT '',
    ds_pasta_empresa_matriz VARCHAR(100) NOT NULL DEFAULT '',
    ds_segmento_pasta VARCHAR(100) NOT NULL DEFAULT '',
    ds_caminho_logotipo VARCHAR(200) NOT NULL DEFAULT '',
    ds_caminho_logotipo_etiqueta VARCHAR(200) NOT NULL DEFAULT '',
    fg_utiliza_indexacao_cambial BIT NOT NULL DEFAULT 0,
    ind_atividade INT NOT NULL DEFAULT 1,
    fg_beneficiadora INT NOT NULL DEFAULT 0,
    fg_beneficiada INT NOT NULL DEFAULT 0,
    fg_gnre_producao BIT NOT NULL DEFAULT 0,
    fg_utiliza_gnre BIT NOT NULL DEFAULT 0,
    fg_utiliza_procob BIT NOT NULL DEFAULT 0,
    fg_utiliza_sintegra_procob BIT NOT NULL DEFAULT 0,
    fg_utiliza_nfe BIT NOT NULL DEFAULT 0,
    fg_utiliza_remessa_pagamento BIT NOT NULL DEFAULT 0,
    ind_tipo_faturamento VARCHAR(10) NOT NULL DEFAULT '',
    fg_utiliza_aplicativo BIT NOT NULL DEFAULT 0,
    fg_utiliza_bi BIT NOT NULL DEFAULT 0,
    fg_utiliza_systax BIT NOT NULL DEFAULT 0,
    fg_ambiente_nfe BIT NOT NULL DEFAULT 0,
    ds_banco VARCHAR(300) NOT NULL,
    fg_bloqueada INT NOT NULL DEFAULT 0
);

CREATE TABLE usuario_admin_empresa (cd_usuario_admin INT NOT NULL, cd_empresa_admin INT NOT NULL, PRIMARY KEY (cd_usuario_admin, cd_empresa_admin));
CREATE TABLE usuario_admin_filtro_ip (cd_usuario_admin INT NOT NULL, nr_filtro_ip VARCHAR(50) NOT NULL);
CREATE TABLE usuario_admin_filtro_mac (cd_usuario_admin INT NOT NULL, nr_mac_address VARCHAR(50) NOT NULL);
CREATE TABLE versao_app (nr_forca_venda INT, nr_fair INT, nr_dashboard INT, nr_wms INT);

CREATE TABLE login_token (ds_token VARCHAR(100) PRIMARY KEY, cd_usuario_admin INT NOT NULL, ds_ip VARCHAR(50), dt_criacao DATETIME NOT NULL);

CREATE TABLE log_servico (
    cd_log_servico INTEGER PRIMARY KEY AUTOINCREMENT,
    ds_token VARCHAR(100),
    cd_empresa_admin INT,
    ds_servico VARCHAR(200),
    ind_tipo INT,
    dt_ocorrencia DATETIME,
    ds_titulo VARCHAR(500),
    ds_codigo_retorno VARCHAR(100),
    ds_retorno TEXT,
    ds_detalhada TEXT,
    ds_codigo_item VARCHAR(200)
);

CREATE TABLE log_erro (
    cd_log_erro INTEGER PRIMARY KEY AUTOINCREMENT,
    ds_servico VARCHAR(200),
    ds_mensagem TEXT,
    ds_metodo VARCHAR(200),
    ds_excecao TEXT,
    cd_empresa INT,
    ds_usuario VARCHAR(200),
    dt_ocorrencia DATETIME
);

INSERT INTO empresa_admin (cd_empresa_admin, ds_nome_empresa, ds_pasta, ds_segmento_pasta, ind_tipo_faturamento, fg_utiliza_nfe, fg_utiliza_bi, ds_banco)
VALUES (1, 'Empresa Exemplo 1', 'empresa1', 'terceirista', 'N', 1, 1, 'Data Source=|DataDirectory|/empresa1.db'),
       (2, 'Empresa Exemplo 2', 'empresa2', 'terceirista', 'N', 0, 0, 'Data Source=|DataDirectory|/empresa2.db'),
       (438, 'Loja Mercado Livre', 'loja438', 'terceirista', 'N', 1, 0, 'Data Source=|DataDirectory|/empresa438.db');

INSERT INTO usuario_admin (cd_usuario_admin, ds_email, ds_senha, ds_lembrete_senha)
VALUES (1, 'admin@empresa1.example', '55A5E9E78207B4DF8699D60886FA070079463547B095D1A05BC719BB4E6CD251', 'a senha de sempre'),
       (2, 'gestor@empresas.example', '55A5E9E78207B4DF8699D60886FA070079463547B095D1A05BC719BB4E6CD251', 'a senha de sempre');

INSERT INTO usuario_admin_empresa (cd_usuario_admin, cd_empresa_admin) VALUES (1, 1), (2, 1), (2, 2);

INSERT INTO versao_app (nr_forca_venda, nr_fair, nr_dashboard, nr_wms) VALUES (1, 1, 1, 1);

-- File kinds each company takes through the file integration (ind_tipo 2: product pictures), active when ind_situacao = 1.
CREATE TABLE arquivo_empresa (cd_empresa_admin INT NOT NULL, ind_tipo INT NOT NULL, ind_situacao INT NOT NULL, ds_nome VARCHAR(200) NOT NULL DEFAULT '');
INSERT INTO arquivo_empresa VALUES (1, 2, 1, '');
