using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// Deferred single-phase ICMS. It clears the deferral percent first, and writes it and the ad rem
    /// rate only when the switch, a positive deferral, a positive ad rem rate and a listed CST are
    /// all present.
    /// </summary>
    class IcmsMonofasicoDiferido : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto,
            ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.PercentualDiferimentoMonofasico = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaICMS &&
                classeImpostoOperacao.PercentualDiferimentoMonofasico.isGreaterThanZero() &&
                classeImpostoOperacao.AdRemIcmsMonofasico.isGreaterThanZero() &&
                ClasseImpostoOperacaoDFe.cstMonofasicoDiferidoCalculaImposto().Contains(
                    classeImpostoOperacao.IcmsCst))
            {
                movimentoProduto.PercentualDiferimentoMonofasico =
                    classeImpostoOperacao.PercentualDiferimentoMonofasico;
                // This overwrites the ad rem rate the single-phase part set just before.
                movimentoProduto.AdRemIcmsMonofasico = classeImpostoOperacao.AdRemIcmsMonofasico;
            }
        }
    }
}
