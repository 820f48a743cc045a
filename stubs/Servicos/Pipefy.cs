// Stand-in for Pipefy's GraphQL API (api.pipefy.com/graphql): the cards of a phase (paged), moving a card to another
// phase and a card's fields (attachments are fields whose value is the list of file URLs); cards start from pipefy.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace Servicos
{
    static class Pipefy
    {
        const int CardsPorPagina = 2;
        static readonly Regex Fase = new Regex(@"phase\(id:\s*(\d+)\)\s*\{\s*cards(\(after:\s*""([^""]*)""\))?");
        static readonly Regex Mover = new Regex(@"moveCardToPhase\(input:\{\s*card_id:\s*(\d+)\s*destination_phase_id:\s*(\d+)");
        static readonly Regex CardId = new Regex(@"card\s*\(id:\s*(\d+)\)");
        static readonly JavaScriptSerializer Serializador = new JavaScriptSerializer();
        static readonly object trava = new object();
        static List<Card> cards;

        class Card
        {
            public string Id, Titulo;
            public int Fase;
            public List<Dictionary<string, object>> Campos;
        }

        // pipefy.csv: id;fase;título;campos, os campos como nome=valor separados por |
        public static void Carregar(string arquivo)
        {
            cards = File.ReadLines(arquivo, Encoding.UTF8).Skip(1).Select(l => l.Split(';')).Where(p => p.Length == 4).Select(p => new Card
            {
                Id = p[0], Fase = int.Parse(p[1]), Titulo = p[2],
                Campos = p[3].Split('|').Select(c => c.Split(new[] { '=' }, 2))
                    .Select(c => new Dictionary<string, object> { ["name"] = c[0], ["value"] = c[1], ["report_value"] = c[1] }).ToList()
            }).ToList();
        }

        public static (int status, string tipo, byte[] corpo) Atender(HttpListenerRequest req, byte[] corpo)
        {
            if (req.HttpMethod != "POST" || req.Url.AbsolutePath.TrimEnd('/') != "/pipefy/graphql") return Resposta(404, new { errors = new[] { new { message = "Not Found" } } });
            if (!(req.Headers["Authorization"] ?? "").StartsWith("Bearer ") || req.Headers["Authorization"].Length <= 7)
                return Resposta(401, new { errors = new[] { new { message = "Unauthorized" } } });
            var pedido = Serializador.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(corpo));
            string query = pedido != null && pedido.TryGetValue("query", out var q) ? q as string ?? "" : "";
            Match m;
            lock (trava)
            {
                // Queries are matched by regular expressions here, so any other mutation or query
                // gives 400 and replies carry fixed fields whatever the selection set asks; a
                // GraphQL server parses the query and returns only the fields it selects.
                if ((m = Mover.Match(query)).Success)
                {
                    var card = cards.FirstOrDefault(c => c.Id == m.Groups[1].Value);
                    if (card == null) return Resposta(200, new { data = new { moveCardToPhase = (object)null }, errors = new[] { new { message = "Card not found" } } });
                    card.Fase = int.Parse(m.Groups[2].Value);
                    return Resposta(200, new { data = new { moveCardToPhase = new { clientMutationId = (string)null } } });
                }
                if ((m = Fase.Match(query)).Success)
                {
                    var daFase = cards.Where(c => c.Fase == int.Parse(m.Groups[1].Value)).ToList();
                    int inicio = m.Groups[3].Success ? daFase.FindIndex(c => c.Id == m.Groups[3].Value) + 1 : 0;
                    var pagina = daFase.Skip(inicio).Take(CardsPorPagina).ToList();
                    return Resposta(200, new { data = new { phase = new { cards = new {
                        edges = pagina.Select(c => new { node = new { id = c.Id, title = c.Titulo, fields = c.Campos, child_relations = new object[0] } }),
                        pageInfo = new { hasNextPage = inicio + pagina.Count < daFase.Count, hasPreviousPage = inicio > 0, endCursor = pagina.LastOrDefault()?.Id } } } } });
                }
                if ((m = CardId.Match(query)).Success)
                {
                    var card = cards.FirstOrDefault(c => c.Id == m.Groups[1].Value);
                    return Resposta(200, card == null ? (object)new { data = new { card = (object)null }, errors = new[] { new { message = "Card not found" } } }
                        : new { data = new { card = new { fields = card.Campos } } });
                }
            }
            return Resposta(400, new { errors = new[] { new { message = "Unsupported query" } } });
        }

        static (int, string, byte[]) Resposta(int status, object conteudo) =>
            (status, "application/json; charset=utf-8", new UTF8Encoding(false).GetBytes(Serializador.Serialize(conteudo)));
    }
}
