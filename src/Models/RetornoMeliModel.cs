/*
 * Maps an incoming JSON notification to properties through Newtonsoft's JsonProperty names, such
 * as user_id to User_id and topic to Topico. Matching is by these names, so the order of
 * properties in the class does not matter.
 */
using Newtonsoft.Json;
using System;

namespace WebApi.Models
{
    public class RetornoMeliModel
    {
        private string _resource;
        private int _user_id;
        private string _topico;
        private long _application_id;
        private int _tentativas;
        private DateTime _enviados;
        private DateTime _recebido;

        [JsonProperty("received")]
        public DateTime Recebido { get => _recebido; set => _recebido = value; }

        [JsonProperty("resource")]
        public string Resource { get => _resource; set => _resource = value; }

        /// <summary>
        /// Typed int, so a user_id above 2147483647 makes Newtonsoft throw while reading.
        /// application_id uses long and has no such limit at that size.
        /// </summary>
        [JsonProperty("user_id")]
        public int User_id { get => _user_id; set => _user_id = value; }

        [JsonProperty("topic")]
        public string Topico { get => _topico; set => _topico = value; }

        [JsonProperty("application_id")]
        public long Application_id { get => _application_id; set => _application_id = value; }

        [JsonProperty("attempts")]
        public int Tentativas { get => _tentativas; set => _tentativas = value; }

        [JsonProperty("sent")]
        public DateTime Enviados { get => _enviados; set => _enviados = value; }
    }
}
