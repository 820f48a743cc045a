-- Stand-in schema of a company's database (one SQLite file per company, found by its ds_banco).
-- Seed: the company's configuration row and the users of the admin seed with their profile.
CREATE TABLE configuracao_sistema (
    nr_cnpj VARCHAR(14),
    ds_razao_social VARCHAR(200),
    ds_pasta VARCHAR(100),
    ds_token_integracao VARCHAR(100),
    ds_chave_google_maps VARCHAR(100),
    cd_banco INT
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
