/*
 * Region lookup whose code is required while the description is optional, so a region can be sent
 * by code alone.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Cliente
{
    public class RegiaoModel
    {
        private int? cd_regiao;
        private string ds_regiao;

        [Required]
        public int? CdRegiao{ get => cd_regiao; set => cd_regiao = value; }
        public string Regiao { get => ds_regiao; set => ds_regiao = value; }
    }
}
