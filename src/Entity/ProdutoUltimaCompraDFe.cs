/*
 * Holds the ST and FCP ST figures of a product's last purchase. The withheld FCP ST part reads its
 * Ide, FCP base, rate and value through DadoUltimaCompra, and it multiplies the base and the value
 * by the movement quantity.
 */
using System;
using DFe.Util;

namespace DFe.Entity
{
    public class ProdutoUltimaCompraDFe
    {
        public Guid Ide { get; set; }

        public Guid Produto__Ide { get; set; }

        public Guid Movimento__Ide { get; set; }

        public DateTime Data { get; set; }

        public decimal BaseStRetido { get; set; }

        public decimal ValorIcmsSubstituto { get; set; }

        public decimal ValorIcmsStRetido { get; set; }

        public decimal PercentualIcmsSt { get; set; }

        public decimal BaseFcpStRetido { get; set; }

        public decimal PercentualFcpStRetido { get; set; }

        public decimal ValorFcpStRetido { get; set; }

        public DateTime DataAlteracao { get; set; }

        public ProdutoUltimaCompraDFe()
        {
            // An empty Ide marks a record with no purchase loaded, which the withheld FCP ST part
            // checks before using the figures.
            Ide = Produto__Ide = Movimento__Ide = Guid.Empty;
            Data = DataAlteracao = Tool.getDefaultDateTime();
            BaseStRetido = ValorIcmsSubstituto = ValorIcmsStRetido = PercentualIcmsSt = BaseFcpStRetido = PercentualFcpStRetido = ValorFcpStRetido = decimal.Zero;
        }
    }
}
