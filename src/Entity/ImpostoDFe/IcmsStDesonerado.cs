/*
 * Works out the exempted ST ICMS amount. It copies the InformarIcmsStDesonerado flag, zeroes the
 * value and reason, and stops unless ICMS is calculated, the exemption rate is non-zero and the
 * flag is set. One of two grossed-up formulas over TotalBaseIcmsSt is then chosen, depending on
 * whether both an ST rate and an ST base reduction are present. The reason code is written only
 * when a value was calculated.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsStDesonerado : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // The flag is copied before the gate, so the line reflects the class setting even when
            // nothing is calculated.
            movimentoProduto.InformarIcmsStDesonerado = classeImpostoOperacaoItem.InformarIcmsStDesonerado;
            movimentoProduto.ValorIcmsStDesonerado = 0.0M;
            movimentoProduto.MotDesIcmsSt = 0;

            var calcular = classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsStPercDesonerado.isNotZero() && classeImpostoOperacaoItem.InformarIcmsStDesonerado;
            if (calcular == false)
                return;

            if (classeImpostoOperacaoItem.IcmsPercSt.isNotZero() && classeImpostoOperacaoItem.IcmsPercRedBcSt.isNotZero())
            {
                // With a base of 100, an exemption of 10% and a reduction of 20%, this gives 100 *
                // (1 - 0.1 * 0.8) / 0.9 - 100, about 2.22. TotalBaseIcmsSt is called twice with
                // the same arguments.
                movimentoProduto.ValorIcmsStDesonerado =
                    ((movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                        * (1 - (classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent() * (1 - classeImpostoOperacaoItem.IcmsPercRedBcSt.toPercent()))) /
                        (1 - classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent())) - movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete,
                        classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)).getRound();
            }
            else
            {
                // With a base of 100 and an exemption of 10%, this gives 100 / 0.9 * 0.1, about
                // 11.11. A rate of 100% makes the divisor zero.
                movimentoProduto.ValorIcmsStDesonerado =
                    ((movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi,
                            classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias) / (1 - classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent())) *
                        classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent()).getRound();
            }


            movimentoProduto.MotDesIcmsSt = classeImpostoOperacaoItem.MotivoIcmsStDesonerado;
        }
    }
}
