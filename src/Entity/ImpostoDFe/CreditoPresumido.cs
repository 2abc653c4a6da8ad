/*
 * Computes the presumed credit as a share of an ICMS value derived on the spot. The ICMS base is
 * cut by the class base reduction when one is set, taxed at the ICMS rate, and the result is then
 * taxed at the credit rate, with each step rounded to two places. The benefit code is always
 * copied, while the percent and the value stay zero unless the credit rate is positive.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    class CreditoPresumido : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto,
            ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.CreditoPresumidoValor = decimal.Zero;
            movimentoProduto.CreditoPresumidoPerc = decimal.Zero;

            movimentoProduto.CreditoPresumidoCodigoBenef = classeImpostoOperacao.CreditoPresumidoCodigoBenef;

            if (classeImpostoOperacao.CreditoPresumidoPerc.isGreaterThanZero())
            {
                movimentoProduto.CreditoPresumidoPerc = classeImpostoOperacao.CreditoPresumidoPerc;

                var creditoPresumidoBaseIcms = movimentoProduto.TotalBaseIcms(classeImpostoOperacao.BcIcmsSomaFrete, classeImpostoOperacao.BcIcmsSomaIpi,classeImpostoOperacao.BcIcmsSomaDespesasAcessorias);

                if (classeImpostoOperacao.IcmsPercRedBc.isGreaterThanZero())
                    creditoPresumidoBaseIcms = creditoPresumidoBaseIcms.applyDescontoPerc(classeImpostoOperacao.IcmsPercRedBc, 2, TipoArredondamento.Abnt);

                // This ICMS value is a local only and is not written to the movement's own ICMS
                // fields.
                var valorIcms = creditoPresumidoBaseIcms.calcSomaPercValor(classeImpostoOperacao.IcmsPerc, 2, TipoArredondamento.Abnt);

                movimentoProduto.CreditoPresumidoValor = valorIcms.calcSomaPercValor(movimentoProduto.CreditoPresumidoPerc, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
