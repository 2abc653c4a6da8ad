/*
 * Works out ICMS substituição tributária for a line. It copies IcmsStSomaTotal, zeroes the ST
 * fields and stops unless ICMS is calculated, the ST rate is positive and the CST is in the ST
 * list. It then chooses the ST base by TipoBcSt, optionally reduces it with ABNT rounding, and
 * writes the ST mode, rates and reductions. The ST value is the tax on that base minus the line's
 * own ICMS, which is recomputed here rather than read from Valor_ICMS.
 */
using System.Collections.Generic;

using DFe.Util.Enumerators;
using DFe.Util.Extensions;
using ClasseImpostoOperacaoEnumerators = DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsSt : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // IcmsStSomaTotal is written before the early returns, so it is set even when no ST is
            // calculated.
            movimentoProduto.IcmsStSomaTotal = classeImpostoOperacaoItem.IcmsStSomaTotal;
            movimentoProduto.Base_ICMS_ST = 0.0M;
            movimentoProduto.ICMS_BCST_MVA = 0.0M;
            movimentoProduto.Valor_ICMS_ST = 0.0M;
            movimentoProduto.modBCST = 0;
            movimentoProduto.ICMS_Perc_ST = 0.0M;
            movimentoProduto.pRedBCST = 0.0M;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS == false)
                return;

            if (classeImpostoOperacaoItem.IcmsPercSt.isGreaterThanZero() == false)
                return;

            if (ClasseImpostoOperacaoDFe.cstIcmsStCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) == false)
                return;

            // These are the per-unit modes used by the list branch below. The list is rebuilt on
            // every call.
            var modalidadePositivaNeutroNegativo = new List<int>()
            {
                ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Pauta.toInt(),
                ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Tabelado.toInt(),
                ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.ListaNegativa.toInt(),
                ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.ListaPositiva.toInt(),
                ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.ListaNeutra.toInt()
            };

            var baseIcmsSt = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi,
                classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias);

            if (classeImpostoOperacaoItem.TipoBcSt.Equals(ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Mva.toInt()))
            {
                movimentoProduto.Base_ICMS_ST = baseIcmsSt.calcSomaPercFinal(classeImpostoOperacaoItem.IcmsBcstMva);
                movimentoProduto.ICMS_BCST_MVA = classeImpostoOperacaoItem.IcmsBcstMva;
            }
            else if (classeImpostoOperacaoItem.TipoBcSt.Equals(ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.ValorOperacao.toInt()))
            {
                movimentoProduto.Base_ICMS_ST = baseIcmsSt;
                movimentoProduto.ICMS_BCST_MVA = classeImpostoOperacaoItem.IcmsBcstMva;
            }
            else if (classeImpostoOperacaoItem.TipoBcSt.Equals(ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Tabelado.toInt()))
            {
                // This compares Valor_Total, not the ST base, with the per-unit amount. With Qtde
                // 10 and IcmsBcstMva 3, a Valor_Total of 40 gives a base of 30, while a
                // Valor_Total of 25 keeps baseIcmsSt.
                movimentoProduto.Base_ICMS_ST = movimentoProduto.Valor_Total > (movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcstMva)
                    ? movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcstMva
                    : baseIcmsSt;
            }
            else if (modalidadePositivaNeutroNegativo.Contains(classeImpostoOperacaoItem.TipoBcSt))
            {
                movimentoProduto.Base_ICMS_ST = classeImpostoOperacaoItem.IcmsBcstMva.isGreaterThanZero() ? movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcstMva : baseIcmsSt;
            }
            else
            {
                // An unrecognised TipoBcSt leaves a zero ST base. The mode and rate are still
                // written below.
                movimentoProduto.Base_ICMS_ST = 0.0M;
                movimentoProduto.ICMS_BCST_MVA = 0.0M;
            }

            // Unlike IcmsNormal, this reduction applies to the base chosen above rather than
            // rebuilding it, and it uses Abnt rounding.
            if (classeImpostoOperacaoItem.IcmsPercRedBcSt.isGreaterThanZero())
            {
                movimentoProduto.Base_ICMS_ST =
                    movimentoProduto.Base_ICMS_ST.applyDescontoPerc(classeImpostoOperacaoItem.IcmsPercRedBcSt, 2, TipoArredondamento.Abnt);
            }

            movimentoProduto.modBCST = classeImpostoOperacaoItem.TipoBcSt;
            movimentoProduto.ICMS_Perc_ST = classeImpostoOperacaoItem.IcmsPercSt;
            movimentoProduto.pRedBCST = classeImpostoOperacaoItem.IcmsPercRedBcSt;
            // pRedBC is written here as well as in IcmsNormal, so the call that runs last sets it.
            movimentoProduto.pRedBC = classeImpostoOperacaoItem.IcmsPercRedBc;

            var valorIcmsSt = movimentoProduto.Base_ICMS_ST.calcSomaPercValor(movimentoProduto.ICMS_Perc_ST);
            var baseIcmsProprio = movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi,
                classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias);

            // The own-ICMS part is recomputed here independently of Valor_ICMS, with the same
            // reduction and rounding as IcmsNormal, so the two must be kept in step by hand.
            if (classeImpostoOperacaoItem.IcmsPercRedBc.isGreaterThanZero())
            {
                baseIcmsProprio = baseIcmsProprio.applyDescontoPerc(classeImpostoOperacaoItem.IcmsPercRedBc, 2, TipoArredondamento.Padrao);
            }

            var valorIcmsProprio = baseIcmsProprio.calcSomaPercValor(classeImpostoOperacaoItem.IcmsPerc);

            // For example, an ST base of 140 at 18% gives 25.20, an own base of 100 at 18% gives
            // 18.00, and the ST value is 7.20.
            movimentoProduto.Valor_ICMS_ST = (valorIcmsSt - valorIcmsProprio).toPositiveValue();
        }
    }
}
