// Stand-in for the business layer's shared configuration (egestao.Negocio.clsStaticConfiguracaoSistema):
// one configuration object, loaded from the session's company on first use.
namespace egestao.Negocio
{
    public static class clsStaticConfiguracaoSistema
    {
        private static clsConfiguracaoSistema config;

        public static clsConfiguracaoSistema objConfig
        {
            get
            {
                if (config == null)
                {
                    config = new clsConfiguracaoSistema();
                    config.Carregar();
                }
                return config;
            }
        }
    }
}
